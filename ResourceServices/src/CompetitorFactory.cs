/*
 * A singleton factory that creates, loads, orders, drag-inserts, deletes and restores Competitor
 * rows for a job, stored in the "Competitors" table. It keeps two per-job price caches keyed by
 * job UID. HandlePriceUpdated and SetTargetPriceDirect push a price into every competitor's
 * CurrentJobPrice, and a nonzero current price takes precedence over the target price.
 * GetCompetitors supplies a fresh Number-sorted list, and UpdateRowNumbers rewrites Numbers as
 * 1..n after moves, inserts and deletes. UpgradeData repairs null or non-positive Numbers when
 * loading older data.
 */
using System;
using System.Collections;
using System.Data;

using TalvoNix.DataAccess;
using TalvoNix.JobServices;
using TalvoNix.UtilityServices.Configuration;

namespace TalvoNix.ResourceServices
{
	public class CompetitorFactory : BusinessObjectFactory
	{
        /// <summary>
        /// This is the only instance; the constructor is private, and callers reach it through
        /// GetFactory.
        /// </summary>
        private static readonly CompetitorFactory mInstance = new CompetitorFactory();

        /// <summary>
        /// Both tables map a job UID to a double price and are read by GetStoredCurrentPrice.
        /// </summary>
        private Hashtable mStoredCurrentPrices = new Hashtable();
        private Hashtable mStoredTargetPrices = new Hashtable();

        /// <summary>
        /// Orders competitors by their Number column; GetCompetitors sorts with it.
        /// </summary>
        private static BusinessObjectFieldComparer mNumberComparer =
			new BusinessObjectFieldComparer(new string[] {"Number"});

		#region protected classes

		protected class GetCommand : GetBusinessObjectCommand
		{
			public GetCommand()
			{
			}
		}

		protected class CreateCommand : CreateBusinessObjectCommand
		{
			Job mJob;

			/// <summary>
			/// Captures the job so that NewBusinessObject builds the competitor in it.
			/// </summary>
			public CreateCommand(Job job)
			{
				mJob = job;
			}
			public override BusinessObject NewBusinessObject(BusinessObjectFactory factory)
			{
				return new Competitor(mJob, (CompetitorFactory) factory);
			}
		}

		#endregion

		public static void Initialize()
		{
			mInstance.Init(new Competitor(), "Competitors");
		}

		private CompetitorFactory()
		{
		}

		public static CompetitorFactory GetFactory()
		{
			return mInstance;
		}

        #region Overridden Methods

        public override Type GetRegisterDialogType()
        {
            // The dialog type is resolved by its assembly-qualified name; Type.GetType returns
            // null if that type cannot be loaded.
            return Type.GetType("TalvoNix.PayItemServices.GUI.CompetitorRegisterDialog" + "," + "PayItemServices");
        }

		public override bool IsDataCopiedToNewJobs
		{
			get { return true; }
		}

		protected override BusinessObject CreateDefaultBusinessObject(Job job)
		{
			return CreateBusinessObject(job, new CreateCommand(job), new GetCommand());
		}

		public Competitor GetCompetitor(Job job, Guid UID)
		{
			return (Competitor) GetBusinessObject(job, UID);
		}
		
		public ArrayList GetCompetitors(Job job)
		{
			// Copies the objects into a new list so that callers such as SetRowNumber can reorder
			// it before renumbering.
			ArrayList list = new ArrayList(GetBusinessObjects(job));
			list.Sort(mNumberComparer);
			return list;
		}

		protected override BusinessObject CreateExistingBusinessObject(Job job, object[] columnValues)
		{
			return new Competitor(job, columnValues, this);
		}

		#endregion

		#region Drag-drop

		public override BusinessObjectFactory.InsertActionFlags GetAllowedInsertAction(Job job, object source, object dest)
		{
			InsertActionFlags actionFlags = InsertActionFlags.None;

			if (source is Competitor)
			{
				// A competitor dropped onto another competitor, or coming from a different job, is
				// moved. Dropped elsewhere within the same job, it is cloned. A dropped contact
				// creates a new competitor, and any other source is refused.
				if (dest is Competitor || ((Competitor) source).JobAttachedTo != job)
				{
					actionFlags = InsertActionFlags.Move;
				}
				else
				{
					actionFlags = InsertActionFlags.Clone;
				}
			}
			else if (source is Contact)
			{
				actionFlags = InsertActionFlags.Insert;
			}

			return actionFlags;
		}

