using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using TalvoNix.API.Server;
using TalvoNix.DataAccess;
using TalvoNix.JobServices;
using TalvoNix.NetworkServices.BidBuild.Common;
using TalvoNix.NetworkServices.BidBuild.Server;
using TalvoNix.NetworkServices.Client;
using TalvoNix.NetworkServices.Common;
using Xunit;

namespace TalvoNix.Tests
{
	/// <summary>What a data-server plug-in would run for DataServerPluginProxy: one table, and the rows a diffgram changes.</summary>
	public class DataPluginTarget
	{
		public string ExecuteQueryToXmlDataSet(string database, string sql, string tableName)
		{
			DataSet dataSet = new DataSet(database);
			DataTable table = dataSet.Tables.Add(tableName);
			table.Columns.Add("Name", typeof(string));
			table.Rows.Add("a");
			table.Rows.Add("b");
			StringWriter writer = new StringWriter();
			dataSet.WriteXml(writer, XmlWriteMode.WriteSchema);
			return writer.ToString();
		}

		public int UpdateDatabaseFromXmlDataset(string database, string xsd, string changes)
		{
			DataSet dataSet = new DataSet();
			dataSet.ReadXmlSchema(new StringReader(xsd));
			dataSet.ReadXml(new StringReader(changes), XmlReadMode.DiffGram);
			return dataSet.Tables.Cast<DataTable>().SelectMany(t => t.Rows.Cast<DataRow>()).Count(r => r.RowState != DataRowState.Unchanged);
		}
	}

	public class BidBuildServerTests : IClassFixture<ServerProgramFixture>
	{
		private readonly ServerProgramFixture mServer;

		public BidBuildServerTests(ServerProgramFixture server)
		{
			mServer = server;
		}

		private static object Send(IServerProxy client, string type, object data, Guid[] jobs = null)
		{
			Request request = new Request(client.ClientUID, type, false, null, new[] { client.ClientUID }, jobs, null);
			request.Data = data;
			return client.Send(request, false, ServerProgramFixture.Timeout);
		}

		[Fact]
		public void ServerProgramRegistersTheClientThatInitializeClientServiceConnects()
		{
			IServerProxy client = BusinessObjectFactory.ServerProxy;
			Request status = new Request(client.ClientUID, "ServerStatusRequest", false, null, new[] { client.ClientUID });
			var statuses = (BaseRequestConsumer.Status[])((Hashtable)client.Send(status, false, ServerProgramFixture.Timeout))["BaseRequestConsumer.Status[]"];

			Assert.Contains(statuses, s => s.ConsumerString.StartsWith("RemoteConsumer") && s.ConsumerString.Contains(client.ClientUID.ToString()));
		}

		[Fact]
		public void RequestThroughTheServerIsAnsweredByAnotherClientsConsumer()
		{
			mServer.NewClient(new FuncConsumer(r => "answered " + r.Data, "ServerTestEchoRequest"));

			Assert.Equal("answered hello", Send(BusinessObjectFactory.ServerProxy, "ServerTestEchoRequest", "hello"));
		}

		[Fact]
		public void DataServerPluginProxyRoundTripsADataSetThroughTheServer()
		{
			DataPluginTarget target = new DataPluginTarget();
			mServer.NewClient(new FuncConsumer(r => { WorkRequest work = (WorkRequest)r.Data; work.SetTarget(target); return work.Invoke(); }, DataServerPluginProxy.RequestType));

			DataSet dataSet = DataServerPluginProxy.ExecuteQueryToDataSet("Job1", "SELECT Name FROM Items", "Items");
			dataSet.Tables["Items"].Rows[1]["Name"] = "changed";

			Assert.Equal(2, dataSet.Tables["Items"].Rows.Count);
			Assert.Equal(1, DataServerPluginProxy.UpdateDatabaseFromXmlDataset("Job1", dataSet));
		}

