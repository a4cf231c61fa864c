using System;
using System.Data;
using TalvoNix.JobServices;
using TalvoNix.UserInterface;

namespace TalvoNix.ResourceServices
{
	/// <summary>
	/// An override carries one rate per geographic area of its job. Rates are not stored on this
	/// row but in WorkersCompValue rows keyed by area UID and override UID.
	/// </summary>
	[Serializable]
	public class WorkersCompOverride : BusinessObject
	{
		/// <summary>
        /// MaxNumberOfGeographicAreas
        /// </summary>
        public const int MaxNumberOfGeographicAreas = 1000;

		protected internal WorkersCompOverride() : base()
		{
		}

		protected internal WorkersCompOverride(Job job, string description, WorkersCompOverrideFactory factory) : base(job, factory)
		{
			SetColumnValueDirect("Description", description);
		}

		protected internal WorkersCompOverride(Job job, object[] columnValues, WorkersCompOverrideFactory factory) : base(job, columnValues, factory)
		{
		}

		public override Type GetRecordDialogType()
		{
			return null;
		}

		public override BusinessObject GetLikeInstance(Job job, BusinessObject parent)
		{
			return ((WorkersCompOverrideFactory)mFactory).GetWorkersCompOverride(job, Description);
		}

		/// <summary>
		/// Adds a value row for every area that has none yet, so each area has a rate for this
		/// override. The batch wraps all the creations into one operation.
		/// </summary>
		protected override void CreateChildren()
		{
			base.CreateChildren();

			WorkersCompValueFactory.GetFactory().BeginBatchOperation(mJob);
			foreach (GeographicArea a in GeographicAreaFactory.GetFactory().GetBusinessObjects(mJob))
			{
				if (WorkersCompValueFactory.GetFactory().GetWorkersCompValue(mJob, a.UID, UID) == null)
				{
					WorkersCompValueFactory.GetFactory().CreateWorkersCompValue(mJob, a.UID, UID);
				}
			}
			WorkersCompValueFactory.GetFactory().EndBatchOperation(mJob);
		}

		/// <summary>
		/// This override creates a clone or Move to the new job specified
		/// </summary>
		/// <param name="job">The job we are cloning to</param>
		/// <param name="isMove">Whether or not this is a move. If true, we delete the object once it is successfully cloned</param>
		/// <returns></returns>
		public override BusinessObject CloneTo(Job job, bool isMove)
		{
			//Go through our Worker Comp Overrides to see 
			//if they match Worker Comp Overrides on the other job
			
			bool wasCreated;
			// When source and target jobs differ, indexes are matched through the area at that
			// index in the source job; areas missing from the target are cloned there first.
			WorkersCompOverride wc = (WorkersCompOverride)base.CloneTo(job, isMove, out wasCreated);
			if (job != mJob)
			{
				//Make Geographic Areas that do not exist.
				bool geographicBatchStarted = false;
				// Walks every possible index; indexes past the job's area count give an empty UID,
				// so no source area is found and no rate is set.
				for (int i = 0; i < WorkersCompOverride.MaxNumberOfGeographicAreas; i++)
				{
					GeographicArea ga = null;
					GeographicArea source = GeographicAreaFactory.GetFactory().GetGeographicArea(mJob, this.GetGeographicAreaUID(i));
					if (source != null)
					{
						ga = (GeographicArea)source.GetLikeInstance(job, null);

						if (ga == null)
						{
							if (!geographicBatchStarted)
							{
								GeographicAreaFactory.GetFactory().BeginBatchOperation(job);
							}

							//null means there IS NO matching geographic area in the new job.
							ga = (GeographicArea)source.CloneTo(job, false);
							// The flag is set only after the first clone, and it makes sure
							// BeginBatchOperation and EndBatchOperation run once each.
							geographicBatchStarted = true;
						}
					}

					if (ga != null)
					{
						// The rate is stored against the matching area of the target job, found
						// by likeness rather than by position.
						WorkersCompValue wcv = WorkersCompValueFactory.GetFactory().GetWorkersCompValue(job, ga.UID, wc.UID);
						if (wcv == null)
						{
							wcv = WorkersCompValueFactory.GetFactory().CreateWorkersCompValue(job, ga.UID, wc.UID);
						}
						if (wcv != null)
						{
							wcv.Rate = GetRate(i);
						}
					}
				}
				if (geographicBatchStarted)
				{
					GeographicAreaFactory.GetFactory().EndBatchOperation(job);
				}
			}
			else
			{	//you are moving these inside the same Job
				for (int i = 0; i < WorkersCompOverride.MaxNumberOfGeographicAreas; i++)
				{
					wc.SetRate(i, GetRate(i));
				}
			}	//end of checking non-matching geographic areas

			// The copy is already made before the delete, so a failed delete leaves both the copy
			// and the original.
			if (isMove)
			{
				try
				{
					this.Delete();
				}
				catch (BusinessObjectDeleteException)
				{ }// Just swallow the exception. We've already reported dependencies at this point.
			}

			return wc;
		}

