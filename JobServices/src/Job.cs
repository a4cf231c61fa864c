using System;
using System.Data;
using System.Linq;
using TalvoNix.DataAccess;
using TalvoNix.UnitConversionServices;

namespace TalvoNix.JobServices
{
	/// <summary>
	/// A job: itself a business object (one row of the "Jobs" table of its own data) that holds the
	/// objects of every factory.
	/// </summary>
	public partial class Job : BusinessObject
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

		/// <summary>
		/// Reads the data of this job (one JobFactory.GetJob gave, not loaded yet) into it; IsLoaded
		/// tells whether it could. See JobFactory.LoadJob(Job, bool, bool, bool) for the flags.
		/// </summary>
		public void Load(bool isSilent, bool isReadOnly, bool isLocked)
		{
			JobFactory.GetFactory().LoadJob(this, isSilent, isReadOnly, isLocked);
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

		/// <summary>True once the job's tracking method may no longer be changed (e.g. after its WBS was sent to SAP).</summary>
		[DatabaseColumn("IsTrackingMethodReadOnly", SqlDbType.Bit, 1)]
		public bool IsTrackingMethodReadOnly
		{
			get { return GetColumnBool("IsTrackingMethodReadOnly"); }
			set { SetColumnValueDirect("IsTrackingMethodReadOnly", value); }
		}

		/// <summary>
		/// The name of the job's default currency, read from the job's data when the job is not
		/// loaded; null when it has none.
		/// </summary>
		[DatabaseColumn("DefaultCurrencyName", SqlDbType.NVarChar, 50, IsDatabaseColumn = false, IsReadOnly = true)]
		public string DefaultCurrencyName
		{
			get
			{
				CurrencyFactory factory = CurrencyFactory.GetFactory();
				if (IsLoaded)
				{
					Currency currency = factory.GetDefaultCurrency(this);
					return (currency == null ? null : currency.Name);
				}
				DataSet data = DataAccessManager.LoadDataSet(Code);
				DataTable table = (data == null ? null : data.Tables[factory.TableName]);
				if (table == null || !table.Columns.Contains("IsJobDefault"))
				{
					return null;
				}
				DataRow row = table.Rows.Cast<DataRow>().FirstOrDefault(r => true.Equals(r["IsJobDefault"]));
				return (row == null ? null : row["Name"] as string);
			}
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
