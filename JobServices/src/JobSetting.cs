using System.Collections.Specialized;
using System.Data;

namespace TalvoNix.JobServices
{
	/// <summary>
	/// A named setting of a job (e.g. "WBSItemsMoved" under "SAPIntegration"), kept in the job's
	/// data. Category and name identify it.
	/// </summary>
	public class JobSetting : BusinessObject
	{
		protected internal JobSetting()
		{
		}

		protected internal JobSetting(Job job, object[] columnValues, JobSettingFactory factory)
			: base(job, columnValues, factory)
		{
		}

		protected internal JobSetting(Job job, string category, string name, JobSettingFactory factory)
			: base(job, factory)
		{
			SetColumnValueDirect("Category", category);
			SetColumnValueDirect("Name", name);
		}

		[DatabaseColumn("Category", SqlDbType.NVarChar, 100, IsMulticolumnUniqueField = true)]
		public string Category
		{
			get { return GetColumnString("Category"); }
		}

		[DatabaseColumn("Name", SqlDbType.NVarChar, 100, IsMulticolumnUniqueField = true, IsDisplayField = true)]
		public string Name
		{
			get { return GetColumnString("Name"); }
		}

		[DatabaseColumn("Setting", SqlDbType.NVarChar, 4000)]
		public string Setting
		{
			get { return GetColumnString("Setting"); }
			set { SetColumnValueDirect("Setting", value); }
		}

		public override string ToString()
		{
			return Name;
		}
	}

	public class JobSettingFactory : BusinessObjectFactory
	{
		private static readonly JobSettingFactory mInstance = new JobSettingFactory();

		private JobSettingFactory()
		{
		}

		public static JobSettingFactory GetFactory()
		{
			return mInstance;
		}

		public static void Initialize()
		{
			mInstance.Init(new JobSetting(), "JobSettings");
		}

		protected override BusinessObject CreateExistingBusinessObject(Job job, object[] columnValues)
		{
			return new JobSetting(job, columnValues, this);
		}

		#region Create Object

		protected class CreateCommand : CreateBusinessObjectCommand
		{
			private readonly Job mJob;
			private readonly string mCategory;
			private readonly string mName;

			public CreateCommand(Job job, string category, string name)
			{
				mJob = job;
				mCategory = category;
				mName = name;
			}

			public override BusinessObject NewBusinessObject(BusinessObjectFactory factory)
			{
				return new JobSetting(mJob, mCategory, mName, (JobSettingFactory)factory);
			}

			/// <summary>
			/// A setting that exists already is the one to update.
			/// </summary>
			public override string AlreadyExistsExceptionMessage(BusinessObject businessObject)
			{
				return null;
			}
		}

		protected class GetCommand : GetBusinessObjectCommand
		{
			public GetCommand(string category, string name)
			{
				mColumnValues["Category"] = category;
				mColumnValues["Name"] = name;
			}
		}

		#endregion

		/// <summary>
		/// Gives each name of the values its value as a setting of the category: the job's setting of
		/// that category and name takes the value, or a new one is made. Runs in one batch.
		/// </summary>
		public void InsertOrUpdateMultipleJobSettings(Job job, string category, NameValueCollection values)
		{
			BeginBatchOperation(job);
			try
			{
				foreach (string name in values.AllKeys)
				{
					JobSetting setting = (JobSetting)CreateBusinessObject(job, new CreateCommand(job, category, name), new GetCommand(category, name));
					setting.Setting = values[name];
				}
			}
			finally
			{
				EndBatchOperation(job);
			}
		}
	}
}