		protected override ArrayList InsertBusinessObjects(Job job, ArrayList parentObjects, ArrayList objects, BusinessObjectFactory.InsertActionFlags action, Hashtable userResponses)
		{
			Competitor newObject = null;
			ArrayList result = new ArrayList();
			// A value of -1 means no target position, so inserted rows keep their default
			// numbering.
			int startRowNumber = -1;

			BeginBatchOperation(job);

			// The batch is still ended before returning an empty result.
			if (objects.Count == 0)
			{
				EndBatchOperation(job);
				return result;
			}

			Competitor newParent = (parentObjects != null) && (parentObjects.Count > 0) ? parentObjects[0] as Competitor : null;

			//a new parent was specified (must've been a move), 
			//so insert those being moved there at start row
			if (newParent != null && startRowNumber == -1)
			{
				// The items take the parent's number and the numbers after it. For example, with a
				// parent at 3, two items receive 3 and 4. Each assignment shifts the existing rows
				// down through SetRowNumber.
				startRowNumber = newParent.Number; //put objects in order above parent
			}              
      
			//insert objects in order
			foreach (object obj in objects)
			{
				Competitor comp = obj as Competitor;

				if (comp != null)
				{
					Job objectJob = comp.GetJob();

					// A move within the same job only renumbers the existing row. With no parent,
					// the first item is assigned -1, which SetRowNumber clamps to 1, and the next
					// is assigned 0, which is also clamped to 1.
					if (DragDropHelper.IsActionActive(InsertActionFlags.Move, action) && objectJob == job) //move resource
					{
						comp.Number = startRowNumber++; //put objects in order above parent or in place
					}
					else //insert as new resource
					{
						// A cross-job or non-move drop clones the competitor, passing whether the
						// Move bit is set in action. Only clones that are actually made are
						// numbered and returned.
						newObject = ((Competitor) obj).CloneTo(job, (((((int) action) & ((int) InsertActionFlags.Move)) > 0))) as Competitor;

						if (newObject != null)
						{
							if (startRowNumber != -1)
							{
								newObject.Number = startRowNumber++;
							}
							result.Add(newObject);
						}

					}
				}
				else if (obj is Contact)
				{
					// Each dropped contact gets a new default competitor linked to it by UID.
					comp = (Competitor)CreateDefaultBusinessObject(job);
					comp.ContactUID = ((Contact)obj).UID;

					if (startRowNumber != -1)
					{
						comp.Number = startRowNumber++;
					}
                            
					result.Add(comp);
				}
			}

			EndBatchOperation(job);

			return result;
		}

		protected override bool PreInsertBusinessObjects(Job job, ArrayList parentObjects, ArrayList objects, BusinessObjectFactory.InsertActionFlags action, Hashtable userResponses)
		{
			// A single object that is neither a competitor nor a contact rejects the whole insert.
			foreach (object obj in objects)
			{
				if (!((obj is Competitor) || (obj is Contact)))
				{
					return false;
				}
			}

			return true;
		}

		#endregion

		#region Deleting code

		/// <summary>
		/// Renumber the remaining children
		/// </summary>
		protected override void PostDeleteBusinessObjects(Job job, object args)
		{
			// Closes the gaps left by deletion. For example, remaining rows 1,2,4 become 1,2,3.
			UpdateRowNumbers(job, GetCompetitors(job));
		}

		#endregion

		#region Undelete

		internal void UpdateRowNumbers(Job job, IList orderedChildren)
		{
			BeginBatchOperation(job, true);

			// Writes the column directly rather than through the Number setter, which would call
			// SetRowNumber and renumber again.
			for (int i = 0; i < orderedChildren.Count; i++)
			{
				((BusinessObject)orderedChildren[i]).SetColumnValueDirect("Number", i + 1);
			}

			EndBatchOperation(job);
		}

		protected override void RestoreDeletedObjects(ArrayList undeleteInfos)
		{
			Competitor newBO;
			// The job is taken from the first entry, and every entry is restored into that job.
			Job job = ((UndeleteInfo) undeleteInfos[0]).Job;

			try
			{
				// The try/finally ends the batch even if a restore throws.
				BeginBatchOperation(job);

				foreach (UndeleteInfo info in undeleteInfos)
				{
					newBO = (Competitor) CreateDefaultBusinessObject(job);

					RestoreDeletedObjectCore(newBO, info, false);
				}
			}
			finally
			{
				EndBatchOperation(job);
			}
		}

