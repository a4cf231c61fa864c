using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using TalvoNix.JobServices;

namespace TalvoNix.UserInterface
{
	public partial class RegisterController
	{
		private static readonly List<WeakReference> mLiveControllers = new List<WeakReference>();

		/// <summary>A register whose filter column is not used: all the factory's objects of the job.</summary>
		public RegisterController(Job job, Control parent, BusinessObjectFactory factory, GridControlEx grid,
			ArrayList recordBusinessObjects, bool isReadOnly)
			: this(job, parent, factory, grid, recordBusinessObjects, isReadOnly, null, null)
		{
		}

		private static void RegisterLiveController(RegisterController controller)
		{
			lock (mLiveControllers)
			{
				mLiveControllers.RemoveAll(r => !r.IsAlive);
				mLiveControllers.Add(new WeakReference(controller));
			}
			controller.View.FilterFit += controller.HandleColumnFilterFit;
		}

		/// <summary>
		/// A row is shown only when its object meets the filters put on the view's columns (e.g.
		/// "utilized only"); a filter on a column the factory does not hold, or on one of its FilterBy…
		/// columns (which only mark the filter and its value), is left to the window's own FilterFit handler.
		/// </summary>
		private void HandleColumnFilterFit(object sender, FilterFitEventArgs e)
		{
			if (!e.IsFilterFit || e.BusinessObject == null)
			{
				return;
			}
			foreach (DevExpress.XtraGrid.Columns.GridColumn column in View.Columns)
			{
				ColumnFilterInfoEx info = column.FilterInfo as ColumnFilterInfoEx;
				if (info != null && info.Filter != null && info.Filter.Conditions.Count > 0
					&& info.Filter.Conditions.Cast<DataAccess.Condition>().All(c => e.BusinessObject.Factory.GetColumnInfo(c.FieldName) != null && !c.FieldName.StartsWith("FilterBy"))
					&& !GridViewEx.IsFilterFit(info.Filter, e.BusinessObject))
				{
					e.IsFilterFit = false;
					return;
				}
			}
		}

		/// <summary>The register controllers whose grids are still shown.</summary>
		internal static List<RegisterController> GetLiveControllers()
		{
			lock (mLiveControllers)
			{
				return mLiveControllers.Select(r => r.Target as RegisterController)
					.Where(c => c != null && !c.mGrid.IsDisposed).ToList();
			}
		}

		/// <summary>
		/// Lets the user pick objects of the factory in a selection register and inserts them
		/// under the objects selected in the view (e.g. resources into an assembly), or under the
		/// register's record objects when the view has none, as the factory of those objects
		/// allows; includeChildren copies the picked objects' children too.
		/// </summary>
		public void ShowPickRegister(Job job, BusinessObjectFactory factory, GridViewEx targetView, bool allowMultiSelect, bool includeChildren)
		{
			ArrayList targets = new ArrayList(targetView.GetSelectedRows().Select(h => targetView.GetRow(h)).OfType<BusinessObject>().ToList());
			if (targets.Count == 0 && targetView.GetFocusedRow() is BusinessObject)
			{
				targets.Add(targetView.GetFocusedRow());
			}
			if (targets.Count == 0 && targetView == View && mRecordBusinessObjects != null)
			{
				// An empty register of a record's objects (e.g. a crew without members) inserts under the record.
				targets.AddRange(mRecordBusinessObjects);
			}
			if (targets.Count == 0)
			{
				return;
			}
			ArrayList picked;
			using (HDBaseForm register = DialogManager.Instance.ShowSelectionRegisterDialog(job, factory, allowMultiSelect, ParentForm))
			{
				if (register.Cancelled || register.SelectedRows.Length == 0)
				{
					return;
				}
				picked = new ArrayList(register.SelectedRows);
			}
			BusinessObject target = (BusinessObject)targets[0];
			BusinessObjectFactory.InsertActionFlags action = target.Factory.GetAllowedInsertAction(job, picked[0], target);
			if (action == BusinessObjectFactory.InsertActionFlags.None)
			{
				return;
			}
			if (includeChildren)
			{
				action |= BusinessObjectFactory.InsertActionFlags.IncludeChildren;
			}
			ArrayList inserted = target.Factory.InsertBusinessObjects(job, targets, picked, action, true);
			if (inserted != null)
			{
				foreach (BusinessObject bo in inserted.OfType<BusinessObject>())
				{
					mUndoController.RecordCreated(bo);
				}
			}
			RefreshObjects();
		}
	}
}
