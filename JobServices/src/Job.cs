using System;
using System.Data;

namespace TalvoNix.JobServices
{
	/// <summary>
	/// A job: itself a business object (one row of the "Jobs" table of its own data) that holds the
	/// objects of every factory.
	/// </summary>
	public class Job : BusinessObject
	{
		private bool mIsLoaded;
		private bool mIsJobDirty;

		/// <summary>Prototype for JobFactory.</summary>
		protected internal Job()
		{
		}

		internal Job(object[] columnValues, JobFactory factory)
		{
			mJob = this;
			mFactory = factory;
			mCurrentColumnValues = columnValues;
		}

		public static Job LoadJob(string code)
		{
			return JobFactory.GetFactory().LoadJob(code);
		}

		/// <summary>
		/// Writes the job's data (every factory's table) to its file.
		/// </summary>
		public void Save()
		{
			JobFactory.GetFactory().SaveJob(this);
		}

		public void Close()
		{
			JobFactory.GetFactory().CloseJob(this);
		}

		[DatabaseColumn("Code", SqlDbType.NVarChar, 50, IsUnique = true, IsDisplayField = true)]
		public string Code
		{
			get { return GetColumnString("Code"); }
		}

		/// <summary>The version of the product that last saved the job.</summary>
		[DatabaseColumn("VersionNumber", SqlDbType.NVarChar, 50, IsReadOnly = true)]
		public string OriginalVersionNumber
		{
			get { return GetColumnString("VersionNumber"); }
		}

		[DatabaseColumn("IsOriginalBudgetEstablished", SqlDbType.Bit, 1)]
		public bool IsOriginalBudgetEstablished
		{
			get { return GetColumnBool("IsOriginalBudgetEstablished"); }
		}

		public string ReadableCode
		{
			get { return Code; }
		}

		/// <summary>The job that holds the currencies of this job: the job itself.</summary>
		public Job CurrencyJob
		{
			get { return this; }
		}

		public bool IsLoaded
		{
			get { return mIsLoaded; }
			internal set { mIsLoaded = value; }
		}

		/// <summary>True when the job holds changes that are not saved.</summary>
		public bool IsJobDirty
		{
			get { return mIsJobDirty; }
		}

		internal void SetDirty()
		{
			mIsJobDirty = true;
		}

		internal void ClearJobDirty()
		{
			mIsJobDirty = false;
		}

		public override string ToString()
		{
			return Code;
		}
	}
}
