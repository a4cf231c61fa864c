/*
 * Links a cost item to a WbsDetail of a Wbs through three GUID columns. The cost item is loaded
 * lazily through the "CostItems" factory, which is fetched by name on first use together with the
 * IsCBSItem and IsSuspended column indexes. Moving an assignment to another detail, or deleting
 * it, refreshes the IsUtilized flags of the affected details and their ancestors.
 */
using System;
using System.Data;
using System.Windows.Forms;
using TalvoNix.UtilityServices.Configuration;
using TalvoNix.UserInterface;


using TalvoNix.DataFoundationServices.GUI;
using TalvoNix.JobServices;

namespace TalvoNix.DataFoundationServices
{
	/// <summary>
	/// Available Properties for retrieval:
	///		WbsUID
	///		WbsDetailUID
	///		CostItemUID
	/// </summary>
	[Serializable]
	public class WbsDetailAssignment : BusinessObject
	{
		#region Construction

		protected internal WbsDetailAssignment() : base()
		{
		}

		/// <summary>
		/// Sets only the Wbs and the cost item; WbsDetailUID is assigned separately through its
		/// setter.
		/// </summary>
		protected internal WbsDetailAssignment(Job job,
			Guid wbsUID, Guid costItemUID,
			WbsDetailAssignmentFactory factory) : base(job, factory)
		{
			this.SetColumnValueDirect("WbsUID", wbsUID);
			this.SetColumnValueDirect("CostItemUID", costItemUID);
		}

		protected internal WbsDetailAssignment(Job job, object[] columnValues,
			WbsDetailAssignmentFactory factory) : base(job, columnValues, factory)
		{
		}

		public override Type GetRecordDialogType()
		{
			return null;
		}

		/// <summary>
		/// Here parent is the cost item in the target job. The matching Wbs is found through this
		/// assignment's detail, and the assignment is then looked up by that Wbs and the parent's
		/// UID. Returns null when there is no parent or no matching Wbs.
		/// </summary>
		public override BusinessObject GetLikeInstance(Job job, BusinessObject parent)
		{
			if (parent != null)
			{
				Wbs wbs = this.GetWbsDetail()?.Wbs?.GetLikeInstance(job, null) as Wbs;
				if (wbs != null)
				{
					return WbsDetailAssignmentFactory.GetFactory().GetWbsDetailAssignment(job, wbs.UID, parent.UID);
				}
			}

			return null;
		}

		public override bool AllowCloneOverwrite
		{
			get
			{
				// Follows the cost item's setting and gives false when there is no cost item.
				return this.CostItem?.AllowCloneOverwrite ?? false;
			}
		}
		#endregion

        #region Properties

        [DatabaseColumn(
	          "CostItemUID",
	          System.Data.SqlDbType.UniqueIdentifier,
	          16, FactoryName = "TalvoNix.CostItemServices.CostItemFactory",
	          IsOwner = true)]
	    public System.Guid CostItemUID
		{
	         set
	         {
	              this.SetColumnValueDirect("CostItemUID",value);
	         }
	         get
	         {
	              return this.GetColumnGuid("CostItemUID");
	         }
		}

		/// <summary>
		/// Cached once it has been found; a null lookup result is retried on the next access.
		/// </summary>
		BusinessObject mCostItem;
		public BusinessObject CostItem
		{
			get
			{
				if (this.mCostItem == null)
				{
					this.mCostItem = CostItemFactory.GetBusinessObject(this.mJob,
						this.CostItemUID);
				}

				return this.mCostItem;
			}
		}

		private static BusinessObjectFactory mCostItemFactory;
		private static int mIsCbsItemIndex;
		private static int mIsSuspendedIndex;
		/// <summary>
		/// The first access also fills both static column indexes, which IsUtilizedByCbs relies on.
		/// </summary>
		internal static BusinessObjectFactory CostItemFactory
		{
			get
			{
				if (mCostItemFactory == null)
				{
					mCostItemFactory =
						BusinessObjectManager.Instance.GetFactory("CostItems");
					mIsSuspendedIndex = (int)mCostItemFactory.mColumnValueIndices["IsSuspended"];
					mIsCbsItemIndex = (int)mCostItemFactory.mColumnValueIndices["IsCBSItem"];
				}

				return mCostItemFactory;
			}
		}

		public bool IsUtilizedByCbs
		{
			get
			{
				// Reading CostItem first resolves the factory and the indexes before mCostItem is
				// used. The assignment counts only for a CBS item that is not suspended.
				return (this.CostItem != null &&
					this.mCostItem.GetColumnBool(mIsCbsItemIndex) &&
					this.mCostItem.GetColumnBool(mIsSuspendedIndex) == false);
			}
		}
		#endregion //Properties

		#region WbsDetailAssignment Properties

		[DatabaseColumn(
			"WbsUID",
			SqlDbType.UniqueIdentifier,
			16,
			HumanReadableIndex=1,
			FactoryName = "TalvoNix.DataFoundationServices.WbsFactory",
			IsNullAllowed=false)]
		public System.Guid WbsUID
		{
			set
			{
				this.SetColumnValueDirect("WbsUID",value);
			}
			get
			{
				return this.GetColumnGuid("WbsUID");
			}
		}

		[DatabaseColumn(
			"WbsDetailUID",
			SqlDbType.UniqueIdentifier,
			16,
			HumanReadableIndex=2,
			FactoryName = "TalvoNix.DataFoundationServices.WbsDetailFactory",
			IsNullAllowed=false)]
		public System.Guid WbsDetailUID
		{
			set
			{
				// The old detail is captured before the write, and both details are refreshed only
				// when SetColumnValueDirect returns true.
				WbsDetail oldWbsDetail = this.GetWbsDetail();
				if (this.SetColumnValueDirect("WbsDetailUID",value) == true)
				{
					WbsDetail newWbsDetail = this.GetWbsDetail();
					oldWbsDetail?.RefreshIsUtilized();
					newWbsDetail?.RefreshIsUtilized();
				}
			}
			get
			{
				return this.GetColumnGuid("WbsDetailUID");
			}
		}

		public WbsDetail GetWbsDetail()
		{
			return WbsDetailFactory.GetFactory().GetWbsDetail(this.mJob, this.WbsDetailUID);
		}

		protected override object[] DeleteEx(object caller)
		{
			// Notifies the detail while this assignment is still in place, before the base delete
			// runs.
			this.GetWbsDetail()?.RefreshIsUtilized();
			return base.DeleteEx(caller);
		}
		#endregion

		#region Object Methods

		public override string ToString()
		{
			// The text layout comes from the UIContent resource, filled with the displayed detail
			// and cost item values.
			return string.Format(
				UIContent.WbsDetailAssignmentToString,
                this.GetColumnValueText("WbsDetailUID"),
                this.GetColumnValueText("CostItemUID"));
		}
		#endregion
	}
}
