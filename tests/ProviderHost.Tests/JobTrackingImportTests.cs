using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using TalvoNix.CostItemServices;
using TalvoNix.DataAccess;
using TalvoNix.JobProgressServices;
using TalvoNix.JobServices;
using TalvoNix.MainInterface;
using TalvoNix.ServiceConsumers.BidBuild;
using TalvoNix.ServiceProviders.BidBuild;
using TalvoNix.ServiceProviders.Common;
using TalvoNix.UtilityServices.Configuration;
using TalvoNix.WebServices;
using Xunit;

namespace TalvoNix.Tests
{
	/// <summary>
	/// Estimate's consumer of "ImportJT" (ServiceConsumers), past the licence check: its callback, as
	/// the host calls it with 007's request, on a tracked job of a temporary jobs folder with the
	/// factories Estimate starts.
	/// </summary>
	public class JobTrackingImportTests
	{
		private static bool mInitialized;

		/// <summary>A job file with a job total and the cost items 1 and 2 under it, tracked and closed.</summary>
		private static void CreateTrackedJob(string code)
		{
			if (!mInitialized)
			{
				mInitialized = true;
				string folder = Path.Combine(Path.GetTempPath(), "TalvoNix.ProviderHost.Tests");
				if (Directory.Exists(folder))
				{
					Directory.Delete(folder, true);
				}
				Directory.CreateDirectory(folder);
				AppConfiguration.Instance.LocalDatabasesPath = folder;
				Startup.InitializeFactories();
			}
			DataSet data = JobFile.Create(code);
			JobFile.AddCostItems(data, 100.0, 50.0);
			DataAccessManager.SaveDataSet(data);

			Job job = Job.LoadJob(code);
			Task activation = Task.Run(() => ProgressItemFactory.GetFactory().ActivateJobTracking(job, false));
			Assert.True(activation.Wait(TimeSpan.FromSeconds(60)), "activation did not end");
			activation.GetAwaiter().GetResult();
			job.Save();
			job.Close();
		}

		private static string Detail(string wbsCode, double quantity)
		{
			return "<TrackingDetail><Start>2026-01-05</Start><End>2026-01-11</End><TrackingItemRef><Key Name=\"WbsCode\" Value=\"" + wbsCode + "\" /></TrackingItemRef>" +
				"<Quantity>" + quantity + "</Quantity></TrackingDetail>";
		}

		/// <summary>The quantity of each entry of each tracking item (by WBS code) and the entries' period starts.</summary>
		private static string ReadProgress(string code)
		{
			using (JobScope scope = new JobScope(code, true))
			{
				return string.Join(" ", ProgressItemFactory.GetFactory().GetBusinessObjects(scope.Job).Cast<ProgressItem>().OrderBy(item => item.WbsCode).Select(item =>
					item.WbsCode + ":" + string.Join(",", ProgressItemDetailFactory.GetFactory().GetProgressItemDetails(scope.Job, item).Select(entry =>
						entry.QuantityCompletePeriod.StoredValue + "@" + entry.PeriodStart.ToString("yyyy-MM-dd")))));
			}
		}

		/// <summary>
		/// Two details entered become two progress entries for their period; 007's overwrite (the
		/// detail in Delete with its ObjectRef) replaces an entry. The response reads back through
		/// ResponseXmlParser with a record per detail.
		/// </summary>
		[Fact]
		public void TheConsumerAppliesTheTrackingDetailsToTheJobsProgressAndAnswersWithARecordEach()
		{
			CreateTrackedJob("IMPJT");
			HDServiceCallbackDelegate callback = new JobTrackingImportConsumer().GetCallback("ImportJT");

			string response = callback(new HDServiceRequest("ImportJT", null),
				"<HD><Jobs><Job Code=\"IMPJT\"><CreateOrUpdate>" + Detail("1", 8) + Detail("2", 12) + "</CreateOrUpdate></Job></Jobs></HD>", "XML", null);

			ResponseXmlParser.Result result = ResponseXmlParser.ParseResponseXml(response);
			Assert.True(result.IsXmlValid, string.Join("\n", result.XmlValidationErrors));
			CompleteJobStatus status = result.JobStatuses["IMPJT"];
			Assert.Empty(status.JobStatus.Errors);
			Assert.Equal(new[] { "1", "2" }, status.StatusByOperation[Operation.Insert].Records.Select(record => record.Reference).ToArray());
			Assert.Equal("0: 1:8@2026-01-05 2:12@2026-01-05", ReadProgress("IMPJT"));

			string overwrite = "<HD><Jobs><Job Code=\"IMPJT\"><CreateOrUpdate /><Delete>" + Detail("1", 5).Replace("<TrackingDetail>",
				"<TrackingDetail><ObjectRef><Key Name=\"Start\" Value=\"2026-01-05\" /><Key Name=\"End\" Value=\"2026-01-11\" /><Key Name=\"WbsCode\" Value=\"1\" Ref=\"TrackingItemRef\" /></ObjectRef>") +
				"</Delete></Job></Jobs></HD>";
			status = ResponseXmlParser.ParseResponseXml(callback(new HDServiceRequest("ImportJT", null), overwrite, "XML", null)).JobStatuses["IMPJT"];
			Assert.Empty(status.JobStatus.Errors);
			Assert.Single(status.StatusByOperation[Operation.Delete].Records);
			Assert.Equal("0: 1:5@2026-01-05 2:12@2026-01-05", ReadProgress("IMPJT"));
		}

		/// <summary>
		/// A request naming a tracking item the job doesn't have is answered with the not-found error and leaves
		/// the job's file as it was: details on item 1 and the unknown item 9, and the overwrite (Delete) of item 9's entry.
		/// </summary>
		[Fact]
		public void ARequestNamingAnUnknownItemIsAnsweredWithTheErrorAndLeavesTheJobFileAsItWas()
		{
			CreateTrackedJob("IMPJT9");
			string file = Path.Combine(AppConfiguration.Instance.LocalDatabasesPath, "IMPJT9.xml");
			byte[] saved = File.ReadAllBytes(file);
			HDServiceCallbackDelegate callback = new JobTrackingImportConsumer().GetCallback("ImportJT");

			string entered = callback(new HDServiceRequest("ImportJT", null),
				"<HD><Jobs><Job Code=\"IMPJT9\"><CreateOrUpdate>" + Detail("1", 7) + Detail("9", 3) + "</CreateOrUpdate></Job></Jobs></HD>", "XML", null);
			string deleted = callback(new HDServiceRequest("ImportJT", null), "<HD><Jobs><Job Code=\"IMPJT9\"><Delete><TrackingDetail><ObjectRef>" +
				"<Key Name=\"Start\" Value=\"2026-01-05\" /><Key Name=\"End\" Value=\"2026-01-11\" /><Key Name=\"WbsCode\" Value=\"9\" Ref=\"TrackingItemRef\" />" +
				"</ObjectRef></TrackingDetail></Delete></Job></Jobs></HD>", "XML", null);

			string[] error = { "Tracking item WbsCode = 9 is not in job IMPJT9." };
			Assert.Equal(error, ResponseXmlParser.ParseResponseXml(entered).JobStatuses["IMPJT9"].StatusByOperation[Operation.Insert].Errors);
			Assert.Equal(error, ResponseXmlParser.ParseResponseXml(deleted).JobStatuses["IMPJT9"].StatusByOperation[Operation.Delete].Errors);
			Assert.Equal(saved, File.ReadAllBytes(file));
		}
	}
}
