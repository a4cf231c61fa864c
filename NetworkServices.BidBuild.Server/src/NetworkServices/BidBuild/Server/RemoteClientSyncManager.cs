/*
 * Serves client files from the install's ClientDownload folder. Each NetworkClientSyncRequest
 * carries a WorkRequest that is invoked on the singleton instance, so clients can read the file
 * hash list, pull file chunks or get the endpoint URI and send timeout. At construction it hashes
 * every file in the folder and opens a streamed net.tcp ServiceHost for FileService. Initialize
 * must be called before Instance returns anything but null.
 */
using TalvoNix.NetworkServices.BidBuild.Common;
using TalvoNix.NetworkServices.Common;
using TalvoNix.UtilityServices.Configuration;
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Security.Cryptography;
using System.ServiceModel;
using System.ServiceModel.Description;

namespace TalvoNix.NetworkServices.BidBuild.Server
{
	public class RemoteClientSyncManager : BaseRequestConsumer
	{
		private static RemoteClientSyncManager mInstance = null;

		/// <summary>
		/// Each entry pairs a path relative to ClientDownload with the MD5 hash of that file, in
		/// sorted path order.
		/// </summary>
		private KeyValuePair<string, byte[]>[] mFileHasheList = null;
		/// <summary>
		/// Holds the streams opened for hashing, at the same indexes as mFileHasheList; they are
		/// not closed here.
		/// </summary>
		private FileStream[] mFileStreams = null;
		private ServiceHost mHost;
		private TimeSpan mSendTimeout;
		private string mURI;

		private string ClientDownloadPath
		{
			get { return Path.Combine(AppConfiguration.Instance.InstallPath, "ClientDownload"); }
		}

		/// <summary>
		/// Creates the singleton only once; repeated calls keep the first instance.
		/// </summary>
		public static void Initialize()
		{
			if (mInstance == null)
				mInstance = new RemoteClientSyncManager();
		}

		private RemoteClientSyncManager()
			: base(ThreadingModel.SingleBusinessObject)
		{
			InitFileHashList();
			InitServiceHost();
		}

		public static RemoteClientSyncManager Instance
		{
			get { return mInstance; }
		}

		public override string[] GetTypesConsumed()
		{
			return new string[]
				{
					"NetworkClientSyncRequest"
				};
		}

		/// <summary>
		/// The work request is retargeted to the singleton before it is invoked, so it always runs
		/// against this manager, and its return value becomes the response data.
		/// </summary>
		protected override bool ProcessRequest(IRequest request, out IRequest response, out object result)
		{
			result = null;
			response = null;
			response = request.CreateResponse("NetworkClientSyncResponse");
			WorkRequest wr = (WorkRequest)request.Data;
			wr.SetTarget(Instance);
			response.Data = wr.Invoke();
			return true;
		}

