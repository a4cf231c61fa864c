using System;
using System.Collections.Generic;
using TalvoNix.NetworkServices.Common;
using TalvoNix.NetworkServices.Transports.Common;

namespace TalvoNix.NetworkServices.Server
{
	/// <summary>
	/// A connected client as the server processor sees it: a consumer whose UID is the client's UID
	/// and whose types are those the client registered. Requests go down the client's connection;
	/// a request still waiting for data is held until ReleaseWait, and requests that could not be
	/// written wait for the client to reconnect.
	/// </summary>
	public class RemoteConsumer : IRequestConsumer
	{
		private Guid mUID;
		private string[] mTypesConsumed;
		private NetworkUserInfo mUserInfo;
		private IConnection mConnection;
		private object mLock = new object();
		private List<IRequest> mWaitingRequests = new List<IRequest>();
		private List<IRequest> mUnsentRequests = new List<IRequest>();

		public RemoteConsumer(Guid uid, string[] typesConsumed, NetworkUserInfo userInfo, IConnection connection)
		{
			mUID = uid;
			mTypesConsumed = typesConsumed;
			mUserInfo = userInfo;
			mConnection = connection;
		}

		public Guid UID
		{
			get { return mUID; }
		}

		public NetworkUserInfo UserInfo
		{
			get { return mUserInfo; }
		}

		public bool IsConnected
		{
			get
			{
				IConnection connection = mConnection;
				return connection != null && connection.Connected;
			}
		}

		internal IConnection Connection
		{
			get { return mConnection; }
		}

		public string[] GetTypesConsumed()
		{
			return mTypesConsumed;
		}

		public void Enqueue(IRequest request)
		{
			if (request.IsWaitingForData)
			{
				lock (mLock)
				{
					mWaitingRequests.Add(request);
				}
				return;
			}
			Send(request);
		}

		public void ReleaseWait(IRequest request)
		{
			lock (mLock)
			{
				if (!mWaitingRequests.Remove(request))
				{
					return;
				}
			}
			Send(request);
		}

		public void Shutdown(int timeout)
		{
			IConnection connection = mConnection;
			if (connection != null)
			{
				connection.Disconnect();
			}
		}

		/// <summary>
		/// The client is back on a new connection: what could not be sent goes now.
		/// </summary>
		internal void Attach(IConnection connection)
		{
			IRequest[] unsent;
			lock (mLock)
			{
				mConnection = connection;
				unsent = mUnsentRequests.ToArray();
				mUnsentRequests.Clear();
			}
			foreach (IRequest request in unsent)
			{
				Send(request);
			}
		}

		private void Send(IRequest request)
		{
			lock (mLock)
			{
				if (IsConnected && mConnection.Send(request))
				{
					return;
				}
				mUnsentRequests.Add(request);
			}
		}

		public override string ToString()
		{
			return String.Format("RemoteConsumer {0} ({1})", mUserInfo, mUID);
		}
	}
}