		#endregion

		#region Target Price methods

		internal double GetStoredCurrentPrice(Job job)
		{
			double currentPrice = 0;

			try
			{
				if (job != null)
				{
					// Precedence: a nonzero current price wins; otherwise the target price is
					// used. For example, current 0 and target 500 gives 500, and neither stored
					// gives 0.
					if(mStoredCurrentPrices.ContainsKey(job.UID))
					{
						double price = (double) mStoredCurrentPrices[job.UID];
						if (price != 0)
						{
							currentPrice = price;
						}
					}
					if (currentPrice == 0 && mStoredTargetPrices.ContainsKey(job.UID))
					{
						currentPrice = (double) mStoredTargetPrices[job.UID];
					}
				}
			}
			catch (Exception e)
			{
				// Errors are logged, and the value found so far is returned.
				LogManager.Log(e);
			}

			return currentPrice;
		}

		public void HandleTargetPriceUpdated(BusinessObjectUpdatedEventArgs e)
		{
			try 
			{
				// Only an update that includes the TotalCost column changes anything. Its new
				// value becomes the target price of the updated object's job.
				if (e.UpdatedObject != null && e.Contains("TotalCost"))
				{
					double totalCost = (double) e.GetColumn("TotalCost").NewValue;
					Job updatedJob = e.UpdatedObject.JobAttachedTo;
					SetTargetPriceDirect(updatedJob, totalCost);
				}
			}
			catch (Exception ex)
			{
				LogManager.Log(ex);
			}
		}

		public void SetTargetPriceDirect(Job updatedJob, double targetPrice) 
		{
			mStoredTargetPrices[updatedJob.UID] = targetPrice;

			// The target price is pushed to competitors only while the job has no nonzero current
			// price, so a stored current price keeps precedence.
			if (!mStoredCurrentPrices.ContainsKey(updatedJob.UID) || (double) mStoredCurrentPrices[updatedJob.UID] == 0)
			{
                foreach (Competitor competitor in GetBusinessObjects(updatedJob))
                {
                    competitor.CurrentJobPrice = targetPrice;
                }
			}
		}

		public void HandlePriceUpdated(Job job, double currentPrice) 
		{
			mStoredCurrentPrices[job.UID] = currentPrice;

			// The price is read back through GetStoredCurrentPrice, so a current price of 0 falls
			// back to the target. For example, HandlePriceUpdated(job, 0) with a target of 500
			// sets every competitor to 500.
			double valueToUse = GetStoredCurrentPrice(job);

			BeginBatchOperation(job);
			
			foreach (Competitor competitor in GetBusinessObjects(job))
			{
				competitor.CurrentJobPrice = valueToUse;
			}
			
			EndBatchOperation(job);
		}

		#endregion

		protected override void UpgradeData(Job job, string originalVersionNumber, bool isInternalRelease, DataTable table)
		{
			if (BidBuildVersion.IsVersionOlder(originalVersionNumber, "2005.2"))
			{
				//see if there are any null or 0-valued numbers
				bool numbersBroken = false;

				// The scan stops at the first live row whose Number is null or not positive.
				// Deleted and detached rows are ignored.
				for (int i = 0; !numbersBroken && i < table.Rows.Count; i++)
				{
					if (table.Rows[i].RowState != DataRowState.Deleted && table.Rows[i].RowState != DataRowState.Detached)
					{
						if (Convert.IsDBNull(table.Rows[i]["Number"]) || DataAccessManager.GetSafeDbInt(table.Rows[i]["Number"]) <= 0)
						{
							numbersBroken = true;
						}
					}
				}

				if (numbersBroken)
				{
					// If any row is broken, every live row is renumbered from 1 in table order.
					// For example, rows [live, deleted, live] get 1 and 2, and the deleted row is
					// skipped.
					int counter = 0;
					int currentNumber = 1;

					while (counter < table.Rows.Count)
					{
						if (table.Rows[counter].RowState != DataRowState.Deleted && table.Rows[counter].RowState != DataRowState.Detached)
						{
							table.Rows[counter]["Number"] = currentNumber++;
						}
						counter++;
					}
				}
			}
		}
	}
}
