/*
 * Represents one price category: a named group identified by its unique Description, ordered by
 * DisplayOrder and linked to cost categories through PriceCategoryAssignment rows. Reordering goes
 * through SetDisplayOrder, which reorders the job's whole list and has PriceCategoryFactory
 * renumber it from 1. A category counts as utilized while any assignment points at its UID, and
 * only an unused one reports that it can be deleted. Deletion removes its assignments in one batch
 * before the base delete and renumbers the remaining categories afterwards.
 */
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using TalvoNix.DataFoundationServices.GUI;
using TalvoNix.JobServices;
using TalvoNix.JobServices.GUI;
using TalvoNix.UserInterface;

namespace TalvoNix.DataFoundationServices
{
  public class PriceCategory : BusinessObject
  {
    protected override string DefaultUniqueDescriptor
    {
      get { return "Price Category"; }
    }

    #region construction

    protected internal PriceCategory()
    { }

    protected internal PriceCategory(Job job, object[] columnValues, PriceCategoryFactory factory)
      : base(job, columnValues, factory)
    {

    }

    protected internal PriceCategory(Job job, string description, PriceCategoryFactory factory)
      : base(job, factory)
    {
      SetColumnValueDirect("Description", description);
    }
    #endregion

    #region DefaultValue
    protected override void SetDefaultValues()
    {
      base.SetDefaultValues();
      // Asks for the last position; SetDisplayOrder cuts int.MaxValue down to the number of
      // categories already in the job, so a new category goes to the end.
      SetDisplayOrder(int.MaxValue, false);
    }
    #endregion
    #region BusinessObject

    public override BusinessObject GetLikeInstance(Job job, BusinessObject parent)
    {
      // Matches by Description, which is declared unique, so the counterpart in another job is the
      // category with the same text, or null if that job has none.
      return ((PriceCategoryFactory)mFactory).GetPriceCategory(job, Description);
    }

    public override int CompareTo(object obj)
    {
      // Anything that is not a PriceCategory sorts before this one (-1); two categories compare by
      // DisplayOrder alone.
      int ret = -1;

      PriceCategory pc = obj as PriceCategory;
      if (pc != null)
      {
        ret = this.DisplayOrder.CompareTo(pc.DisplayOrder);
      }

      return ret;
    }

    public override BusinessObject CloneTo(Job job, bool isMove, out bool cloned, string parentColumnName,
      BusinessObject newParent)
    {
      // The batch covers both this factory and the assignment factory, since cloning also rewrites
      // assignments in the target job.
      using (new BatchHelper(job, mFactory, PriceCategoryAssignmentFactory.GetFactory()))
      {
        PriceCategory cloned_pc = (PriceCategory) base.CloneTo(job, isMove, out cloned, parentColumnName, newParent);
        if (cloned)
        {
          // Moves each cost category this category covers onto the clone. Every assignment in the
          // target job with the same cost category index is deleted first, then one linking the
          // clone is created, so in the target that index ends up with the clone only. The inner
          // loop walks an ArrayList copy of the matches while deleting them.
          foreach (PriceCategoryAssignment pca in GetAssignments())
          {
            foreach (PriceCategoryAssignment other in new ArrayList(
              PriceCategoryAssignmentFactory.GetFactory().GetBusinessObjects(job,
              "CostCategoryIndex", pca.CostCategoryIndex)))
            {
              other.Delete(this, true);
            }
            PriceCategoryAssignmentFactory.GetFactory()
              .CreatePriceCategoryAssignment(job, cloned_pc.UID, pca.CostCategoryIndex);
          }
        }
        return cloned_pc;
      }
    }

    public override Type GetRecordDialogType()
    {
      return typeof(PriceCategoryRecordDialog);
    }
    #endregion
    #region singular properties

    [DatabaseColumn("Description", SqlDbType.NVarChar, 300, HumanReadableIndex = 2, IsDisplayField = true, IsUnique = true, IsUniqueDescriptor = true)]
    public string Description
    {
      get { return GetColumnString("Description"); }
      set   { SetColumnValueDirect("Description", value); }
    }


    /// <summary>
    /// Computed, not stored (IsDatabaseColumn = false): it checks whether any assignment has this
    /// UID as its PriceCategoryUID, so it changes only through assignment rows.
    /// </summary>
    [DatabaseColumn("IsUtilized", SqlDbType.Bit, 1, Fixed = FixedColumn.FixedAfter, IsDatabaseColumn = false, IsReadOnly = true, HumanReadableIndex = 4)]
    public bool IsUtilized
    {
      get { return PriceCategoryAssignmentFactory.GetFactory().HasPriceCategoryAssignments(mJob, this.UID); }
    }

