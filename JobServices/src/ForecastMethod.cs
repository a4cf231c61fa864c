using System;
using System.Data;

namespace TalvoNix.JobServices
{
	/// <summary>
	/// How job progress forecasts the rest of an item: from the plan, the average or most recent
	/// production, the current budget, a detailed forecast item, a plugged value or the item's
	/// subordinates. Each job holds one record per method, told apart by its predefined id.
	/// </summary>
	public class ForecastMethod : BusinessObject
	{
		public enum PredefinedIds
		{
			None = 0,
			Planned = 1,
			Average = 2,
			MostRecent = 3,
			CurrentBudget = 4,
			Detailed = 5,
			Plug = 6,
			Subordinates = 7,
		}

		public ForecastMethod()
		{
		}

		internal ForecastMethod(Job job, PredefinedIds id, ForecastMethodFactory factory)
			: base(job, factory)
		{
			SetColumnValueDirect("PredefinedID", (int)id);
			SetColumnValueDirect(kDescription, id.ToString());
			SetColumnValueDirect("IsMethodAllowed", true);
		}

		internal ForecastMethod(Job job, object[] columnValues, ForecastMethodFactory factory)
			: base(job, columnValues, factory)
		{
		}

		[DatabaseColumn("PredefinedID", SqlDbType.Int, 4, IsReadOnly = true, IsUnique = true)]
		public int PredefinedID
		{
			get { return GetColumnInt("PredefinedID"); }
		}

		[DatabaseColumn(kDescription, SqlDbType.NVarChar, 255, HumanReadableIndex = 0, IsDisplayField = true)]
		public string Description
		{
			get { return GetColumnString(kDescription); }
			set { SetColumnValueDirect(kDescription, value); }
		}

		/// <summary>Whether the job's items may be given this method (the forecast method choices offer only these).</summary>
		[DatabaseColumn("IsMethodAllowed", SqlDbType.Bit, 1)]
		public bool IsMethodAllowed
		{
			get { return GetColumnBool("IsMethodAllowed"); }
			set { SetColumnValueDirect("IsMethodAllowed", value); }
		}

		public bool IsNone { get { return PredefinedID == (int)PredefinedIds.None; } }
		public bool IsPlanned { get { return PredefinedID == (int)PredefinedIds.Planned; } }
		public bool IsAverage { get { return PredefinedID == (int)PredefinedIds.Average; } }
		public bool IsMostRecent { get { return PredefinedID == (int)PredefinedIds.MostRecent; } }
		public bool IsCurrentBudget { get { return PredefinedID == (int)PredefinedIds.CurrentBudget; } }
		public bool IsDetailed { get { return PredefinedID == (int)PredefinedIds.Detailed; } }
		public bool IsPlug { get { return PredefinedID == (int)PredefinedIds.Plug; } }
		public bool IsSubordinates { get { return PredefinedID == (int)PredefinedIds.Subordinates; } }

		/// <summary>
		/// Whether an item may use this method, given whether its children record progress and
		/// costs: forecasting from the subordinates needs children that record something.
		/// </summary>
		public bool GetIsMethodAllowed(bool childrenRecordProgress, bool childrenRecordCosts)
		{
			return !IsSubordinates || childrenRecordProgress || childrenRecordCosts;
		}

		public override string ToString()
		{
			return Description;
		}
	}

	/// <summary>
	/// Holds each job's forecast methods (table ForecastMethods): one of each kind once the job is
	/// ready, or made the first time it is asked for.
	/// </summary>
	public class ForecastMethodFactory : BusinessObjectFactory
	{
		private static readonly ForecastMethodFactory mInstance = new ForecastMethodFactory();

		private class GetCommand : GetBusinessObjectCommand
		{
			public GetCommand(ForecastMethod.PredefinedIds id)
			{
				mColumnValues["PredefinedID"] = (int)id;
			}
		}

		private class CreateCommand : CreateBusinessObjectCommand
		{
			private readonly Job mJob;
			private readonly ForecastMethod.PredefinedIds mId;

			public CreateCommand(Job job, ForecastMethod.PredefinedIds id)
			{
				mJob = job;
				mId = id;
			}

			public override BusinessObject NewBusinessObject(BusinessObjectFactory factory)
			{
				return new ForecastMethod(mJob, mId, (ForecastMethodFactory)factory);
			}
		}

		private ForecastMethodFactory()
		{
		}

		public static ForecastMethodFactory GetFactory()
		{
			return mInstance;
		}

		public static void Initialize()
		{
			mInstance.Init(new ForecastMethod(), "ForecastMethods");
		}

		protected override BusinessObject CreateExistingBusinessObject(Job job, object[] columnValues)
		{
			return new ForecastMethod(job, columnValues, this);
		}

		public ForecastMethod GetForecastMethod(Job job, Guid uid)
		{
			return (ForecastMethod)GetBusinessObject(job, uid);
		}

		private ForecastMethod GetForecastMethod(Job job, ForecastMethod.PredefinedIds id)
		{
			GetCommand getCommand = new GetCommand(id);
			return (ForecastMethod)(GetBusinessObject(job, getCommand) ?? CreateBusinessObject(job, new CreateCommand(job, id), getCommand));
		}

		/// <summary>
		/// The job gets the methods it lacks, so each can be chosen; a method of a job saved before the
		/// choice was kept is allowed.
		/// </summary>
		public override void HandleJobReady(Job job)
		{
			base.HandleJobReady(job);
			foreach (ForecastMethod.PredefinedIds id in Enum.GetValues(typeof(ForecastMethod.PredefinedIds)))
			{
				ForecastMethod method = GetForecastMethod(job, id);
				if (method.GetColumnValue("IsMethodAllowed") == null)
				{
					method.IsMethodAllowed = true;
				}
			}
		}

		public ForecastMethod GetNoneForecastMethod(Job job) { return GetForecastMethod(job, ForecastMethod.PredefinedIds.None); }
		public ForecastMethod GetPlannedForecastMethod(Job job) { return GetForecastMethod(job, ForecastMethod.PredefinedIds.Planned); }
		public ForecastMethod GetAverageForecastMethod(Job job) { return GetForecastMethod(job, ForecastMethod.PredefinedIds.Average); }
		public ForecastMethod GetCurrentBudgetForecastMethod(Job job) { return GetForecastMethod(job, ForecastMethod.PredefinedIds.CurrentBudget); }
		public ForecastMethod GetDetailedForecastMethod(Job job) { return GetForecastMethod(job, ForecastMethod.PredefinedIds.Detailed); }
		public ForecastMethod GetPlugForecastMethod(Job job) { return GetForecastMethod(job, ForecastMethod.PredefinedIds.Plug); }
		public ForecastMethod GetSubordinatesForecastMethod(Job job) { return GetForecastMethod(job, ForecastMethod.PredefinedIds.Subordinates); }
	}
}
