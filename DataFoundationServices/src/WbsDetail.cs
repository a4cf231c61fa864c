/*
 * Represents one node of a work breakdown tree that belongs to a Wbs, and aggregates cost item
 * values and quantities over that tree. Children are found through the factory's hashtable keyed
 * by ParentUID, and cost item assignments through the assignment factory's hashtable keyed by
 * WbsDetailUID. Parent links are set through SetParent, which also refreshes the IsUtilized flags
 * up the ancestor chain. Changing Code, deleting a node and cloning a node each call the factory's
 * UpdateHierarchy for the owning Wbs. The root node is recognised by its Code, is read-only and
 * cannot be deleted, and shows the Wbs code and description.
 */
using System;
using System.Collections;
using System.Data;
using System.Linq;

using TalvoNix.JobServices;
using TalvoNix.JobServices.GUI;
using TalvoNix.UnitConversionServices;
using TalvoNix.UserInterface;
using TalvoNix.UtilityServices.Configuration;

using TalvoNix.DataFoundationServices.GUI;

namespace TalvoNix.DataFoundationServices
{
	public class WbsDetail : BusinessObject, ICollapsibleItem,
		ICustomSummaryObject2, IQuantityRollUpItem
	{
		/// <summary>
		/// Lazily filled from the factory on first use of FastParentUIDInstances; maps a parent key
		/// to the ArrayList of its child details.
		/// </summary>
		private Hashtable mFastParentUIDInstances = null;
		/// <summary>
		/// Lazily filled on first use of FastWbsDetailUIDInstances; maps a detail key to the
		/// ArrayList of its WbsDetailAssignment objects.
		/// </summary>
		private Hashtable mFastWbsDetailUIDInstances = null;
		/// <summary>
		/// Shared by all instances and set once by CacheValues; stays -1 until then, so the leaf
		/// and CBS tests in the totals depend on CacheValues having run.
		/// </summary>
		private static int mCostItemIsLeafIndex = -1;
		private static int mCostItemIsCbsItemIndex = -1;
		internal static int mQuantityRollUpUIDColumnIndex = -1;

		#region Construction

		protected internal WbsDetail() : base()
		{
		}

		protected internal WbsDetail(Job job, object[] columnValues,
			WbsDetailFactory factory) : base(job, columnValues, factory)
		{
		}

		protected internal WbsDetail(Job job,
			WbsDetailFactory factory) : base(job, factory)
		{
		}

		protected override void Dispose()
		{
			base.Dispose();
		}

		/// <summary>
		/// Only the first index is checked because both indexes are always resolved together.
		/// </summary>
		protected override void CacheValues()
		{
			if (mCostItemIsLeafIndex < 0)
			{
				mCostItemIsLeafIndex = WbsDetailAssignment.CostItemFactory.GetColumnInfo("IsLeaf").mColumnIndex;
				mCostItemIsCbsItemIndex = WbsDetailAssignment.CostItemFactory.GetColumnInfo("IsCBSItem").mColumnIndex;
			}
		}

		public override Type GetRecordDialogType()
		{
			// The root node is edited through its Wbs, so it gets no record dialog.
			if (this.IsRoot)
			{
				return null;
			}

			return typeof(WbsDetailRecordDialog);
		}

		protected override void SetDefaultValues()
		{
			//Set UOM to ea and Currency to Default
			this.SetColumnValueDirect("UnitOfMeasureUID", UnitOfMeasureFactory.GetFactory().GetEachUM(this.mJob).UID);
			// Copies UnitOfMeasureUID, so it must run after the previous line has set that value.
			this.SetColumnValueDirect("AlternateUnitOfMeasureUID", this.UnitOfMeasureUID);
			this.Currency = CurrencyFactory.GetFactory().GetDefaultCurrency(this.mJob);
			this.Quantity = (Quantity)CreateViewDependentValue("Quantity", 1.0d, ViewDependentValueType.StoredValue);

			base.SetDefaultValues();

			// When the factory has a default parent, the node gets the first parent's UID as
			// WbsUID and its own UID as an initial, unique Code, and then the hierarchy of that
			// Wbs is rebuilt.
			if (this.mFactory.DefaultParentBusinessObjects != null)
			{
				this.SetColumnValueDirect("Code", base.UID.ToString());
				this.SetColumnValueDirect("WbsUID", this.mFactory.DefaultParentBusinessObjects[0].UID);
				PopulateRequiredField("Code");
				(this.Factory as WbsDetailFactory).UpdateHierarchy(Wbs);
			}
		}

		public override string GetUniqueConstraintViolatedText(string columnName,
			object newValue)
		{
			return base.GetUniqueConstraintViolatedText(columnName, newValue, false);
		}

		/// <summary>
		/// Finds the matching node in another job: the Wbs is the given parent if it is a Wbs,
		/// otherwise the like instance of this node's Wbs, and the node is the detail with the same
		/// Code. Returns null when neither gives a Wbs or no code matches.
		/// </summary>
		public override BusinessObject GetLikeInstance(Job job, BusinessObject parent)
		{
			Wbs wbs = parent as Wbs ?? this.Wbs.GetLikeInstance(job, null) as Wbs;
			if (wbs != null)
			{
				return wbs.GetDetails().FirstOrDefault(d => d.Code == this.Code);
			}

			return null;
		}

		/// <summary>
		/// Orders nodes by HiddenSort, with a null value on this side treated as "". Any object
		/// that is not a WbsDetail compares as smaller, giving -1.
		/// </summary>
		public override int CompareTo(object obj)
		{
			int compareResult = -1;
			WbsDetail wbsDetail = obj as WbsDetail;
			if (wbsDetail != null)
			{
				compareResult = (this.HiddenSort ?? "").CompareTo(wbsDetail.HiddenSort);
			}

			return compareResult;
		}

		protected override void PostDelete(object caller, object[] args)
		{
			// Skips the rebuild while the whole Wbs is being deleted, so a cascade does not
			// rebuild the tree once for each node.
			if (this.Wbs.IsDeleting == false)
			{
				WbsDetailFactory.GetFactory().UpdateHierarchy(this.Wbs);
			}
		}

		public override BusinessObject CloneTo(Job job, bool isMove, out bool cloned,
			string parentColumnName, BusinessObject newParent)
		{
			WbsDetail retVal = (WbsDetail)base.CloneTo(job, isMove, out cloned,
				parentColumnName, newParent);
			// The hierarchy of the target Wbs is rebuilt only when a clone was actually made.
			if (cloned == true)
			{
				WbsDetailFactory.GetFactory().UpdateHierarchy(retVal.Wbs);
			}

			return retVal;
		}

		protected override object GetDisplayColumnValueEx(ColumnInfo info,
			string columnName)
		{
			if (this.IsRoot)
			{
				switch(columnName)
				{
					case "Code" :
						return this.Wbs?.Code;
					case "Description" :
						return this.Wbs?.Description;
				}
			}
			else
			{
				// Shows the Quantity property rather than the raw column, so a rolled-up value is
				// what the grid displays.
				if (columnName == "Quantity")
				{
					return this.Quantity.DisplayValue;
				}
			}

			return base.GetDisplayColumnValueEx(info, columnName);
		}

		public override DisplayStyle GetDisplayStyle(string columnName)
		{
			return GetDisplayStyle(base.GetDisplayStyle(columnName), this.HierarchyLevel,
				this.IsRoot);
		}

		/// <summary>
		/// Adds Heading3 to the root and to level 1. Non-root nodes also get a fore colour that
		/// cycles every five levels: level 1 gives Grouping1, level 4 gives Grouping4, level 5
		/// gives 5 % 5 = 0 and so Grouping5, and level 6 wraps back to Grouping1.
		/// </summary>
		public static DisplayStyle GetDisplayStyle(DisplayStyle style, int level,
			bool isRootNode)
		{
			DisplayStyle styleToAdd = DisplayStyle.None;
			if (isRootNode == true || level == 1)
			{
				styleToAdd |= DisplayStyle.Heading3;
			}

			//don't add fore color for wbs root node (not (code, desc), bu (OBS, EPS))
			if (isRootNode == false)
			{
				level = level % 5;
				if (level == 1)
				{
					styleToAdd |= DisplayStyle.ForeColorGrouping1;
				}
				else if (level == 2)
				{
					styleToAdd |= DisplayStyle.ForeColorGrouping2;
				}
				else if (level == 3)
				{
					styleToAdd |= DisplayStyle.ForeColorGrouping3;
				}
				else if (level == 4)
				{
					styleToAdd |= DisplayStyle.ForeColorGrouping4;
				}
				else if (level == 0)
				{
					styleToAdd |= DisplayStyle.ForeColorGrouping5;
				}
			}

			return style | styleToAdd;
		}

		/// <summary>
		/// The root is fully read-only; imported input may change only Quantity; Quantity itself is
		/// locked while a roll-up is assigned and rolling up is switched on.
		/// </summary>
		public override bool IsColumnReadOnly(string columnName, InputSource inputSource)
		{
			if (this.IsRoot)
			{
				return true;
			}

			if (columnName != "Quantity" && inputSource == InputSource.Imported)
			{
				return true;
			}

			if ((columnName == "Quantity") &&
				(QuantityRollUpUID != System.Guid.Empty) &&
				this.IsQuantityRolledUp)
			{
				return true;
			}

			return base.IsColumnReadOnly(columnName, inputSource);
		}

		public override bool CanBeDeleted
		{
			get
			{
				return this.IsRoot == false &&
					base.CanBeDeleted;
			}
        }

		/// <summary>
		/// Counts ancestors by walking Parent up to the top on each call. A node with no parent is
		/// level 0 and its child is level 1.
		/// </summary>
		public int HierarchyLevel
		{
			get
			{
				int level = 0;
				BusinessObject parent = this.Parent;
				while (parent != null)
				{
					level++;
					parent = parent.Parent;
				}

				return level;
			}
		}

		#endregion //Construction

		#region Properties

		[DatabaseColumn(
			  "WbsUID",
			  SqlDbType.UniqueIdentifier,
			  16,
			  FactoryName = "TalvoNix.DataFoundationServices.WbsFactory",
			  IsOwner = true,
			  IsMulticolumnUniqueField = true)]
		public System.Guid WbsUID
		{
			set
			{
				this.SetColumnValueDirect("WbsUID", value);
			}
			get
			{
				return this.GetColumnGuid("WbsUID");
			}
		}

		[DatabaseColumn(
			  "Code",
			  SqlDbType.NVarChar,
			  50,
			  HumanReadableIndex=2.0f,
			  IsDisplayField = true,
			  IsNullAllowed = false,
			  IsUniqueDescriptor = true,
			  IsMulticolumnUniqueField = true)]
		public string Code
		{
			set
			{
				// The factory may reject the new code; the value is then dropped without error and
				// the hierarchy is left as it was.
				if (WbsDetailFactory.GetFactory().OnIsMoveAllowed(this.mJob, this.Wbs, this, value))
				{
					this.SetColumnValueDirect("Code", value);
					WbsDetailFactory.GetFactory().UpdateHierarchy(this.Wbs);
				}
			}
			get
			{
				return this.GetColumnString("Code");
			}
		}

		/// <summary>
		/// Not stored in the database; it is the key that CompareTo sorts on.
		/// </summary>
		[DatabaseColumn(
			  "HiddenSort",
			  SqlDbType.NVarChar,
			  1000,
			  IsDatabaseColumn = false)]
		public string HiddenSort
		{
			set
			{
				this.SetColumnValueDirect("HiddenSort", value);
			}
			get
			{
				return this.GetColumnString("HiddenSort");
			}
		}

		[DatabaseColumn(
			  "Description",
			  SqlDbType.NVarChar,
			  300,
			  HumanReadableIndex=3)]
		public string Description
		{
			set
			{
				this.SetColumnValueDirect("Description", value);
			}
			get
			{
				return this.GetColumnString("Description");
			}
		}

		[DatabaseColumn(
			"IsQuantityRolledUp",
			SqlDbType.Bit,
			1,
			HumanReadableIndex = 3.1f)]
		public bool IsQuantityRolledUp
		{
			set
			{
				this.SetColumnValueDirect("IsQuantityRolledUp", value);
			}
			get
			{
				return this.GetColumnBool("IsQuantityRolledUp");
			}
		}

		[DatabaseColumn(
			"Quantity",
			SqlDbType.Float,
			8,
			HumanReadableIndex=3.2f,
			DecimalPrecision=DecimalPrecision.ProgressQuantity)]
		[ViewDependentColumn("Quantity", ViewDependency.WeightedQuantity)]
		public Quantity Quantity
		{
			set
			{
				this.SetColumnValueDirect("Quantity", value);
			}
			get
			{
				// Returns a computed, weighted quantity only when a roll-up is assigned and
				// IsQuantityRolledUp is set; otherwise it returns the stored column. If the
				// roll-up cannot be found, GetRolledUpQuantity yields 0.
				if ((this.QuantityRollUpUID != System.Guid.Empty) &&
					this.IsQuantityRolledUp)
				{
					QuantityRollUp rollUp = QuantityRollUpFactory.GetFactory().
						GetQuantityRollUp(this.mJob, this.QuantityRollUpUID);
					return new Quantity(this, this.GetRolledUpQuantity(rollUp),
						ViewDependentValueType.WeightedQuantity);
				}

				return this.GetColumnQuantity("Quantity");
			}
		}

		[DatabaseColumn(
			"UnitOfMeasureUID",
			SqlDbType.UniqueIdentifier,
			16,
			HumanReadableIndex=5f,
			FactoryName = "TalvoNix.UnitConversionServices.UnitOfMeasureFactory",
			IsNullAllowed=false,
			IsUnitOfMeasureColumn = true)]
		public override Guid UnitOfMeasureUID
		{
			set
			{
				this.SetSafeDbGuidDirect("UnitOfMeasureUID", value);
			}
			get
			{
				// Reads the column by the index the factory cached, not by name.
				return this.GetColumnGuid(this.mFactory.mUnitOfMeasureColumnIndex);
			}
		}

		[DatabaseColumn(
			"AlternateUnitOfMeasureUID",
			SqlDbType.UniqueIdentifier,
			16,
			FactoryName = "TalvoNix.UnitConversionServices.UnitOfMeasureFactory")]
		public override Guid AlternateUnitOfMeasureUID
		{
			set
			{
				this.SetSafeDbGuidDirect("AlternateUnitOfMeasureUID", value);
			}
			get
			{
				return this.GetColumnGuid("AlternateUnitOfMeasureUID");
			}
		}

		[DatabaseColumn(
			"QuantityRollUpUID",
			SqlDbType.UniqueIdentifier,
			16,
			FactoryName = "TalvoNix.DataFoundationServices.QuantityRollUpFactory",
			HumanReadableIndex = 6f,
			PickRegisterImageName = "Rollup.svg",
			IsPickSettingColumnValue = true, //used in the dialog for showing the Pick register of Quantity Rollup
			IsDisplayedInLookUpEdit = false)]
		public Guid QuantityRollUpUID
		{
			set
			{
				this.SetColumnValueDirect("QuantityRollUpUID", ConvertGuid(value));
			}
			get
			{
				return this.GetColumnGuid("QuantityRollUpUID");
			}
		}

		public QuantityRollUp QuantityRollUp
		{
			get
			{
				return QuantityRollUpFactory.GetFactory().GetQuantityRollUp(this.mJob,
					this.QuantityRollUpUID);
			}
		}

		[DatabaseColumn(
			"QuantityRollUpDescription",
			SqlDbType.NVarChar,
			300,
			HumanReadableIndex = 6.1f,
			IsReadOnly = true,
			IsDatabaseColumn = false,
			UseMemoEditor = false,
			IsDisplayedInLookUpEdit = false)]
		public string QuantityRollUpDescription
		{
			get
			{
				return this.QuantityRollUp?.Description;
			}
		}

		/// <summary>
		/// Returns 0 when rollUp is null or does not accept this node.
		/// </summary>
		public double GetRolledUpQuantity(QuantityRollUp rollUp)
		{
			if (rollUp?.CanRollUp(this) != true)
				return 0;

			return CalculateRolledUpQuantity(rollUp);
		}

		/// <summary>
		/// Adds up three sources. The first is assigned cost items that are both leaves and CBS
		/// items and that the roll-up accepts. The second is direct child details the roll-up
		/// accepts, read through their Quantity property, so a child's own roll-up counts. The
		/// third is each child roll-up, applied recursively to this same node and scaled by a unit
		/// factor.
		/// </summary>
		private double CalculateRolledUpQuantity(QuantityRollUp rollUp)
		{
			double quantity = 0.0;
			ArrayList childCostItems = (ArrayList)FastWbsDetailUIDInstances[this.UIDObject];
            if (childCostItems != null)
            {
                // The assignment list is shared through the factory hashtable, so it is locked
                // while it is iterated.
                lock (childCostItems.SyncRoot)
                {
	                foreach (WbsDetailAssignment assignment in childCostItems)
					{
                        if (assignment.CostItem.GetColumnBool(mCostItemIsLeafIndex)
                            && assignment.CostItem.GetColumnBool(mCostItemIsCbsItemIndex))
						{
							IQuantityRollUpItem quantityRollUpItem = assignment.CostItem as IQuantityRollUpItem;
							if ((quantityRollUpItem != null) && rollUp.CanRollUp(quantityRollUpItem))
							{
								quantity += quantityRollUpItem.Quantity.StoredValue;
							}
						}
					}
                }
            }

			foreach (WbsDetail child in this.Children)
			{
				if (rollUp.CanRollUp(child))
					quantity += child.Quantity.StoredValue;
			}

			foreach (QuantityRollUp childRollUp in rollUp.Children)
			{
				// The factor is the ratio of unit factors when both units share a measurement type,
				// e.g. factors 1 and 0.001 give 1000; otherwise it is 1.
				double factor = (rollUp.UnitOfMeasure.MeasurementTypeUID == childRollUp.UnitOfMeasure.MeasurementTypeUID) ?
					(rollUp.UnitOfMeasure.Factor / childRollUp.UnitOfMeasure.Factor) : 1.0;
				// The recursion revisits this node's assignments and children under the child
				// roll-up's own filter, so an item accepted by both roll-ups is added once for
				// each of them.
				quantity += factor * this.CalculateRolledUpQuantity(childRollUp);
			}

			return quantity;
		}

		[DatabaseColumn(
			"CurrencyUID",
			SqlDbType.UniqueIdentifier,
			16,
			HumanReadableIndex=8f,
			FactoryName = "TalvoNix.UnitConversionServices.CurrencyFactory",
			IsNullAllowed=false,
			EnablingProperty="IsCurrencyUIDEnabled",
			IsCurrencyColumn = true)]
		public override Guid CurrencyUID
		{
			set
			{
				this.SetColumnValueDirect("CurrencyUID", value);
			}
			get
			{
				return this.GetColumnGuid("CurrencyUID");
			}
		}

		public override bool IsOkToAskWhenChangingUnitOfMeasure
		{
			get
			{
				// Asks about a unit change only when the quantity is non-zero.
				return !BusinessObject.IsZero(this.Quantity);
			}
		}

		public override bool IsOkToAskWhenChangingCurrency
		{
			get
			{
				return false;
			}
		}

		[DatabaseColumn("IsUtilized",SqlDbType.Bit,
			1,
			IsDatabaseColumn = false,
			HumanReadableIndex = 1,
			IsReadOnly = true,
			Fixed = FixedColumn.Left)]
		public bool IsUtilized
		{
			get
			{
				// True when at least one assignment list is registered for this node's key; child
				// nodes are not considered.
				return this.FastWbsDetailUIDInstances.ContainsKey(this.UIDObject);
			}
		}

		[DatabaseColumn("IsUtilizedByCbsRecursive",SqlDbType.Bit,
			1,
			IsDatabaseColumn = false,
			IsReadOnly = true)]
		public bool IsUtilizedByCbsRecursive
		{
			get
			{
				// Looks through the whole subtree and is true if any node has an assignment whose
				// cost item is a CBS item and is not suspended.
				return this.HasAssignmentsInCBS() || Children.Cast<WbsDetail>().Any(d => d.IsUtilizedByCbsRecursive);
			}
		}

		private bool HasAssignmentsInCBS()
		{
			ArrayList childCostItems = (ArrayList)FastWbsDetailUIDInstances[this.UIDObject];
			if (childCostItems != null)
			{
				lock (childCostItems.SyncRoot)
				{
					return childCostItems.Cast<WbsDetailAssignment>().Any(a => a.IsUtilizedByCbs);
				}
			}

			return false;
		}

		internal bool HasCostItem(BusinessObject costItem)
		{
			ArrayList childCostItems = (ArrayList)FastWbsDetailUIDInstances[this.UIDObject];
			if (childCostItems != null)
			{
				lock (childCostItems.SyncRoot)
				{
					// Matches the cost item by reference, not by UID.
					return childCostItems.Cast<WbsDetailAssignment>().Any(a => a.CostItem == costItem);
				}
			}

			return false;
		}

		Hashtable FastParentUIDInstances
		{
			get
			{
				if (this.mFastParentUIDInstances == null)
				{
					this.mFastParentUIDInstances = this.mFactory.GetFastInstances(this.mJob, this.mFactory.GetColumnInfo("ParentUID"));
				}

				return this.mFastParentUIDInstances;
			}
		}

		Hashtable FastWbsDetailUIDInstances
		{
			get
			{
				if (this.mFastWbsDetailUIDInstances == null)
				{
					this.mFastWbsDetailUIDInstances = WbsDetailAssignmentFactory.GetFactory().GetFastInstances(this.mJob, WbsDetailAssignmentFactory.GetFactory().GetColumnInfo("WbsDetailUID"));
				}

				return this.mFastWbsDetailUIDInstances;
			}
		}

		private object UIDObject
		{
			get
			{
				// The raw key value from the column array, used as the key into both hashtables.
				return this.mCurrentColumnValues[this.mFactory.mKeyColumnIndex];
			}
		}

		public WbsDetail ParentDetail { get; private set; }

		/// <summary>
		/// Updates ParentUID to match, using Guid.Empty when the node has no parent. Both the old
		/// and the new ancestor chains are refreshed, so their utilisation flags follow the move.
		/// </summary>
		internal void SetParent(WbsDetail parent)
		{
			WbsDetail oldParent = this.ParentDetail;
			this.ParentDetail = parent;
			this.ParentUID = parent == null ? System.Guid.Empty : parent.UID;
			oldParent?.RefreshIsUtilized();
			this.RefreshIsUtilized();
		}

		public override BusinessObject Parent
		{
			get
			{
				return this.ParentDetail;
			}
		}

		public ICollapsibleItem ParentCollapsibleItem
		{
			get
			{
				return this.ParentDetail;
			}
		}

		bool ICollapsibleItem.IsDeleted
		{
			get
			{
				return base.IsDeleted;
			}
		}


		public override string ToString()
		{
			return string.Format("{0} '{1}'", this.ReadableName, this.Code);
		}

		public Wbs Wbs
		{
			get
			{
				// Looked up again on every access; when the Wbs cannot be found, an orphan warning
				// is logged and null is returned.
				Wbs retVal = WbsFactory.GetFactory().GetWbs(this.mJob, this.WbsUID);
				if (retVal == null)
				{
                    LogManager.Log(Level.Security, "Orphaned WbsDetail: " + WbsUID.ToString() + " " + Code);
				}

				return retVal;
			}
		}

		/// <summary>
		/// Only the owning Wbs is stamped, and nothing is passed to base; nodes with an empty
		/// WbsUID are skipped.
		/// </summary>
		public override void UpdateSecurityFields(string userName, DateTime time)
		{
			if (WbsUID != System.Guid.Empty)
			{
				Wbs?.UpdateSecurityFields(userName, time);
			}
		}

		/// <summary>
		/// Raises the IsUtilized update with its current value, but the recursive flag is always
		/// sent as true. It then repeats on every ancestor up to the root.
		/// </summary>
		internal void RefreshIsUtilized()
		{
			base.OnBusinessObjectUpdated("IsUtilized", IsUtilized);
			base.OnBusinessObjectUpdated("IsUtilizedByCbsRecursive", true);
			this.ParentDetail?.RefreshIsUtilized();
		}

		[DatabaseColumn(
			"ParentUID",
			SqlDbType.UniqueIdentifier,
			16,
			FactoryName = "TalvoNix.DataFoundationServices.WbsDetailFactory",
			IsDatabaseColumn = false)]
		public System.Guid ParentUID
		{
			set
			{
				this.SetColumnValueDirect("ParentUID", value);
			}
			get
			{
				return this.GetColumnGuid("ParentUID");
			}
		}

		[DatabaseColumn(
			"IsRoot",
			SqlDbType.Bit,
			1,
			IsDatabaseColumn = false)]
		public bool IsRoot
		{
			get
			{
				// The root is identified only by its Code matching the factory's RootCode.
				return this.Code == WbsDetailFactory.RootCode;
			}
		}

		public ArrayList Children
		{
			get
			{
				// Returns a copy taken under lock, so callers can iterate safely while the shared
				// list changes. When the node has no children, it returns the factory's shared
				// empty list, which must not be modified.
				ArrayList childWbsDetails = (ArrayList)FastParentUIDInstances[this.UIDObject];
				if (childWbsDetails != null)
				{
					lock (childWbsDetails.SyncRoot)
						return (ArrayList)childWbsDetails.Clone();
				}
				else
				{
					return TalvoNix.JobServices.BusinessObjectFactory.mEmptyArrayList;
				}
			}
		}

		public bool HasChildren
		{
            get
            {
                // Tests only whether a list is registered for this key, not whether that list has
                // items.
                return this.FastParentUIDInstances[this.UIDObject] != null;
            }
        }

		public double GetCostItemTotalValue(ColumnInfo info)
		{
			return this.GetCostItemTotalValue(info, true);
		}

		/// <summary>
		/// For each leaf CBS cost item assigned here, it adds either the column value (for database
		/// columns) or the property value cast to double. It then recurses into children when
		/// includeChildCosts is set. For example, items of 10 and 5 plus one child total of 20 give
		/// 35.
		/// </summary>
		private double GetCostItemTotalValue(ColumnInfo info, bool includeChildCosts)
		{
			double retVal = 0.0;
			ArrayList childCostItems = (ArrayList)FastWbsDetailUIDInstances[this.UIDObject];
			if (childCostItems != null)
			{
				lock (childCostItems.SyncRoot)
				{
					foreach (WbsDetailAssignment assignment in childCostItems)
					{
						if (assignment.CostItem.GetColumnBool(mCostItemIsLeafIndex)
							&& assignment.CostItem.GetColumnBool(mCostItemIsCbsItemIndex))
						{
							retVal += info.IsDatabaseColumn ?
								assignment.CostItem.GetColumnDouble(info.mColumnIndex) :
								(double)assignment.CostItem.GetPropertyValue(info);
						}
					}
				}
			}

			if (includeChildCosts)
			{
				foreach (WbsDetail child in this.Children)
				{
					retVal += child.GetCostItemTotalValue(info, includeChildCosts);
				}
			}

			return retVal;
        }

		#region ICustomSummaryObject2 Members

		/// <summary>
		/// A collapsed row includes its subtree in the total, while an expanded row shows only its
		/// own items because its visible children carry their own totals.
		/// </summary>
		public object GetCustomPropertyValueForCustomSummary(CustomPropertyDescriptor p, bool isCollapsed)
		{
			ColumnInfo info = WbsDetailAssignment.CostItemFactory.GetColumnInfo(p.SourcePropertyName);
			return GetCostItemTotalValue(info, isCollapsed);
		}

		#endregion
		#endregion //Properties
	}
}