    [DatabaseColumn("DisplayOrder", SqlDbType.Int, 4, HumanReadableIndex = 6)]
    public int DisplayOrder
    {
      get => GetColumnInt("DisplayOrder");
      set => SetDisplayOrder(value, false);
    }

    [DatabaseColumn("LastChanged", SqlDbType.DateTime, 8, IsReadOnly = true, IsDateDefaultNow = true, HumanReadableIndex = 200, IsDisplayedInLookUpEdit = false)]
    public DateTime LastChanged
    {
      get { return GetColumnDateTime("LastChanged"); }
      set { SetColumnValueDirect("LastChanged", value); }
    }

    [DatabaseColumn("LastChangedBy", SqlDbType.NVarChar, 50, HumanReadableIndex = 201, IsReadOnly = true, IsDisplayedInLookUpEdit = false)]
    public string LastChangedBy
    {
      get { return GetColumnString("LastChangedBy"); }
      set { SetColumnValueDirect("LastChangedBy", value); }
    }
    #endregion
    #region Drag/Drop support & indexing

    public override bool IsDefaultDragMove => true;

    /// <summary>
    /// Moves this category to a 1-based position. An order above the category count is cut to the
    /// count, and one below 1 is raised to 1. When forced, or when the position differs, the
    /// category is taken out of the list sorted by DisplayOrder, reinserted at order - 1 and the
    /// whole list renumbered; otherwise only the column is written. Example: with A=1, B=2, C=3,
    /// setting C to 1 gives [C, A, B], renumbered C=1, A=2, B=3.
    /// </summary>
    internal void SetDisplayOrder(int order, bool force)
    {
      var subOrder = ((PriceCategoryFactory)mFactory).GetBusinessObjects(mJob).Cast<PriceCategory>().OrderBy(g => g.DisplayOrder).ToList();
      if (order > subOrder.Count) order = subOrder.Count;
      else if (order < 1) order = 1;
      if (force || order != this.DisplayOrder)
      {
        subOrder.Remove(this);
        subOrder.Insert(order - 1, this);
        ((PriceCategoryFactory)mFactory).UpdateDisplayOrders(subOrder);
      }
      else
      {
        SetColumnValueDirect("DisplayOrder", order);
      }
    }

    #endregion

    /// <summary>
    /// Called by PriceCategoryAssignment after an assignment is constructed or deleted; refreshes
    /// security fields and raises an update carrying the new IsUtilized value.
    /// </summary>
    internal void OnAssignmentChanged()
    {
      UpdateSecurityFields();
      OnBusinessObjectUpdated("IsUtilized", IsUtilized);
    }

    private PriceCategoryAssignment[] GetAssignments()
    {
      return PriceCategoryAssignmentFactory.GetFactory().GetPriceCategoryAssignments(mJob, UID).Cast<PriceCategoryAssignment>().ToArray();
    }

    public CostCategory[] GetCostCategories()
    {
      // Resolves each assigned cost category index through CostCategoryManager and sorts by cost
      // category Index, not by assignment order.
      return GetAssignments()
        .Select(a => CostCategoryManager.GetCostCategory(a.CostCategoryIndex))
        .OrderBy(c => c.Index).ToArray();
    }

    #region Deletability
    public override bool CanBeDeleted => !IsUtilized;
    protected override object[] DeleteEx(object caller)
    {
      // Deletes every assignment of this category inside one batch over both factories before the
      // base deletion runs.
      using (new BatchHelper(mJob, this.mFactory, PriceCategoryAssignmentFactory.GetFactory()))
      {
        foreach (PriceCategoryAssignment pa in GetAssignments())
        {
          pa.Delete(this, true);
        }
      }
      return base.DeleteEx(caller);
    }
    #endregion

    /// <summary>
    /// Renumbers the remaining categories to close the gap left by this one, e.g. 1, 3, 4 becomes
    /// 1, 2, 3.
    /// </summary>
    protected override void PostDelete(object caller, object[] args)
    {
      ((PriceCategoryFactory)mFactory).UpdateDisplayOrders(mJob);
    }

    #region ToString()

    public override string ToString()
    {
      return $"{ReadableName} '{Description}'";
    }

    #endregion
  }
}
