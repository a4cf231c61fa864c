using System.Collections.Specialized;
using System.Linq;
using System.Threading.Tasks;
using TalvoNix.JobServices;
using Xunit;

namespace TalvoNix.Tests
{
	public class JobSettingTests
	{
		/// <summary>
		/// As the SAP service records what it sent: the job of GetJob is loaded by Load (locked until
		/// closed), its settings are written by a work request on the business-object thread (a
		/// setting of the same category and name is updated, not added again), then saved.
		/// </summary>
		[Fact]
		public void JobSettings_AreInsertedOrUpdatedByAWorkRequest()
		{
			JobSettingFactory.Initialize();
			JobFixture.CreateJobFile("SETTINGS").Close();
			Job job = JobFactory.GetFactory().GetJob("SETTINGS");
			Assert.False(job.IsLoaded);
			job.Load(true, false, true);
			Assert.Same(job, JobFactory.GetFactory().GetJob("SETTINGS"));
			Assert.False(BusinessObjectFactory.RequestJobLock("SETTINGS", job.UID, "test", false));

			Send(job, new NameValueCollection { { "WBSItemsMoved", "True" }, { "IntegratedCostItem_7", "True" } });
			Send(job, new NameValueCollection { { "WBSItemsMoved", "False" } });
			Assert.True(job.IsJobDirty);
			job.Save();
			job.Close();
			Assert.True(BusinessObjectFactory.RequestJobLock("SETTINGS", job.UID, "test", false));
			BusinessObjectFactory.UnlockJob("SETTINGS");

			Job loaded = Job.LoadJob("SETTINGS");
			Assert.Equal(new[] { "SAPIntegration IntegratedCostItem_7=True", "SAPIntegration WBSItemsMoved=False" },
				JobSettingFactory.GetFactory().GetBusinessObjects(loaded).Cast<JobSetting>().Select(s => s.Category + " " + s.Name + "=" + s.Setting).OrderBy(s => s));
			loaded.Close();
		}

		private static void Send(Job job, NameValueCollection values)
		{
			Task send = Task.Run(() => BusinessObjectRequestManager.SendRequestCommon(
				BusinessObjectRequestManager.CreateWorkRequest(new[] { job }, new[] { job }, JobSettingFactory.GetFactory(), "InsertOrUpdateMultipleJobSettings",
					false, true, false, true, null, new object[] { job, "SAPIntegration", values }), null, null));
			Assert.True(send.Wait(10000));
		}
	}
}