		[DatabaseColumn("Description", SqlDbType.NVarChar, 50, HumanReadableIndex=0, IsDisplayField=true, IsUnique=true, IsUniqueDescriptor=true)]		
		public string Description
		{
			get { return GetColumnString("Description"); }
			set { SetColumnValueDirect("Description", value); }
		}
	
		/// <summary>
		/// Get the guid of the geographic area at the index, if there is one
		/// </summary>
		/// <param name="index">Which one of the 1000</param>
		/// <returns></returns>
		[DatabaseColumn("_GeographicAreaUID@", SqlDbType.UniqueIdentifier, 16, 
			 IsDatabaseColumn=false, NumberOfIndices=MaxNumberOfGeographicAreas, 
			FactoryName="TalvoNix.ResourceServices.GeographicAreaFactory")]	
		public Guid GetGeographicAreaUID(int index)
		{
			return WorkersCompOverrideFactory.GetFactory().GetGeographicAreaUID(mJob, index);
		}

		//This is only used for deserialization/move/copy
		public void SetGeographicAreaUID(int index, Guid value)
		{}

		/// <summary>
		/// return the Rate for a given geographic area index
		/// </summary>
		/// <param name="index"></param>
		/// <returns></returns>
		[DatabaseColumn("_Rate@", SqlDbType.Float, 8, 
			 IsDatabaseColumn=false, NumberOfIndices=MaxNumberOfGeographicAreas, HumanReadableIndex=1, IsDisplayedInLookUpEdit = false)]
		public double GetRate(int index)
		{
			// Returns 0 for an index with no area and NaN for an area that has no value row.
			return  GetRate(GetGeographicAreaUID(index));
		}

		public void SetRate(int index, double value)
		{
			Guid geographicAreaUid = GetGeographicAreaUID(index);
			WorkersCompValue wcv = WorkersCompValueFactory.GetFactory().GetWorkersCompValue(mJob, geographicAreaUid, this.UID);
			// When a new value row is created, the old value reported in the update equals the new
			// one.
			double oldValue = value;
			
			if (wcv == null)
			{
				wcv = WorkersCompValueFactory.GetFactory().CreateWorkersCompValue(mJob, geographicAreaUid, this.UID);
			}
			else
			{
				oldValue = wcv.Rate;
			}

			if (wcv != null)
			{
				wcv.Rate = value;
			}

			string usageName = "_Rate@" + index.ToString();
			// The change is reported under the indexed column name, e.g. "_Rate@2", so listeners
			// see a grid column name.
			this.OnBusinessObjectUpdated(usageName, oldValue, value);
		}

		public double GetRate(Guid geographicAreaUid)
		{
			double rate = 0;

			if (geographicAreaUid != Guid.Empty)
			{
				WorkersCompValue wcv = WorkersCompValueFactory.GetFactory()
					.GetWorkersCompValue(mJob, geographicAreaUid, this.UID);

				rate = (wcv == null) ? double.NaN : wcv.Rate;
			}

			return rate;
		}

		#region error checking
		public override bool PreProcessDataColumnEvent(string columnName, InputSource inputSource, ref object proposedValue, ref ValidationResult validationResult)
		{
			if (columnName.StartsWith("_Rate@"))
			{
				// Only negative rates are refused here; zero and NaN pass on to the base check.
				if ((double)proposedValue < 0)
				{
					validationResult.AddError(columnName, this.ToString(), string.Empty, UIContent.ValidateNumericNegative);
					return false;
				}
			}
			return base.PreProcessDataColumnEvent (columnName, inputSource, ref proposedValue, ref validationResult);
		}
		#endregion
	}
}
