/*
 * Stores one link between a price category, held by its UID, and a cost category, held by its
 * integer index, and provides the singleton factory that creates and finds these links. New links
 * come from CreateCommand, whose NewBusinessObject calls the constructor that sets both columns
 * and then notifies the owning PriceCategory through OnAssignmentChanged. PostDelete sends the
 * same notice, so the category's IsUtilized value follows its links. Lookups filter by
 * PriceCategoryUID, the column Initialize registers for fast lookup, and then match the index in
 * memory.
 */
using System;
using System.Linq;
using System.Collections;
using System.Data;
using TalvoNix.DataFoundationServices.GUI;
using TalvoNix.JobServices;
using TalvoNix.JobServices.GUI;
using TalvoNix.UserInterface;

namespace TalvoNix.DataFoundationServices
{
  [Serializable]
  public class PriceCategoryAssignment : BusinessObject
  {
    protected internal PriceCategoryAssignment()
    { }

    protected internal PriceCategoryAssignment(Job job, Guid priceCategoryUID, int index, PriceCategoryAssignmentFactory factory)
      : base(job, factory)
    {
      SetColumnValueDirect("PriceCategoryUID", priceCategoryUID);
      SetColumnValueDirect("CostCategoryIndex", index);
      // The owning category is notified only when it can be found; with no match, nothing is
      // called.
      this.GetPriceCategory()?.OnAssignmentChanged();
    }

    protected internal PriceCategoryAssignment(Job job, object[] columnValues, PriceCategoryAssignmentFactory factory)
      : base(job, columnValues, factory) { }

    public override Type GetRecordDialogType()
    {
      return null;
    }

    /// <summary>
    /// Finds the matching link in another job. The parent is newParent when that is a
    /// PriceCategory; otherwise it is this link's own category mapped to the job by Description.
    /// The result is that parent's link with the same cost category index, or null when there is no
    /// parent or no such link.
    /// </summary>
    public override BusinessObject GetLikeInstance(Job job, BusinessObject newParent)
    {
      PriceCategory parent = newParent as PriceCategory;
      if (parent == null)
      {
        parent = GetPriceCategory().GetLikeInstance(job, null) as PriceCategory;
      }
      if (parent != null)
      {
        return ((PriceCategoryAssignmentFactory)mFactory).GetPriceCategoryAssignment(job, parent.UID, this.CostCategoryIndex);
      }
      return null;
    }
    #region singular properties

    [DatabaseColumn("PriceCategoryUID", SqlDbType.UniqueIdentifier, 16, IsMainRelation = true, FactoryName = @"TalvoNix.DataFoundationServices.PriceCategoryFactory")]
    public Guid PriceCategoryUID
    {
      get { return GetColumnGuid("PriceCategoryUID"); }
      set { SetColumnValueDirect("PriceCategoryUID", value); }
    }

    [DatabaseColumn("CostCategoryIndex", SqlDbType.Int, 4)]
    public int CostCategoryIndex
    {
      get { return GetColumnInt("CostCategoryIndex"); }
      set { SetColumnValueDirect("CostCategoryIndex", value); }
    }

    [DatabaseColumn("CostCategoryDescription", SqlDbType.NVarChar, 255, HumanReadableIndex = 1, IsDatabaseColumn = false, IsReadOnly = true)]
    public string CostCategoryDescription
    {
      // Computed for display only; it is null when CostCategoryManager returns no category for the
      // stored index.
      get { return CostCategoryManager.GetCostCategory(CostCategoryIndex)?.Caption; }
    }
    #endregion
    #region deleteability

    public override bool CanBeDeleted => false;
    #endregion

    protected override void PostDelete(object caller, object[] args)
    {
      // Tells the owning category that it lost a link, so its IsUtilized value is republished.
      GetPriceCategory()?.OnAssignmentChanged();
    }

    #region getters

    public PriceCategory GetPriceCategory()
    {
      return PriceCategoryFactory.GetFactory().GetPriceCategory(mJob, this.PriceCategoryUID);
    }

    #endregion

    #region ToString()
    public override string ToString()
    {
      return string.Format(UIContent.PriceCategoryAssignmentToString, GetColumnValueText("PriceCategoryUID"), GetColumnValueText("CostCategoryIndex"));
    }
    #endregion
  }

