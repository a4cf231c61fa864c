/*
 * Provides the singleton factory for price categories. Outside loading, it caps a job at
 * MaxNumberOfPriceCategories, and UpdateDisplayOrders keeps DisplayOrder consecutive.
 * Drag-and-drop is handled only as reordering within one job. Assignment changes arrive as a map
 * from category UIDs to cost categories; SetAssignments flattens the map into parallel arrays, and
 * SetAssignmentsWork applies them later through BusinessObjectRequestManager.
 * SyncPriceCategoriesWork makes one job's categories match another's, and UpgradeData seeds one
 * category per top-level cost category in data from older versions.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Data;
using System.Linq;
using TalvoNix.JobServices;
using TalvoNix.JobServices.GUI;
using TalvoNix.UserInterface;
using TalvoNix.UtilityServices.Configuration;
using TalvoNix.DataFoundationServices.GUI;

namespace TalvoNix.DataFoundationServices
{
  public class PriceCategoryFactory : BusinessObjectFactory
  {
    /// <summary>
    /// Upper bound used by CanAddPriceCategory; once a job holds 10 categories, no more are
    /// created.
    /// </summary>
    public const int MaxNumberOfPriceCategories = 10;

    static readonly PriceCategoryFactory mInstance = new PriceCategoryFactory();

    #region construction/initialization/shutdown

    public static void Initialize()
    {
      mInstance.Init(new PriceCategory(), "PriceCategories");
    }

    #endregion

    #region singleton override

    private PriceCategoryFactory() { }

    public static PriceCategoryFactory GetFactory()
    {
      return mInstance;
    }

    #endregion

    protected override BusinessObject CreateDefaultBusinessObject(Job job)
    {
      // At the limit, no default object is made and null is returned; otherwise a category with an
      // empty description is created in job.CurrencyJob, not in job itself.
      if (!CanAddPriceCategory(job))
      {
        return null;
      }
      return CreatePriceCategory(job.CurrencyJob, string.Empty);
    }

    protected override BusinessObjectFactoryActionConsumer CreateActionConsumer()
    {
      return new PriceCategoryFactoryActionConsumer(this);
    }

    #region newing, getting and setting

    public PriceCategory CreatePriceCategory(Job job, string description)
    {
      return (PriceCategory)CreateBusinessObject(job, new CreateCommand(job, description), new GetCommand(description));
    }

    public PriceCategory GetPriceCategory(Job job, string description)
    {
      return (PriceCategory)GetBusinessObject(job, "Description", description);
    }

    public PriceCategory GetPriceCategory(Job job, Guid uid)
    {
      return (PriceCategory)GetBusinessObject(job, uid);
    }

    public PriceCategory[] GetPriceCategories(Job job)
    {
      // Sorted by DisplayOrder; UpdateDisplayOrders(job) and SyncPriceCategoriesWork both depend
      // on this order.
      return GetBusinessObjects(job)
        .Cast<PriceCategory>()
        .OrderBy(p => p.DisplayOrder)
        .ToArray();
    }

    protected class GetCommand : GetBusinessObjectCommand
    {
      public GetCommand(string description)
      {
        mColumnValues["Description"] = description;
      }
    }

    protected class CreateCommand : CreateBusinessObjectCommand
    {
      private Job mJob;
      private string mDescription;

      public CreateCommand(Job job, string description)
      {
        mJob = job;
        mDescription = description;
      }

      protected Job GetJob()
      {
        return mJob;
      }

      protected string GetDescription()
      {
        return mDescription;
      }

      public override BusinessObject NewBusinessObject(BusinessObjectFactory factory)
      {
        return new PriceCategory(mJob, mDescription, (PriceCategoryFactory)factory);
      }
    }

    protected override BusinessObject CreateExistingBusinessObject(Job job, object[] columnValues)
    {
      // Rows read while the factory is loading always pass; outside loading, a row beyond the
      // limit yields null.
      if (!CanAddPriceCategory(job))
      {
        return null;
      }
      return new PriceCategory(job, columnValues, this);
    }

    private bool CanAddPriceCategory(Job job)
    {
      // True while loading, or while the job holds fewer than 10 categories: with 9 one more is
      // allowed, with 10 none is.
      return IsLoadingBusinessObjects || GetBusinessObjectsCount(job) < MaxNumberOfPriceCategories;
    }

    #endregion

    public override void PostJobLoaded(Job job)
    {
      base.PostJobLoaded(job);
    }

    public override bool IsDataCopiedToNewJobs
    {
      get { return true; }
    }

    public override bool HasSecurityFields { get { return true; } }

    #region Pre-Create logic

    protected override List<BusinessObject> PreCreateBusinessObjects(Job job, ArrayList defaultParents,
      string columnName, ref object proposedValue, out bool aborted)
    {
      return base.PreCreateBusinessObjects(job, defaultParents, columnName, ref proposedValue, out aborted);
    }

    #endregion

    #region Async update

    public void SetAssignments(Job job, Dictionary<Guid, List<CostCategory>> result)
    {
      // Flattens the map into two parallel arrays with one entry per (category UID, cost category
      // index) pair. For example, {A: [index 1, index 3], B: [index 2]} gives [A, A, B] and [1, 3,
      // 2]. The work is then queued through BusinessObjectRequestManager, which is given
      // SetAssignmentsWork by name along with the job and both arrays.
      List<Guid> guidUids = new List<Guid>();
      List<int> guidIndices = new List<int>();
      foreach (var kvp in result)
      {
        foreach (CostCategory c in kvp.Value)
        {
          guidUids.Add(kvp.Key);
          guidIndices.Add(c.Index);
        }
      }
      BusinessObjectRequestManager.RequestWork(new[] {job}, GetFactory(), nameof(SetAssignmentsWork), null,
        new object[] {job, guidUids.ToArray(), guidIndices.ToArray()});
    }

    public void SetAssignmentsWork(Job job, Guid[] uids, int[] values)
    {
      // Makes the job's assignments equal the given pairs. Every existing assignment in the job
      // starts as a deletion candidate. Each pair whose category exists either keeps its existing
      // link, which takes that link off the list, or gets a new one. Whatever remains is deleted
      // at the end, including links of categories absent from the arrays. Pairs whose UID matches
      // no category are skipped. All of it runs in one batch over both factories.
      using (new BatchHelper(job, this, PriceCategoryAssignmentFactory.GetFactory()))
      {
        List<PriceCategoryAssignment> delete =
          PriceCategoryAssignmentFactory.GetFactory().GetBusinessObjects(job).Cast<PriceCategoryAssignment>()
            .ToList();
        for (int i = 0; i < uids.Length; i++)
        {
          PriceCategory t = GetPriceCategory(job, uids[i]);
          if (t != null)
          {
            PriceCategoryAssignment m = PriceCategoryAssignmentFactory.GetFactory().GetPriceCategoryAssignment(job, uids[i], values[i]);
            if (m != null)
            {
              delete.Remove(m);
            }
            else
            {
              m = PriceCategoryAssignmentFactory.GetFactory().CreatePriceCategoryAssignment(job, uids[i], values[i]);
            }
          }
        }
        // delete 
        delete.ForEach(a => a.Delete(this, true));
      }
    }

    #endregion

    #region Drag & Drop

    public override InsertActionFlags GetAllowedInsertAction(Job job, object source, object dest)
    {
      // Only reordering is offered, and only for a PriceCategory already attached to the target
      // job; anything else gets no allowed action.
      InsertActionFlags allowed = 0;
      if (source is PriceCategory sourcePc && sourcePc.JobAttachedTo == job)
      {
        allowed = InsertActionFlags.Order;
      }
      return allowed;
    }

    protected override bool PreInsertBusinessObjects(Job job, ArrayList parentObjects, ArrayList objects,
      BusinessObjectFactory.InsertActionFlags action, Hashtable userResponses)
    {
      // Only the first PriceCategory among the objects decides: linking is refused, and ordering
      // passes only if it belongs to this job. Other actions and other kinds of objects go to the
      // base.
      var first = objects.OfType<PriceCategory>().FirstOrDefault();
      if (first != null)
      {
        // can't be linked
        if (DragDropHelper.IsActionActive(InsertActionFlags.Link, action))
        {
          return false;
        }
        if (DragDropHelper.IsActionActive(InsertActionFlags.Order, action))
        {
          return first.JobAttachedTo == job;
        }
      }
      return base.PreInsertBusinessObjects(job, parentObjects, objects, action, userResponses);
    }

    protected override ArrayList InsertBusinessObjects(Job job, ArrayList parentObjects, ArrayList objects,
      BusinessObjectFactory.InsertActionFlags action, Hashtable userResponses)
    {
      ArrayList result = new ArrayList();
      if (objects != null)
      {
        bool order = DragDropHelper.IsActionActive(InsertActionFlags.Order, action);
        // The drop target's DisplayOrder is where the first dragged category goes; with no target,
        // int.MaxValue sends each one to the end.
        int targetOrder = parentObjects?.Cast<PriceCategory>().FirstOrDefault()?.DisplayOrder ?? int.MaxValue; 
        using (new BatchHelper(job, this))
        foreach (var priceCategory in objects.OfType<PriceCategory>().OrderBy(p => p.DisplayOrder))
        {
          if (order)
          {
            if (priceCategory.JobAttachedTo == job)
            {
              priceCategory.DisplayOrder = targetOrder;
              // int.MaxValue is left unchanged, so each later category is also clamped to the end,
              // after the ones moved before it.
              if (targetOrder != int.MaxValue) targetOrder++;
            }
          }
        }
      }
      // No objects are ever added, so the returned list is always empty.
      return result;
    }
    #endregion

    #region SyncJobs
    public void SyncPriceCategoriesWork(Job sourceJob, Job destJob)
    {
      // First deletes each destination category that has no source counterpart with the same
      // Description. Then it clones every source category into the destination in source display
      // order; PriceCategory.CloneTo also recreates the category's cost category assignments on
      // the clone.
      using (new BatchHelper(destJob, this, PriceCategoryAssignmentFactory.GetFactory()))
      {
        List<PriceCategory> delete = GetPriceCategories(destJob).ToList();
        foreach (PriceCategory sourcePc in GetPriceCategories(sourceJob))
        {
          PriceCategory destPc = sourcePc.GetLikeInstance(destJob, null) as PriceCategory;
          if (destPc != null)
          {
            delete.Remove(destPc);
          }
        }
        // delete 
        foreach (PriceCategory pc in delete)
        {
          pc.Delete(this, true);
        }
        foreach (PriceCategory pc in GetPriceCategories(sourceJob))
        {
          pc.CloneTo(destJob, false);
        }
      }
    }
    #endregion

    internal void UpdateDisplayOrders(Job job)
    {
      UpdateDisplayOrders(GetPriceCategories(job));
    }
    
    internal void UpdateDisplayOrders(IEnumerable<PriceCategory> orderedList)
    {
      // An empty sequence changes nothing; otherwise the batch uses the job of the first category.
      if (!orderedList.Any()) return;
      int order = 0;
      using (new BatchHelper(orderedList.First().JobAttachedTo, this))
      {
        foreach (var priceCategory in orderedList)
        {
          // Numbers follow the sequence order, starting at 1, whatever the earlier values were.
          priceCategory.SetColumnValueDirect("DisplayOrder", ++order);
        }
      }
    }

    #region upgrade 
    protected override void UpgradeData(Job job, string originalVersionNumber, bool isInternalRelease, DataTable table)
    {
      // Runs only for data saved by a version older than the one given.
      if (BidBuildVersion.IsVersionOlder(originalVersionNumber, "21.5.0.3"))
      {
        DataTable assignmentTable = table.DataSet.Tables["PriceCategoryAssignments"];
        foreach (CostCategory cc in CostCategoryManager.TopLevelCategoryIndices.Select(i => CostCategoryManager.GetCostCategory(i)))
        {
          // Single quotes in the name are doubled for the DataTable filter syntax, so a'b is
          // matched as 'a''b'. A category is added only when no row has that Description yet.
          if (table.Select($"Description='{cc.Name?.Replace("'", "''")}'").Length == 0)
          {
            DataRow nPriceCategory = table.NewRow();
            nPriceCategory["UID"] = Guid.NewGuid();
            // Places the new category after the rows already in the table.
            nPriceCategory["DisplayOrder"] = table.Rows.Count + 1;
            nPriceCategory["Description"] = cc.Name;
            table.Rows.Add(nPriceCategory);

            // Each seeded category gets one assignment row linking it to the cost category whose
            // name it took.
            DataRow nPriceCategoryAssignment = assignmentTable.NewRow();
            nPriceCategoryAssignment["UID"] = Guid.NewGuid();
            nPriceCategoryAssignment["PriceCategoryUID"] = nPriceCategory["UID"];
            nPriceCategoryAssignment["CostCategoryIndex"] = cc.Index;
            assignmentTable.Rows.Add(nPriceCategoryAssignment);
          }
        }
      }
    }
    #endregion
  }
}
