using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using TalvoNix.UtilityServices.Configuration;

namespace TalvoNix.JobServices
{
	/// <summary>
	/// The schedule tags of jobs sent to a Primavera schedule: each of the job's tag fields says
	/// whether (and as which activity code) the matching tag column of the cost items goes to the
	/// schedule. Also the choices of the schedule login fields: the SQL Server instances on the
	/// network and the databases of an instance.
	/// </summary>
	public static class PrimaveraScheduleHelper
	{
		/// <summary>What a job's tag field holds besides an activity code.</summary>
		public enum ScheduleTagFieldType
		{
			DoNotInclude = 0,
			IncludeAll = 1,
		}

		/// <summary>A choice for a tag field: an activity code, or one of the ScheduleTagFieldType values.</summary>
		public class ScheduleTagChoice
		{
			public ScheduleTagChoice(string value, string text)
			{
				Value = value;
				Text = text;
			}

			/// <summary>What the job's tag field stores.</summary>
			public string Value { get; private set; }

			public string Text { get; private set; }

			public override string ToString()
			{
				return Text;
			}
		}

		/// <summary>The tag columns of the cost items, in the order of JobScheduleTagColumnNames.</summary>
		public static readonly string[] CostItemTagColumnNames = { "ScheduleTag1", "ScheduleTag2", "ScheduleTag3", "ScheduleTag4", "ScheduleTag5" };

		/// <summary>The job's tag fields, one per cost item tag column.</summary>
		public static readonly string[] JobScheduleTagColumnNames = { "ScheduleTag1", "ScheduleTag2", "ScheduleTag3", "ScheduleTag4", "ScheduleTag5" };

		private const int kConnectTimeoutSeconds = 5;
		private static readonly object mLock = new object();
		private static string[] mServerInstanceNames = new string[0];
		private static readonly Dictionary<string, string[]> mDatabaseNames = new Dictionary<string, string[]>(StringComparer.OrdinalIgnoreCase);
		private static readonly Dictionary<Guid, string[]> mScheduleTagChoices = new Dictionary<Guid, string[]>();
		private static string mLastDatabaseInstanceName;

		/// <summary>True when the tag field sends its cost item tag to the schedule (it is not DoNotInclude nor empty).</summary>
		public static bool IsScheduleTagMapped(string text)
		{
			return !String.IsNullOrEmpty(text) && text != ((int)ScheduleTagFieldType.DoNotInclude).ToString();
		}

		/// <summary>The SQL Server instances found by the last RequestRefreshScheduleServerInstanceNames.</summary>
		public static string[] ScheduleServerInstanceNames
		{
			get { lock (mLock) { return mServerInstanceNames; } }
		}

		/// <summary>The databases of the instance last asked for by RequestRefreshScheduleDatabaseChoices.</summary>
		public static string[] ScheduleDatabaseChoices
		{
			get
			{
				lock (mLock)
				{
					string[] names;
					return (mLastDatabaseInstanceName != null && mDatabaseNames.TryGetValue(mLastDatabaseInstanceName, out names) ? names : new string[0]);
				}
			}
		}

		/// <summary>Looks for the SQL Server instances on the network (none when the search fails).</summary>
		public static void RequestRefreshScheduleServerInstanceNames()
		{
			List<string> names = new List<string>();
			try
			{
				DataTable sources = System.Data.Sql.SqlDataSourceEnumerator.Instance.GetDataSources();
				foreach (DataRow row in sources.Rows)
				{
					string server = row["ServerName"] as string;
					string instance = row["InstanceName"] as string;
					if (!String.IsNullOrEmpty(server))
					{
						names.Add(String.IsNullOrEmpty(instance) ? server : server + "\\" + instance);
					}
				}
			}
			catch (Exception ex)
			{
				LogManager.Log(Level.Warning, "The SQL Server instances could not be listed: {0}", ex.Message);
			}
			names.Sort(StringComparer.OrdinalIgnoreCase);
			lock (mLock)
			{
				mServerInstanceNames = names.ToArray();
			}
		}