		public void InitFileHashList()
		{
			string dataPath = ClientDownloadPath;
			List<string> files = new List<string>();

			try
			{
				// The trailing separator makes the substring below start just after the folder, so
				// the keys are relative paths.
				if (!dataPath.EndsWith(@"\"))
				{
					dataPath = dataPath + @"\";
				}

				if (Directory.Exists(dataPath))
				{
					string[] fileList = Directory.GetFiles(dataPath, "*", SearchOption.AllDirectories);

					foreach (string f in fileList)
						files.Add(f);
				}

				// Sorting gives a stable list order whatever order the directory enumeration
				// returns.
				files.Sort();
			}
			catch (Exception ex)
			{
				LogManager.Log(ex);
			}

			try
			{
				mFileHasheList = new KeyValuePair<string, byte[]>[files.Count];
				mFileStreams = new FileStream[mFileHasheList.Length];

				// Example: a file at "<dataPath>bin\a.dll" is stored under the key "bin\a.dll".
				int nSubstrLen = dataPath.Length;

				for (int i = 0; i < files.Count; i++)
				{
					byte[] hash = null;
					MD5 cr = MD5.Create();

					FileStream fs = new FileStream(files[i], FileMode.Open, FileAccess.Read, FileShare.Read);
					hash = cr.ComputeHash(fs);
					mFileHasheList[i] = new KeyValuePair<string, byte[]>(files[i].Substring(nSubstrLen), hash);
					mFileStreams[i] = fs;
				}
			}
			catch (Exception ex)
			{
				LogManager.Log(ex);
				// Entries not reached before the failure still have null keys; they are removed so
				// the list holds only files that were hashed.
				if (mFileHasheList != null)
					mFileHasheList = Array.FindAll(mFileHasheList, kv => kv.Key != null);
			}
		}

		public KeyValuePair<string, byte[]>[] GetFileHashList()
		{
			return mFileHasheList;
		}

		/// <summary>
		/// Returns at most maxBytes starting at startIndex. Example: a 100-byte file with
		/// startIndex 90 and maxBytes 64 gives 10 bytes, and startIndex 100 gives an empty array.
		/// Returns null when the path resolves outside the folder, the file is missing, or an
		/// exception is logged.
		/// </summary>
		public byte[] GetFileContents(string path, long startIndex, int maxBytes)
		{
			byte[] buffer = null;

			try
			{
				string fullpath = GetPathInClientDownload(path);

				if (fullpath != null && File.Exists(fullpath))
				{
					using (var fs = File.Open(fullpath, FileMode.Open, FileAccess.Read, FileShare.Read))
					{
						long bytesRemaining = fs.Length - startIndex;
						int bytesToSend = (maxBytes < bytesRemaining) ? maxBytes : (int)bytesRemaining;

						buffer = new byte[bytesToSend];

						if (buffer.Length > 0)
						{
							fs.Position = startIndex;
							fs.Read(buffer, 0, bytesToSend);
						}
					}
				}
			}
			catch (Exception ex)
			{
				LogManager.Log(ex);
			}

			return buffer;
		}

		/// <summary>
		/// Resolves the path against ClientDownload and returns null if the result does not lie
		/// under it. For example, "..\x" resolves outside the folder and fails the prefix test. The
		/// separator is appended so that a sibling such as "ClientDownloadX" does not match the
		/// prefix.
		/// </summary>
		private string GetPathInClientDownload(string path)
		{
			string basePath = Path.GetFullPath(ClientDownloadPath);
			if (!basePath.EndsWith(Path.DirectorySeparatorChar.ToString()))
				basePath += Path.DirectorySeparatorChar;

			string fullpath = Path.GetFullPath(Path.Combine(basePath, path));
			return fullpath.StartsWith(basePath, StringComparison.OrdinalIgnoreCase) ? fullpath : null;
		}

		public string GetBidBuildVersion()
		{
			return BidBuildServerProxyUtility.GetVersionWork();
		}

		public string GetURI()
		{
			return mURI;
		}

		public TimeSpan GetSendTimeout()
		{
			return mSendTimeout;
		}

		/// <summary>
		/// Builds the endpoint URI from the host name and configured port and opens the streamed
		/// host with the configured timeouts and concurrent-call limit. Any failure is logged.
		/// </summary>
		private void InitServiceHost()
		{
			try
			{
				ClientSyncConfigSection configSection = ClientSyncConfigSection.GetSettings();
				int port = configSection.Port;

				mURI = string.Format("net.tcp://{0}:{1}/FileService", Dns.GetHostName(), port);
				mSendTimeout = configSection.SendTimeout;

				NetTcpBinding binding = new NetTcpBinding();
				binding.TransferMode = TransferMode.Streamed;
				binding.ReceiveTimeout = configSection.ReceiveTimeout;
				binding.Security.Mode = SecurityMode.None;

				FileService fileService = new FileService(ClientDownloadPath);

				mHost = new ServiceHost(fileService);
				ServiceThrottlingBehavior throttlingBehavior = new ServiceThrottlingBehavior();
				throttlingBehavior.MaxConcurrentCalls = configSection.MaxConcurrentCalls;
				mHost.Description.Behaviors.Add(throttlingBehavior);
				mHost.AddServiceEndpoint(typeof(IFileService), binding, mURI);

				mHost.Open();
			}
			catch (Exception ex)
			{
				LogManager.Log(ex);
			}
		}

		public override void Shutdown(int timeout)
		{
			// The WCF host is closed before the base consumer shuts down.
			mHost.Close();

			base.Shutdown(timeout);
		}
	}

	/// <summary>
	/// Contract exposed at mURI. GetFile returns a Stream, which matches the streamed transfer mode
	/// of the binding.
	/// </summary>
	[ServiceContract]
	public interface IFileService
	{
		[OperationContract]
		System.IO.Stream GetFile(string virtualPath);
	}
}