		[Fact]
		public void ClientSyncListsHashesAndServesSlicesOfClientDownloadOnly()
		{
			IServerProxy client = BusinessObjectFactory.ServerProxy;
			var hashes = (KeyValuePair<string, byte[]>[])Send(client, "NetworkClientSyncRequest", new WorkRequest(null, "GetFileHashList"));
			var entry = Assert.Single(hashes);
			// The list's names follow the folder path's "\" ending: under Mono they start with "/".
			Assert.EndsWith(Path.Combine("BidBuild", "app.txt"), entry.Key);
			Assert.Equal(MD5.Create().ComputeHash(Encoding.UTF8.GetBytes("client file")), entry.Value);

			byte[] slice = (byte[])Send(client, "NetworkClientSyncRequest", new WorkRequest(null, "GetFileContents", null, null, Path.Combine("BidBuild", "app.txt"), 2L, 4));
			Assert.Equal("ient", Encoding.UTF8.GetString(slice));
			Assert.Null(Send(client, "NetworkClientSyncRequest", new WorkRequest(null, "GetFileContents", null, null, "../Configuration.xml", 0L, 100)));
		}

		[Fact]
		public void DatabaseWorkNamingDatabaseServerRunsOnTheServersInstance()
		{
			IServerProxy client = BusinessObjectFactory.ServerProxy;
			WorkRequest create = new WorkRequest(typeof(DatabaseServer), "CreateDatabase", null, null, "JobA");

			Assert.Equal(0, Send(client, "DatabaseServerWorkRequest", create));
			Assert.True(File.Exists(Path.Combine(mServer.Folder, "Jobs", "JobA.xml")));
			Assert.Equal(1, Send(client, "DatabaseServerWorkRequest", create));
		}

		[Fact]
		public void TaskLockIsHeldUntilItsOwnerUnlocksIt()
		{
			IServerProxy first = BusinessObjectFactory.ServerProxy;
			IServerProxy second = mServer.NewClient();
			Func<IServerProxy, string, object> work = (client, method) => Send(client, "BidBuildServerProxyUtilityRequest",
				new WorkRequest(null, method, null, null, new LockInfo("Consolidate", NetworkUserInfo.GetNetworkUserInfo(client), null)));

			Assert.Null(work(first, "RequestTaskLockWork"));
			Assert.Contains(first.ClientUID.ToString(), (string)work(second, "RequestTaskLockWork"));
			work(second, "UnlockTaskWork");
			Assert.NotNull(work(second, "RequestTaskLockWork"));
			work(first, "UnlockTaskWork");
			Assert.Null(work(second, "RequestTaskLockWork"));
		}

		[Fact]
		public async Task LoadingAJobGathersTheModifiedStateFromAPeerInTheJob()
		{
			ManualResetEvent cleared = new ManualResetEvent(false);
			NetworkServerProxy peer = mServer.NewClient(
				new FuncConsumer(r => "state held by peer", "GetModifiedJobStateRequest"),
				new FuncConsumer(r => cleared.Set(), "ClearModifiedJobStateRequest"));
			NetworkServerProxy loader = mServer.NewClient();
			Guid jobUid = Guid.NewGuid();
			Func<IServerProxy, Guid, object> gather = (client, originalRequestUid) =>
			{
				Request request = new Request(client.ClientUID, "GatherModifiedJobStateRequest", false, null, new[] { client.ClientUID });
				request.AppendDataValue("JobUID", jobUid);
				request.AppendDataValue("OriginalRequestUID", originalRequestUid);
				return client.Send(request, false, ServerProgramFixture.Timeout);
			};

			// The peer is the first in the job: nobody holds a modified state.
			Assert.Null(gather(peer, Guid.NewGuid()));

			Guid loadUid = Guid.NewGuid();
			Task<object> load = Task.Run(() => gather(loader, loadUid));
			Request ready = new Request(peer.ClientUID, "ModifiedJobStateReadyNotification", false, null);
			ready.Data = loadUid;
			peer.Post(ready, false);

			Assert.Same(load, await Task.WhenAny(load, Task.Delay(ServerProgramFixture.Timeout)));
			Assert.Equal("state held by peer", await load);
			Assert.True(cleared.WaitOne(ServerProgramFixture.Timeout));
		}

		[Fact]
		public void FileServiceServesFilesUnderItsBaseFolderOnly()
		{
			string folder = Path.Combine(mServer.Folder, "ClientDownload");
			FileService service = new FileService(folder);

			using (StreamReader reader = new StreamReader(service.GetFile(Path.Combine("BidBuild", "app.txt"))))
				Assert.Equal("client file", reader.ReadToEnd());
			Assert.Throws<UnauthorizedAccessException>(() => service.GetFile("../Configuration.xml"));
			Assert.Throws<UnauthorizedAccessException>(() => service.GetFile("../ClientDownload2/x.txt"));
			Assert.Throws<FileNotFoundException>(() => service.GetFile("missing.txt"));
		}
	}
}
