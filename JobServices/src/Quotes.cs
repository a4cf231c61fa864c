using System;
using System.Collections;
using System.Linq;
using TalvoNix.UserInterface;

namespace TalvoNix.JobServices
{
	/// <summary>The kinds of minority business a contact or an awardee can be certified as.</summary>
	public enum MinorityTypes
	{
		None = 0,
		DBE,
		MBE,
		WBE,
		OBE1,
		OBE2,
		OBE3,
		OBE4,
		OBE5,
		OBE6,
		OBE7,
	}

	public static partial class CustomTitlesManager
	{
		/// <summary>The title of a minority certification ("DBE", "MBE", "WBE", "OBE1", ...); no title is set up other than its name.</summary>
		public static string GetMinoritySetupCaption(string minorityType)
		{
			return minorityType;
		}
	}

	/// <summary>
	/// What awarding a quote does to an object that can be quoted (a resource, a cost item): its quoted
	/// columns take the quote line's values, and dropping the award clears them.
	/// </summary>
	public static class QuotableObjectUtils
	{
		private const string kQuotedPrefix = "Quoted";
		private const string kAwardeeUID = "AwardeeUID";

		/// <summary>Copies the quoted columns (and the awardee) of the quote line to the object, in the currency given.</summary>
		public static void Award(IQuoteable quoteable, IQuoteItem quoteItem, Guid currencyUid)
		{
			BusinessObject target = (BusinessObject)quoteable;
			BusinessObject source = quoteItem as BusinessObject;
			if (source != null)
			{
				foreach (ColumnInfo info in target.Factory.ColumnInfos.Where(i => IsAwardColumn(i.mColumnName)))
				{
					if (source.Factory.GetColumnInfo(info.mColumnName) != null)
					{
						target.SetColumnValueDirect(info.mColumnName, source.GetColumnValue(info.mColumnName));
					}
				}
			}
			if (currencyUid != Guid.Empty)
			{
				target.CurrencyUID = currencyUid;
			}
		}

		/// <summary>Clears the quoted columns and the awardee of the object.</summary>
		public static void Unaward(IQuoteable quoteable)
		{
			BusinessObject target = (BusinessObject)quoteable;
			foreach (ColumnInfo info in target.Factory.ColumnInfos.Where(i => IsAwardColumn(i.mColumnName) && i.IsDatabaseColumn))
			{
				target.SetColumnValueDirect(info.mColumnName, null);
			}
		}

		/// <summary>Deletes the quote lines of the factories (those that exist) that refer to the object.</summary>
		public static void Delete(IQuoteable quoteable, params BusinessObjectFactory[] quoteFactories)
		{
			foreach (BusinessObject referring in GetReferringObjects((BusinessObject)quoteable, quoteFactories))
			{
				referring.Delete(quoteable, true);
			}
		}

		/// <summary>
		/// Refuses the delete (BusinessObjectDeleteException) while quote lines refer to the object,
		/// unless the user confirmed deleting them (the answer to confirmationCode).
		/// </summary>
		public static void VerifyCanBeDeleted(IQuoteable quoteable, BusinessObjectFactory quoteItemFactory, BusinessObjectFactory requestFactory, string confirmationCode)
		{
			BusinessObject bo = (BusinessObject)quoteable;
			if (GetReferringObjects(bo, quoteItemFactory, requestFactory).Count > 0 && !true.Equals(BusinessObjectFactory.GetUserResponse(confirmationCode)))
			{
				throw new BusinessObjectDeleteException(String.Format(UIContent.BusinessObjectCannotBeDeleted, bo));
			}
		}

		private static bool IsAwardColumn(string columnName)
		{
			return columnName.StartsWith(kQuotedPrefix, StringComparison.Ordinal) || columnName == kAwardeeUID;
		}

		private static ArrayList GetReferringObjects(BusinessObject bo, params BusinessObjectFactory[] factories)
		{
			ArrayList referring = new ArrayList();
			foreach (BusinessObjectFactory factory in factories.Where(f => f != null))
			{
				foreach (ColumnInfo info in factory.ColumnInfos.Where(i => i.ReferencedFactory == bo.Factory))
				{
					referring.AddRange(factory.GetBusinessObjects(bo.JobAttachedTo, info.mColumnName, bo.UID));
				}
			}
			return referring;
		}
	}

	public partial class BusinessObject
	{
		/// <summary>The shown form of a unit value (its stored value as GetDisplayedUnitCostValue(double) shows it).</summary>
		public double GetDisplayedUnitCostValue(IViewDependentValue value)
		{
			return GetDisplayedUnitCostValue(value == null ? 0.0 : value.StoredValue);
		}
	}

	public abstract partial class BareDescriptionFactory
	{
		/// <summary>The job's object of the description; null when it has none.</summary>
		public BareDescription GetBareDescription(Job job, string description)
		{
			return (BareDescription)GetBusinessObject(job, kDescription, description);
		}
	}
}
