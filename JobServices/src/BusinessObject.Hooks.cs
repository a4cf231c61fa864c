using System;
using System.Linq;
using TalvoNix.UserInterface;

namespace TalvoNix.JobServices
{
	/// <summary>
	/// Hooks of a business object that the domain objects refine (validation, editing, cloning,
	/// deleting, record dialogs, unit and currency providers, snapshots).
	/// </summary>
	public partial class BusinessObject
	{
		protected bool mIsValidated;

		/// <summary>False while the object holds values that Validate has not yet accepted.</summary>
		public virtual bool IsValidated
		{
			get { return true; }
		}

		public virtual void Validate(ValidationResult result)
		{
		}

		/// <summary>
		/// The text that tells this object from the others of its factory: its unique-descriptor column
		/// (else its display column, the first shown one first); what a user calls its kind when that has no text.
		/// </summary>
		public virtual string UniqueDescriptor
		{
			get
			{
				ColumnInfo info = mFactory.ColumnInfos.Where(i => i.mAttribute.IsUniqueDescriptor || i.IsDisplayField)
					.OrderByDescending(i => i.mAttribute.IsUniqueDescriptor).ThenBy(i => i.HumanReadableIndex).FirstOrDefault();
				string text = (info == null ? null : GetColumnValueText(info.mColumnName));
				return (String.IsNullOrEmpty(text) ? ReadableName : text);
			}
		}

		/// <summary>The object's name as grids, look-ups and menus show it.</summary>
		public override string ToString()
		{
			return UniqueDescriptor;
		}

		/// <summary>Several objects of the factory, e.g. "Resources".</summary>
		public virtual string PluralReadableName
		{
			get { return mFactory.TableName; }
		}

		/// <summary>The object whose currency the object's money values follow; null for none.</summary>
		public virtual BusinessObject DefaultCurrencyProvider
		{
			get { return null; }
		}

		/// <summary>The object whose unit of measure the object's unit values follow; null for none.</summary>
		public virtual BusinessObject DefaultUnitOfMeasureProvider
		{
			get { return null; }
		}

		/// <summary>Limits the choices a column offers; null offers all of them.</summary>
		public virtual Filter GetValidChoicesFilter(ColumnInfo columnInfo)
		{
			return null;
		}

		/// <summary>The object the record dialog opens for this one.</summary>
		public virtual BusinessObject GetRecordDialogBusinessObject()
		{
			return this;
		}

		/// <summary>The RecordDialogController subclass of the object's record dialog; null for the plain one.</summary>
		public virtual Type GetRecordDialogControllerType()
		{
			return null;
		}

		/// <summary>The arguments that GetRecordDialogControllerType's constructor takes after the standard ones.</summary>
		public virtual object[] GetRecordDialogControllerArguments()
		{
			return null;
		}

		/// <summary>Runs when the outermost BeginEdit starts an edit.</summary>
		public virtual void BeginEditEx()
		{
		}

		/// <summary>Runs when the outermost EndEdit ends an edit, before the updates are told.</summary>
		public virtual void EndEditEx()
		{
		}

		/// <summary>Runs before a delete; false keeps the object.</summary>
		protected virtual bool PreDelete()
		{
			return true;
		}

		/// <summary>Whether cloning into the job keeps the reference in the column.</summary>
		protected virtual bool IsAllowedToCloneRelation(Job job, BusinessObject existingParent, string columnName)
		{
			return true;
		}

		/// <summary>Runs when a clone overwrites an existing object.</summary>
		protected virtual void OnCloneOverwrite()
		{
		}

		/// <summary>Converts the object's money values when its currency provider's rate changes.</summary>
		protected virtual void ConvertCurrencyDependentColumnValues(BusinessObject currencyProvider, double factor)
		{
		}

		/// <summary>Whether a money column needs converting for the currency provider.</summary>
		protected virtual bool IsConvertCurrencyValueRequiredInternal(ColumnInfo info, BusinessObject currencyProvider)
		{
			return info.mIsCurrencyDependentColumn;
		}

		/// <summary>Runs when the object's unit of measure changed by the factor.</summary>
		protected virtual void OnUnitOfMeasureColumnUpdated(double factor)
		{
		}

		/// <summary>True for objects that keep snapshots of their values while a dialog edits them.</summary>
		public virtual bool UseSnapshots
		{
			get { return false; }
		}

		protected virtual void StoreSnapshotEx(Guid snapshotId)
		{
		}

		protected virtual void RestoreSnapshotEx(Guid snapshotId)
		{
			RestoreSnapshotColumns(snapshotId);
		}

		public virtual void RemoveSnapshot(Guid snapshotId)
		{
			mSnapshots?.Remove(snapshotId);
		}
	}
}