		/// <summary>Reads the names of the databases of the instance (none when it cannot be reached).</summary>
		public static void RequestRefreshScheduleDatabaseChoices(string instanceName)
		{
			List<string> names = new List<string>();
			if (!String.IsNullOrEmpty(instanceName))
			{
				try
				{
					SqlConnectionStringBuilder builder = new SqlConnectionStringBuilder();
					builder.DataSource = instanceName;
					builder.IntegratedSecurity = true;
					builder.ConnectTimeout = kConnectTimeoutSeconds;
					using (SqlConnection connection = new SqlConnection(builder.ConnectionString))
					using (SqlCommand command = new SqlCommand("SELECT name FROM sys.databases ORDER BY name", connection))
					{
						connection.Open();
						using (SqlDataReader reader = command.ExecuteReader())
						{
							while (reader.Read())
							{
								names.Add(reader.GetString(0));
							}
						}
					}
				}
				catch (Exception ex)
				{
					LogManager.Log(Level.Warning, "The databases of {0} could not be listed: {1}", instanceName, ex.Message);
				}
			}
			lock (mLock)
			{
				mLastDatabaseInstanceName = instanceName ?? String.Empty;
				mDatabaseNames[mLastDatabaseInstanceName] = names.ToArray();
			}
		}

		/// <summary>Reads the activity codes the job's tag fields may map to from the job's schedule.</summary>
		public static void RequestRefreshScheduleCostItemTagChoices(Job job)
		{
			IScheduleIntegrator scheduler = JobFactory.GetFactory().GetScheduler(job.Schedule);
			string[] choices = new string[0];
			if (scheduler != null)
			{
				try
				{
					choices = scheduler.GetScheduleTagChoices(job.GetScheduleLogin()) ?? new string[0];
				}
				catch (Exception ex)
				{
					LogManager.Log(Level.Warning, "The activity codes of {0} could not be read: {1}", job.Code, ex.Message);
				}
			}
			lock (mLock)
			{
				mScheduleTagChoices[job.UID] = choices;
			}
		}

		/// <summary>True once the activity codes of the job's schedule were read.</summary>
		public static bool HasScheduleTagUdfsLoaded(Guid jobUID)
		{
			lock (mLock)
			{
				return mScheduleTagChoices.ContainsKey(jobUID);
			}
		}

		/// <summary>
		/// The choices for a tag field of the jobs: include all, do not include, and the activity codes
		/// read for any of them.
		/// </summary>
		public static ScheduleTagChoice[] GetScheduleTagChoices(ArrayList jobs)
		{
			List<ScheduleTagChoice> choices = new List<ScheduleTagChoice>
			{
				new ScheduleTagChoice(((int)ScheduleTagFieldType.IncludeAll).ToString(), ScheduleTagFieldType.IncludeAll.ToString()),
				new ScheduleTagChoice(((int)ScheduleTagFieldType.DoNotInclude).ToString(), ScheduleTagFieldType.DoNotInclude.ToString())
			};
			lock (mLock)
			{
				IEnumerable<string> codes = jobs.OfType<Job>()
					.SelectMany(job => (mScheduleTagChoices.ContainsKey(job.UID) ? mScheduleTagChoices[job.UID] : new string[0]))
					.Distinct(StringComparer.OrdinalIgnoreCase)
					.OrderBy(code => code, StringComparer.OrdinalIgnoreCase);
				choices.AddRange(codes.Select(code => new ScheduleTagChoice(code, code)));
			}
			return choices.ToArray();
		}

		/// <summary>
		/// The cost item tag columns take as caption the activity code the first job maps them to;
		/// the others keep their own caption.
		/// </summary>
		public static void RefreshCustomScheduleCostItemTagTitles(ArrayList jobs)
		{
			Job job = jobs.OfType<Job>().FirstOrDefault();
			BusinessObjectFactory costItemFactory = BusinessObjectManager.Instance.GetFactory("CostItems");
			if (job == null || costItemFactory == null)
			{
				return;
			}
			for (int i = 0; i < JobScheduleTagColumnNames.Length; i++)
			{
				ColumnInfo info = costItemFactory.GetColumnInfo(CostItemTagColumnNames[i]);
				if (info == null)
				{
					continue;
				}
				string value = job.GetColumnString(JobScheduleTagColumnNames[i]);
				int fieldType;
				info.mCaption = (String.IsNullOrEmpty(value) || Int32.TryParse(value, out fieldType) ? info.mColumnName : value);
			}
		}
	}
}
