using System;
using System.Data;

namespace TalvoNix.JobServices
{
	/// <summary>
	/// A job published to the timesheet warehouse, kept in the library job: its code, description
	/// and when it was last published.
	/// </summary>
	[Serializable]
	public partial class PublishedJob : BusinessObject
	{
		protected internal PublishedJob()
		{
		}

		protected internal PublishedJob(Job job, object[] columnValues, PublishedJobFactory factory)
			: base(job, columnValues, factory)
		{
		}

		[DatabaseColumn("Code", SqlDbType.NVarChar, 30, HumanReadableIndex = 0, IsDisplayField = true, IsUnique = true, IsReadOnly = true)]
		public string Code
		{
			get { return GetColumnString("Code"); }
			set { SetColumnValueDirect("Code", value); }
		}

		[DatabaseColumn(kDescription, SqlDbType.NVarChar, 255, HumanReadableIndex = 1, IsReadOnly = true)]
		public string Description
		{
			get { return GetColumnString(kDescription); }
			set { SetColumnValueDirect(kDescription, value); }
		}

		[DatabaseColumn("LastPublishedDate", SqlDbType.DateTime, 8, HumanReadableIndex = 2, IsReadOnly = true)]
		public DateTime LastPublishedDate
		{
			get { return GetColumnDateTime("LastPublishedDate"); }
			set { SetColumnValueDirect("LastPublishedDate", value); }
		}

		public override string ToString()
		{
			return Code;
		}
	}

	public partial class PublishedJobFactory : BusinessObjectFactory
	{
		private static readonly PublishedJobFactory mInstance = new PublishedJobFactory();

		private PublishedJobFactory()
		{
		}

		public static PublishedJobFactory GetFactory()
		{
			return mInstance;
		}

		public static void Initialize()
		{
			mInstance.Init(new PublishedJob(), "PublishedJobs");
		}

		protected override BusinessObject CreateExistingBusinessObject(Job job, object[] columnValues)
		{
			return new PublishedJob(job, columnValues, this);
		}
	}
}
