using System;
using System.Data;

namespace TalvoNix.JobServices
{
	/// <summary>
	/// Where a cost comes from: entered in detail, a plug figure, or an awarded quote.
	/// </summary>
	[Serializable]
	public class CostSource : BareDescription
	{
		public enum SourceTypes
		{
			Detail = 0,
			Plug = 1,
			Quote = 2,
		}

		protected internal CostSource()
		{
		}

		protected internal CostSource(Job job, string description, SourceTypes sourceType, CostSourceFactory factory)
			: base(job, description, factory)
		{
			SetColumnValueDirect("SourceType", (int)sourceType);
		}

		protected internal CostSource(Job job, object[] columnValues, CostSourceFactory factory)
			: base(job, columnValues, factory)
		{
		}

		[DatabaseColumn("SourceType", SqlDbType.Int, 4, IsReadOnly = true)]
		public SourceTypes SourceType
		{
			get { return (SourceTypes)GetColumnInt("SourceType"); }
		}

		public bool IsDetail
		{
			get { return SourceType == SourceTypes.Detail; }
		}

		public bool IsPlug
		{
			get { return SourceType == SourceTypes.Plug; }
		}

		public bool IsQuote
		{
			get { return SourceType == SourceTypes.Quote; }
		}
	}

	public partial class CostSourceFactory : BareDescriptionFactory
	{
		private const string kPlugDescription = "Plug";

		private static readonly CostSourceFactory mInstance = new CostSourceFactory();

		private CostSourceFactory()
		{
		}

		public static CostSourceFactory GetFactory()
		{
			return mInstance;
		}

		public static void Initialize()
		{
			mInstance.Init(new CostSource(), "CostSources");
		}

		protected override BusinessObject CreateExistingBusinessObject(Job job, object[] columnValues)
		{
			return new CostSource(job, columnValues, this);
		}

		private class CreateCostSourceCommand : CreateCommand
		{
			private readonly CostSource.SourceTypes mSourceType;

			public CreateCostSourceCommand(Job job, string description, CostSource.SourceTypes sourceType)
				: base(job, description)
			{
				mSourceType = sourceType;
			}

			public override BusinessObject NewBusinessObject(BusinessObjectFactory factory)
			{
				return new CostSource(GetJob(), GetDescription(), mSourceType, (CostSourceFactory)factory);
			}

			public override string AlreadyExistsExceptionMessage(BusinessObject businessObject)
			{
				return null;
			}
		}

		public CostSource GetCostSource(Job job, Guid uid)
		{
			return (CostSource)GetBusinessObject(job, uid);
		}

		/// <summary>The job's plug cost source, made when the job has none.</summary>
		public CostSource GetPlugCostSource(Job job)
		{
			foreach (CostSource costSource in GetBusinessObjects(job))
			{
				if (costSource.IsPlug)
				{
					return costSource;
				}
			}
			return (CostSource)CreateBusinessObject(job, new CreateCostSourceCommand(job, kPlugDescription, CostSource.SourceTypes.Plug), new GetCommand(kPlugDescription));
		}
	}
}
