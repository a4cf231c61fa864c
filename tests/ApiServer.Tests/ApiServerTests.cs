using System;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Xml.Linq;
using TalvoNix.API.Common;
using TalvoNix.API.Server;
using TalvoNix.API.Server.GUI;
using TalvoNix.AppInitializationServices;
using TalvoNix.DataAccess;
using TalvoNix.DataFoundationServices;
using TalvoNix.JobServices;
using TalvoNix.UtilityServices.Configuration;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace TalvoNix.Tests
{
	/// <summary>
	/// Starts the API server as APIServerService.OnStart does (network mode, Configure, Start on the
	/// ports of this project's App.config), in a temporary jobs folder. Connecting to the BID server
	/// (BusinessObjectFactory.InitializeClientService) is skipped here: the API server's own flow does
	/// not go through it.
	/// </summary>
	public class ApiServerFixture : IDisposable
	{
		public const string HttpUrl = "http://127.0.0.1:18807/";
		public const int TcpPort = 18806;
		public static readonly string JobsFolder = Path.Combine(Path.GetTempPath(), "TalvoNix.ApiServer.Tests");

		public ApiServerFixture()
		{
			if (Directory.Exists(JobsFolder))
			{
				Directory.Delete(JobsFolder, true);
			}
			Directory.CreateDirectory(JobsFolder);

			AppConfiguration.ForceNetworkMode(null);
			bool requiresInstall;
			ApplicationInitializer.Configure("API Server Tests", "ApiServerTests", LicenseUsage.BidActive, false, null, out requiresInstall);
			AppConfiguration.Instance.LocalDatabasesPath = JobsFolder;
			ApplicationInitializer.Initialize(null);
			APIServer.Instance.Start(false);
		}

		public void Dispose()
		{
			APIServer.Instance.Stop();
		}
	}

	[CollectionDefinition("ApiServer")]
	public class ApiServerCollection : ICollectionFixture<ApiServerFixture>
	{
	}

	[Collection("ApiServer")]
	public class ApiServerTests
	{
		private static string Request(Guid requestID, string settings, string jobs)
		{
			return "<HD>\n<Settings>\n<RequestID>" + requestID + "</RequestID>\n" + settings + "\n</Settings>\n" + jobs + "\n</HD>";
		}

		/// <summary>Runs a send that has no timeout of its own, bounded.</summary>
		private static XElement Bounded(Func<string> send)
		{
			Task<string> task = Task.Run(send);
			Assert.True(task.Wait(20000), "no reply within 20 s");
			return XElement.Parse(task.Result);
		}

		private static XElement SendHttp(string xml)
		{
			return Bounded(() => HDAPI.SendXmlHttp(ApiServerFixture.HttpUrl, xml, null, null, null, 20000));
		}

		private static XElement SendTcp(string xml)
		{
			return Bounded(() => HDAPI.SendXMLTcp("127.0.0.1", ApiServerFixture.TcpPort, xml));
		}

		private static string[] Errors(XElement reply)
		{
			return reply.Elements("Errors").Elements("Error").Select(e => e.Value).ToArray();
		}

		private static void CreateJobFile(string code)
		{
			DataSet data = new DataSet(code);
			DataTable jobs = data.Tables.Add("Jobs");
			jobs.Columns.Add("UID", typeof(Guid));
			jobs.Columns.Add("Code", typeof(string));
			jobs.Columns.Add("VersionNumber", typeof(string));
			jobs.Rows.Add(Guid.NewGuid(), code, BidBuildVersion.CurrentVersion);
			DataTable units = data.Tables.Add("UnitsOfMeasure");
			units.Columns.Add("UID", typeof(Guid));
			units.Columns.Add("Name", typeof(string));
			units.Columns.Add("DefaultAlternateUID", typeof(Guid));
			units.Columns.Add("IsUnitType", typeof(bool));
			units.Columns.Add("MeasurementTypeUID", typeof(Guid));
			units.Columns.Add("Factor", typeof(double));
			Guid each = Guid.NewGuid();
			units.Rows.Add(each, "Each", each, true, Guid.Empty, 1.0);
			DataTable currencies = data.Tables.Add("Currencies");
			currencies.Columns.Add("UID", typeof(Guid));
			currencies.Columns.Add("Name", typeof(string));
			currencies.Columns.Add("IsJobDefault", typeof(bool));
			currencies.Rows.Add(Guid.NewGuid(), "CAD", true);
			DataAccessManager.SaveDataSet(data);
		}

		[Fact]
		public void SyncHttpRequest_AppliesTheJobsRecords_AndAnswersWithRequestIDAndStatus()
		{
			CreateJobFile("APIJOB");
			Guid id = Guid.NewGuid();
			XElement reply = SendHttp(Request(id, "",
				"<Jobs><Job Code=\"APIJOB\"><Insert>" +
				"<LaborBurdenClass XmlID=\"1\"><Code>LB1</Code><Description>Crew burden</Description><AddOnRatePercent>12.5</AddOnRatePercent></LaborBurdenClass>" +
				"<Account XmlID=\"2\"><Code>10</Code></Account>" +
				"</Insert></Job></Jobs>"));

			Assert.Equal(id.ToString(), reply.Element("RequestID").Value);
			Assert.Equal("CompletedWithErrors", reply.Element("Status").Value);
			XElement[] records = reply.Element("Jobs").Element("Job").Element("Insert").Element("Records").Elements("Record").ToArray();
			Assert.Equal("true", records[0].Attribute("Success").Value);
			Assert.Equal("false", records[1].Attribute("Success").Value);
			// Accounts need the account utilizations of the cost-item part, which is not in the build.
			Assert.Equal("Record type 'Account' is not available on this server.", records[1].Element("Error").Value);

			// The class was saved in the job.
			Job job = Job.LoadJob("APIJOB");
			LaborBurdenClass burden = (LaborBurdenClass)LaborBurdenClassFactory.GetFactory().GetBusinessObject(job, "Code", "LB1");
			Assert.Equal("Crew burden", burden.Description);
			Assert.Equal(12.5, burden.AddOnRatePercent);
			Assert.Equal(records[0].Element("UID").Value, burden.UID.ToString("N"));
			job.Close();
		}

		[Fact]
		public void FailedInsert_LeavesNoObject_WhenAnotherRecordOfTheJobIsSaved()
		{
			CreateJobFile("APIJOB3");
			XElement reply = SendHttp(Request(Guid.NewGuid(), "", "<Jobs><Job Code=\"APIJOB3\"><Insert>" +
				"<PriceCategory><NoSuchColumn>1</NoSuchColumn></PriceCategory><LaborBurdenClass><Code>LB1</Code></LaborBurdenClass>" +
				"</Insert></Job></Jobs>"));

			Assert.Equal(new[] { "false", "true" }, reply.Descendants("Record").Select(r => r.Attribute("Success").Value));
			Job saved = Job.LoadJob("APIJOB3");
			Assert.Empty(PriceCategoryFactory.GetFactory().GetBusinessObjects(saved));
			saved.Close();
		}

		[Fact]
		public void UpdateAndDelete_FindTheirRecordByTheObjectRefKeys()
		{
			CreateJobFile("APIJOB2");
			SendHttp(Request(Guid.NewGuid(), "", "<Jobs><Job Code=\"APIJOB2\"><Insert>" +
				"<LaborBurdenClass><Code>LB1</Code></LaborBurdenClass><PriceCategory><Description>PC2</Description></PriceCategory>" +
				"</Insert></Job></Jobs>"));
			XElement reply = SendHttp(Request(Guid.NewGuid(), "", "<Jobs><Job Code=\"APIJOB2\">" +
				"<Update><LaborBurdenClass><ObjectRef><Key Name=\"Code\" Value=\"LB1\"/></ObjectRef><AddOnRatePercent>20</AddOnRatePercent></LaborBurdenClass>" +
				"<LaborBurdenClass><ObjectRef><Key Name=\"Code\" Value=\"NOPE\"/></ObjectRef></LaborBurdenClass></Update>" +
				"<Delete><PriceCategory><ObjectRef><Key Name=\"Description\" Value=\"PC2\"/></ObjectRef></PriceCategory></Delete>" +
				"</Job></Jobs>"));

			XElement job = reply.Element("Jobs").Element("Job");
			Assert.Equal(new[] { "true", "false" }, job.Element("Update").Descendants("Record").Select(r => r.Attribute("Success").Value));
			Assert.Equal("LaborBurdenClass record was not found.", job.Element("Update").Descendants("Record").Last().Element("Error").Value);
			Assert.Equal("true", job.Element("Delete").Descendants("Record").Single().Attribute("Success").Value);

			Job saved = Job.LoadJob("APIJOB2");
			LaborBurdenClassFactory factory = LaborBurdenClassFactory.GetFactory();
			Assert.Equal(20, ((LaborBurdenClass)factory.GetBusinessObject(saved, "Code", "LB1")).AddOnRatePercent);
			Assert.Empty(PriceCategoryFactory.GetFactory().GetBusinessObjects(saved));
			saved.Close();
		}

		[Fact]
		public void UpdateWithABadColumn_IsRefused_AndChangesNothing()
		{
			CreateJobFile("APIJOB4");
			SendHttp(Request(Guid.NewGuid(), "", "<Jobs><Job Code=\"APIJOB4\"><Insert><LaborBurdenClass><Code>LB-OK</Code><Description>as inserted</Description></LaborBurdenClass></Insert></Job></Jobs>"));
			XElement reply = SendHttp(Request(Guid.NewGuid(), "", "<Jobs><Job Code=\"APIJOB4\"><Insert><LaborBurdenClass><Code>LB-Z</Code></LaborBurdenClass></Insert>" +
				"<Update><LaborBurdenClass><ObjectRef><Key Name=\"Code\" Value=\"LB-OK\"/></ObjectRef><Description>half updated</Description><Bogus>1</Bogus></LaborBurdenClass></Update>" +
				"</Job></Jobs>"));

			Assert.Equal(new[] { "true", "false" }, reply.Descendants("Record").Select(r => r.Attribute("Success").Value));
			Job saved = Job.LoadJob("APIJOB4");
			Assert.Equal("as inserted", ((LaborBurdenClass)LaborBurdenClassFactory.GetFactory().GetBusinessObject(saved, "Code", "LB-OK")).Description);
			saved.Close();
		}

		/// <summary>A refused record answers CompletedWithErrors; the request's stored status says the same.</summary>
		[Fact]
		public void ARequestWithARefusedRecord_IsStoredAsCompletedWithErrors()
		{
			CreateJobFile("APIJOB5");
			Guid id = Guid.NewGuid();
			XElement reply = SendHttp(Request(id, "", "<Jobs><Job Code=\"APIJOB5\"><Insert><Account><Code>10</Code></Account></Insert></Job></Jobs>"));

			// The response is saved after it is sent: wait for the request to complete.
			XElement status = null;
			for (int i = 0; i < 100 && (status == null || status.Element("TimeCompleted").Value == ""); i++)
			{
				Thread.Sleep(100);
				status = SendTcp("<HD><Settings><GetRequestStatus RequestID=\"" + id + "\"/></Settings></HD>");
			}
			Assert.Equal("CompletedWithErrors", reply.Element("Status").Value);
			Assert.Equal("CompletedWithErrors", status.Element("ProcessStatus").Value);
		}

		[Fact]
		public void TcpRequest_IsAnsweredOnItsConnection_WithTheJobsErrors()
		{
			Guid id = Guid.NewGuid();
			XElement reply = SendTcp(Request(id, "", "<Jobs><Job Code=\"NOSUCHJOB\"><Update/></Job></Jobs>"));

			Assert.Equal(id.ToString(), reply.Element("RequestID").Value);
			Assert.Equal("CompletedWithErrors", reply.Element("Status").Value);
			Assert.Contains("Job 'NOSUCHJOB' was not found.", reply.Element("Jobs").Element("Job").Elements("Errors").Elements("Error").Select(e => e.Value));
		}

		/// <summary>Settings written without line breaks: each element after one read whole still counts.</summary>
		[Fact]
		public void CompactAsyncRequest_IsAcknowledged_AndItsResponseGoesToTheReturnURI()
		{
			using (var receiver = new HttpListener())
			using (var received = new ManualResetEventSlim())
			{
				receiver.Prefixes.Add("http://127.0.0.1:18808/");
				receiver.Start();
				string response = null;
				receiver.BeginGetContext(ar =>
				{
					HttpListenerContext context = receiver.EndGetContext(ar);
					using (var reader = new StreamReader(context.Request.InputStream))
					{
						response = reader.ReadToEnd();
					}
					context.Response.Close();
					received.Set();
				}, null);

				Guid id = Guid.NewGuid();
				XElement ack = SendHttp("<HD><Settings><RequestID>" + id + "</RequestID><AsyncCall/><ReturnURI>http://127.0.0.1:18808/</ReturnURI></Settings><Jobs/></HD>");
				Assert.Equal(id.ToString(), ack.Element("RequestID").Value);
				Assert.Equal("RequestReceived", ack.Element("Status").Value);

				Assert.True(received.Wait(20000), "no response at the ReturnURI");
				XElement reply = XElement.Parse(response);
				Assert.Equal(id.ToString(), reply.Element("RequestID").Value);
				Assert.Equal("Completed", reply.Element("Status").Value);
			}
		}

		/// <summary>A ReturnURI whose query joins its parameters with an escaped ampersand.</summary>
		[Fact]
		public void AsyncResponse_GoesToTheReturnURIWithItsQueryUnescaped()
		{
			using (var receiver = new HttpListener())
			using (var received = new ManualResetEventSlim())
			{
				receiver.Prefixes.Add("http://127.0.0.1:18809/callback/");
				receiver.Start();
				string query = null;
				receiver.BeginGetContext(ar =>
				{
					HttpListenerContext context = receiver.EndGetContext(ar);
					query = context.Request.Url.Query;
					context.Response.Close();
					received.Set();
				}, null);

				SendHttp(Request(Guid.NewGuid(), "<AsyncCall/><ReturnURI>http://127.0.0.1:18809/callback/?job=J1&amp;part=2</ReturnURI>", "<Jobs/>"));

				Assert.True(received.Wait(20000), "no response at the ReturnURI");
				Assert.Equal("?job=J1&part=2", query);
			}
		}

		/// <summary>Username and Password of the settings, written with escaped ampersand and less-than.</summary>
		[Fact]
		public void AsyncResponse_SignsInAtTheReturnURIWithTheUnescapedUsernameAndPassword()
		{
			using (var receiver = new HttpListener())
			using (var received = new ManualResetEventSlim())
			{
				receiver.Prefixes.Add("http://127.0.0.1:18810/");
				receiver.AuthenticationSchemes = AuthenticationSchemes.Basic;
				receiver.Start();
				HttpListenerBasicIdentity identity = null;
				receiver.BeginGetContext(ar =>
				{
					HttpListenerContext context = receiver.EndGetContext(ar);
					identity = context.User.Identity as HttpListenerBasicIdentity;
					context.Response.Close();
					received.Set();
				}, null);

				SendHttp(Request(Guid.NewGuid(), "<AsyncCall/><ReturnURI>http://127.0.0.1:18810/</ReturnURI>" +
					"<Username>R&amp;D</Username><Password>a&lt;b&amp;c</Password>", "<Jobs/>"));

				Assert.True(received.Wait(20000), "no response at the ReturnURI");
				Assert.EndsWith("\\R&D", identity.Name);
				Assert.Equal("a<b&c", identity.Password);
			}
		}

		[Fact]
		public void GetRequestStatus_AndGetSavedResponse_AreAnsweredFromTheDatabase()
		{
			Guid id = Guid.NewGuid();
			XElement reply = SendHttp(Request(id, "", "<Jobs/>"));

			// The response is saved after it is sent: wait for the request to complete.
			XElement status = null;
			for (int i = 0; i < 100; i++)
			{
				status = SendTcp("<HD><Settings><GetRequestStatus RequestID=\"" + id + "\"/></Settings></HD>");
				if (status.Element("ProcessStatus").Value == "Completed")
				{
					break;
				}
				Thread.Sleep(100);
			}
			Assert.Equal(id.ToString(), status.Element("RequestID").Value);
			Assert.Equal("Completed", status.Element("ProcessStatus").Value);
			Assert.Equal("False", status.Element("IsAsync").Value);
			Assert.NotEqual("", status.Element("TimeCompleted").Value);

			XElement saved = SendHttp("<HD><Settings><GetSavedResponse RequestID=\"" + id + "\"/></Settings></HD>");
			Assert.True(XNode.DeepEquals(reply, saved));

			// An unknown ID has no status.
			Guid unknown = Guid.NewGuid();
			XElement none = SendHttp("<HD><Settings><GetRequestStatus RequestID=\"" + unknown + "\"/></Settings></HD>");
			Assert.Contains(unknown.ToString(), none.Element("Status").Value);
		}

		[Fact]
		public void DuplicateRequestID_IsRefused()
		{
			Guid id = Guid.NewGuid();
			SendHttp(Request(id, "", "<Jobs/>"));
			XElement reply = SendHttp(Request(id, "", "<Jobs/>"));

			Assert.Equal(id.ToString(), reply.Element("RequestID").Value);
			Assert.Null(reply.Element("Status"));
			Assert.Contains("REQUEST ID ALREADY EXISTS IN DATABASE: THIS REQUEST HAS BEEN REJECTED", Errors(reply));
		}

		[Fact]
		public void InvalidRequest_IsAnsweredWithItsValidationErrors()
		{
			XElement reply = SendHttp("<HD>\n<Settings>\n<RequestID>not-a-guid</RequestID>\n<ReturnURI>ftp://127.0.0.1/</ReturnURI>\n" +
				"<GetRequestStatus RequestID=\"" + Guid.NewGuid() + "\"/>\n</Settings>\n<Jobs/>\n</HD>");

			string[] errors = Errors(reply);
			Assert.Contains("The RequestID 'not-a-guid' is not a valid GUID.", errors);
			Assert.Contains(errors, e => e.StartsWith("The ReturnURI is not a valid response receiver", StringComparison.Ordinal));
			Assert.Contains(errors, e => e.StartsWith("Incompatible request type is used with 'Jobs'", StringComparison.Ordinal));
			Assert.Null(reply.Element("Jobs"));
		}

		[Fact]
		public void MainForm_OpensHidden_AfterInitializingTheApplication()
		{
			Exception error = null;
			bool loaded = false;
			Point location = Point.Empty;
			var thread = new Thread(() =>
			{
				Application.ThreadException += (s, e) => { error = e.Exception; Application.ExitThread(); };
				var form = new MainForm();
				form.Load += (s, e) =>
				{
					loaded = true;
					form.BeginInvoke(new MethodInvoker(form.Close));
				};
				try
				{
					Application.Run(form);
				}
				catch (Exception ex)
				{
					error = ex;
				}
				location = form.Location;
			});
			thread.SetApartmentState(ApartmentState.STA);
			thread.Start();
			Assert.True(thread.Join(20000), "the main form did not close");

			Assert.Null(error);
			Assert.True(loaded);
			Assert.Equal(new Point(-5000, -5000), location);
		}
	}
}