  public class PriceCategoryAssignmentFactory : BusinessObjectFactory
  {
    /// <summary>
    /// Created once with the type; GetFactory hands out this instance, and the private constructor
    /// keeps it the only one.
    /// </summary>
    static readonly PriceCategoryAssignmentFactory mInstance = new PriceCategoryAssignmentFactory();

    #region construction/initialization/shutdown

    public static void Initialize()
    {
      // Registers the prototype with the PriceCategoryAssignments table, then adds a fast lookup
      // on PriceCategoryUID, the column that GetPriceCategoryAssignments and
      // HasPriceCategoryAssignments filter by.
      mInstance.Init(new PriceCategoryAssignment(), "PriceCategoryAssignments");
      mInstance.AddFastLookup(mInstance.GetColumnInfo("PriceCategoryUID"));
    }
    #endregion
    #region singleton implementation

    public override Type GetRegisterDialogType()
    {
      return null;
    }
    
    protected override BusinessObjectFactoryActionConsumer CreateActionConsumer()
    {
      return new PriceCategoryAssignmentFactoryActionConsumer(this);
    }

    private PriceCategoryAssignmentFactory()
    { }

    public static PriceCategoryAssignmentFactory GetFactory()
    {
      return mInstance;
    }

    #endregion

    protected override BusinessObject CreateDefaultBusinessObject(Job job)
    {
      // The default link has an empty category UID and cost category index 0.
      return CreatePriceCategoryAssignment(job, Guid.Empty, 0);
    }

    #region newing, getting and setting

    public PriceCategoryAssignment CreatePriceCategoryAssignment(Job job, Guid priceCategoryUID, int index)
    {
      // CreateCommand builds the new object from the UID and index; GetCommand carries the same
      // pair as column values for the base CreateBusinessObject.
      return (PriceCategoryAssignment)CreateBusinessObject(job, new CreateCommand(job, priceCategoryUID, index), new GetCommand(priceCategoryUID, index));
    }

    public ArrayList GetPriceCategoryAssignments(Job job, Guid priceCategoryUID)
    {
      return GetBusinessObjects(job, "PriceCategoryUID", priceCategoryUID);
    }

    public bool HasPriceCategoryAssignments(Job job, Guid priceCategoryUID)
    {
      // Uses a count rather than loading the objects; PriceCategory.IsUtilized and CanBeDeleted
      // rest on this result.
      return GetBusinessObjectsCount(job, "PriceCategoryUID", priceCategoryUID) > 0;
    }

    public PriceCategoryAssignment GetPriceCategoryAssignment(Job job, Guid UID)
    {
      return (PriceCategoryAssignment)GetBusinessObject(job, UID);
    }

    public PriceCategoryAssignment GetPriceCategoryAssignment(Job job, Guid priceCategoryUID, int index)
    {
      // Loads the category's links and returns the first one with the given index, or null when
      // none matches.
      return GetPriceCategoryAssignments(job, priceCategoryUID).OfType<PriceCategoryAssignment>()
        .FirstOrDefault(a => a.CostCategoryIndex == index);
    }

    /// <summary>
    /// Column values that identify an assignment: its category UID and its cost category index.
    /// </summary>
    protected class GetCommand : GetBusinessObjectCommand
    {
      public GetCommand(Guid priceCategoryUID, int costCategoryIndex)
      {
        mColumnValues["PriceCategoryUID"] = priceCategoryUID;
        mColumnValues["CostCategoryIndex"] = costCategoryIndex;
      }
    }

    /// <summary>
    /// Holds the job and both values until the base factory asks for the object through
    /// NewBusinessObject.
    /// </summary>
    protected class CreateCommand : CreateBusinessObjectCommand
    {
      private Job mJob;
      private Guid mPriceCategoryUID;
      private int mCostCategoryIndex;

      public CreateCommand(Job job, Guid priceCategoryUID, int index)
      {
        mJob = job;
        mPriceCategoryUID = priceCategoryUID;
        mCostCategoryIndex = index;
      }

      public override BusinessObject NewBusinessObject(BusinessObjectFactory factory)
      {
        return new PriceCategoryAssignment(mJob, mPriceCategoryUID, mCostCategoryIndex, (PriceCategoryAssignmentFactory)factory);
      }
    }

    protected override BusinessObject CreateExistingBusinessObject(Job job, object[] columnValues)
    {
      // Wraps column values read from storage; unlike the other constructor, it sets no columns
      // itself and sends no OnAssignmentChanged notice.
      return new PriceCategoryAssignment(job, columnValues, this);
    }

    #endregion
  }

}
