/*
 * Wraps a transport connection, built from a connection string, as a server proxy that sends and
 * receives requests on two background threads. Remote outgoing requests go from EnqueueOutgoing
 * into a send queue, which SendThreadProc drains in order. Transport callbacks push incoming
 * requests into a receive queue, which ReceiveThreadProc filters for duplicates before handing
 * them to ReceiveInbound. Connection-lost and reconnect notifications from the transport are
 * forwarded to this class's public events. Connect and Disconnect share one lock. Shutdown stops
 * any extension, disconnects, then stops both threads and the base proxy within the given timeout.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading;
using TalvoNix.NetworkServices.Common;
using TalvoNix.NetworkServices.Transports.Common;
using TalvoNix.UtilityServices.Configuration;
using System.Linq;
using TalvoNix.Hosting;

namespace TalvoNix.NetworkServices.Client
{
	/// <summary>
	/// Handlers may change retry and timeoutMilliseconds, and the changed values go back by
	/// reference to the transport callback in OnConnectionLost.
	/// </summary>
	public delegate void ServerConnectionLostHandler(string msg, int timeDisconnectedMilliseconds, ref bool retry, ref int timeoutMilliseconds);
	public delegate void ServerConnectionReconnectCompleteHandler(bool reconnectSuccessful);

	public class NetworkServerProxy : BaseServerProxy
	{
		public event ServerConnectionLostHandler ServerConnectionLost;
		public event ServerConnectionReconnectCompleteHandler ServerConnectionReconnectComplete;
		/// <summary>
		/// Base for an optional host-specific extension whose only duty here is a Shutdown hook,
		/// which Shutdown calls first.
		/// </summary>
		public abstract class NetworkServerProxyExtensionsBase
		{
			public abstract void Shutdown();
		}

		/// <summary>
		/// Shared by all proxies and stays null unless the static constructor creates it, which is
		/// why Shutdown calls it with ?.
		/// </summary>
		static readonly NetworkServerProxyExtensionsBase mExtensions;
		
		static NetworkServerProxy()
		{
			// Only on an Azure host is the extension type loaded by assembly and type name and
			// created through its parameterless constructor.
			if(HostingUtils.IsAzureHost)
				mExtensions = (NetworkServerProxyExtensionsBase)System.Activator.CreateInstance(
					AssemblyHelper.LoadTypeFromAssembly(
					"NetworkServicesClient.AzureExtensions",
					"TalvoNix.NetworkServices.Client.NetworkServiceProxyExtensionsAzure"));
		}
		
		/// <summary>
		/// Milliseconds the send thread sleeps before retrying a request the connection refused;
		/// IsDuplicateRequest also uses it as the cap of 100 remembered UIDs.
		/// </summary>
		const int SleepBetweenFailedSend = 100;

		/// <summary>
		/// Holds remote outgoing requests; the send thread removes an entry only after it is sent
		/// or has thrown, so order is kept.
		/// </summary>
		private WaitQueue mSendQueue = new WaitQueue();
		private Thread mSendThread;

		private WaitQueue mReceiveQueue = new WaitQueue();
		private Thread mReceiveThread;

		/// <summary>
		/// Set by Shutdown after the join; each worker loop checks its flag before handling another
		/// request.
		/// </summary>
		private bool mIsSendShutDown;
		private bool mIsReceiveShutDown;

		private ConnectionString mConnectionString;

		private IConnectionToServer mConnection;
		/// <summary>
		/// Serializes Connect and Disconnect so a connect loop and a disconnect never run on the
		/// connection at the same time.
		/// </summary>
		private object mConnectLock = new object();

		/// <summary>
		/// The transport connection is created last, with callbacks bound to this instance, and is
		/// not opened here; Connect must be called before requests can be sent.
		/// </summary>
		public NetworkServerProxy(ConnectionString connectionString)
		{
			mConnectionString = connectionString;

			// Send thread
			mSendThread = new Thread(this.SendThreadProc);
			mSendThread.IsBackground = true;
			mSendThread.Name = "NetworkServerProxySendThread";
			ThreadHelper.OnThreadCreated(this, mSendThread);
			mSendThread.Start();

			//Receive thread
			mReceiveThread = new Thread(this.ReceiveThreadProc);
			mReceiveThread.IsBackground = true;
			mReceiveThread.Name = "NetworkServerProxyReceiveThread";
			ThreadHelper.OnThreadCreated(this, mReceiveThread);
			mReceiveThread.Start();

			ClientEvents clientEvents = new ClientEvents();
			clientEvents.onConnectionLost = this.OnConnectionLost;
			clientEvents.onReceiveData = this.OnReceiveData;
			clientEvents.onReconnectComplete = this.OnReconnectComplete;

			mConnection = NetworkTransportRegistry.CreateClientConnection(ClientUID, connectionString, clientEvents);
		}

		public override bool Connected { get { return mConnection.Connected; } }


		/// <summary>
		/// Only queues the request, so processing happens on the receive thread rather than inside
		/// the transport callback.
		/// </summary>
		private void OnReceiveData(IConnection sender, IRequest request)
		{
			// might not always get a requst if a deserialization fails in the underlying tx.
			if(request != null)
				mReceiveQueue.Enqueue(request);
		}

		private void OnConnectionLost(IConnection sender, string msg, int timeDisconnectedMilliseconds, ref bool retry, ref int timeoutMilliseconds)
		{
			// With no subscriber, retry and timeoutMilliseconds go back to the transport
			// unchanged.
			if(this.ServerConnectionLost != null)
				this.ServerConnectionLost(msg, timeDisconnectedMilliseconds, ref retry, ref timeoutMilliseconds);
		}

		private void OnReconnectComplete(IConnection sender, bool reconnectSuccessful)
		{
			if(this.ServerConnectionReconnectComplete != null)
				this.ServerConnectionReconnectComplete(reconnectSuccessful);
		}

		public override void Shutdown(int timeout)
		{
			mExtensions?.Shutdown();

			// Example: timeout 1000 gives ceil(333.3) = 334 ms, used for the send join, the
			// receive join and base.Shutdown, so the total wait can slightly exceed timeout.
			int timeslice = (int)Math.Ceiling(((double)timeout) / 3);

			if(this.Connected)
				this.Disconnect();

			if(mSendThread != null)
			{
				mSendQueue.Dispose();
				mSendThread.Join(timeslice);
				mIsSendShutDown = true;
				// Nulling the thread makes a second Shutdown skip this block.
				mSendThread = null;
			}

			if(mReceiveThread != null)
			{
				mReceiveQueue.Dispose();
				mReceiveThread.Join(timeslice);
				mIsReceiveShutDown = true;
				mReceiveThread = null;
			}

			base.Shutdown(timeslice);
		}

		private void SendThreadProc()
		{
			// Peek rather than dequeue, so a failed send leaves the request at the head to be
			// retried.
			IRequest request = mSendQueue.WaitPeek() as IRequest;
			while(request != null && !mIsSendShutDown)
			{
				try
				{
					request.SenderUID = this.ClientUID;

					// A false return keeps the request queued; after a 100 ms pause the same
					// request is peeked again, and later requests wait behind it.
					if(!mConnection.Send(request))
					{
						Thread.Sleep(SleepBetweenFailedSend);
					}
					else
					{
						if (LogManager.IsRequestLoggingEnabled)
						{
							LogManager.Log(Level.NetworkRequest, "Sent network Request.UID={0} ResponseUID={1}", request.UID, request.ResponseUID);
						}
                        mSendQueue.Dequeue();
					}
				}
				catch(Exception ex)
				{
					LogManager.Log(Level.Critical, ex.ToString());
					// A request that throws is logged and dropped so it cannot block the queue.
					mSendQueue.Dequeue();
				}
				finally
				{
					request = null;
					request = mSendQueue.WaitPeek() as IRequest;
				}
			}
		}

		/// <summary>
		/// Most recently received request UIDs, oldest first; only the receive thread uses the
		/// list.
		/// </summary>
		private List<Guid> mReceivedRequestUIDs = new List<Guid>();

		/// <summary>
		/// Returns true when the UID was seen; otherwise records it and returns false. The list is
		/// trimmed to 100 entries, so a UID is forgotten after 100 later distinct UIDs and would
		/// then count as new.
		/// </summary>
		private bool IsDuplicateRequest(Guid requestUID)
		{
			bool isFound = mReceivedRequestUIDs.Contains(requestUID);
			if(!isFound)
			{
				mReceivedRequestUIDs.Add(requestUID);
				if(mReceivedRequestUIDs.Count > SleepBetweenFailedSend) // just some constant so list doesn't grow forever.
					mReceivedRequestUIDs.RemoveAt(0);
			}
			return isFound;
		}

		private void ReceiveThreadProc()
		{
			// Dequeued at once, unlike the send side, since each received request is handled a
			// single time whether it succeeds or throws.
			IRequest request = mReceiveQueue.WaitDequeue() as IRequest;
			while(request != null && !mIsReceiveShutDown)
			{
				try
				{
					if (IsDuplicateRequest(request.UID))
					{
						LogManager.Log(Level.NetworkDebug, "Received Duplicate Request.UID={0}, ignored", request.UID);
						// The continue still runs the finally block, which fetches the next
						// request.
						continue;
					}
					if (LogManager.IsRequestLoggingEnabled)
					{
						LogManager.Log(Level.NetworkRequest, "Received Request.UID={0}", request.UID);
					}
					this.ReceiveInbound(request);
				}
				catch(Exception ex)
				{
					LogManager.Log(ex);
				}
				finally
				{
					request = null;
					request = mReceiveQueue.WaitDequeue() as IRequest;
				}
			}
		}

		private void RegisterConsumersWithNetworkServer(IRequestConsumer[] consumers)
		{
			// Registration request addressed to this client's own UID; a type listed by several
			// consumers is sent once, and a consumer returning null adds nothing.
			IRequest request = new Request(this.ClientUID, "RegisterRemoteConsumerRequest", false, null, new Guid[] { this.ClientUID }, null, null);
			ArrayList typeList = new ArrayList();
			foreach(IRequestConsumer consumer in consumers)
			{
				string[] arrTypes = consumer.GetTypesConsumed();
				if(arrTypes != null)
					foreach(string consumedType in arrTypes)
						if( !typeList.Contains(consumedType) )
							typeList.Add(consumedType);
			}
				
			request.AppendDataValue("TypesConsumed", typeList.ToArray(typeof(string)));
			request.AppendDataValue("UserInfo", NetworkUserInfo.GetNetworkUserInfo(this));
			this.Send(request, false);

		}

		protected override void EnqueueOutgoing(IRequest request, bool isLocal)
		{
			if (LogManager.IsRequestLoggingEnabled)
			{
				LogManager.Log(Level.NetworkRequest, "EnqueueOutgoing isLocal={0}, {1}", isLocal, request);
			}

			// Local requests skip both queues and the duplicate check and are handled on the
			// caller's thread; only remote ones reach the send thread.
			if(isLocal)
			{
				this.ReceiveInbound(request);
				return;
			}

			mSendQueue.Enqueue(request);
		}

		public override void RegisterConsumers(params IRequestConsumer[] consumers)
		{
			// A PingConsumer is appended unless the caller supplied one, so both the local and the
			// server registration include PingRequest.
			if (consumers.OfType<PingConsumer>().Count() == 0)
			{
				List<IRequestConsumer> workingConsumers = new List<IRequestConsumer>( consumers );
				workingConsumers.Add(new PingConsumer());
				consumers = workingConsumers.ToArray();
			}
			base.RegisterConsumers(consumers);
			this.RegisterConsumersWithNetworkServer(consumers);
		}

		public void Disconnect()
		{
			lock(mConnectLock)
			{
				if(this.Connected)
					mConnection.Disconnect();
			}
		}

		public override bool Connect(int timeout)
		{
			return Connect(timeout, true);
		}

		public bool Connect(int timeout, bool logConnectError)
		{
			// Returns at once without taking the lock if already connected.
			if(this.Connected)
				return true;

			lock(mConnectLock)
			{
				long timeStart = DateTime.Now.Ticks;
				// Retries every 50 ms under the lock, logging a connect error only on the first
				// attempt; with timeout 0, one failed attempt and one 50 ms sleep end the loop.
				while(!mConnection.Connect(logConnectError))
				{
					//only need to log error once.
					logConnectError = false;
					Thread.Sleep(50);
					// Ticks are 100 ns units, so dividing by TicksPerMillisecond gives elapsed
					// milliseconds.
					if((int)((DateTime.Now.Ticks - timeStart) / TimeSpan.TicksPerMillisecond) > timeout)
						break;
				}

				if(mConnection.Connected)
					LogManager.Log(Level.Information, string.Format("Connected to {0} as ({1})", mConnectionString, NetworkUserInfo.GetNetworkUserInfo(this)) );
				else
					LogManager.Log(Level.NetworkDebug, string.Format("Failed to connect to {0} as ({1})", mConnectionString, NetworkUserInfo.GetNetworkUserInfo(this)) );

				// The result is the connection state after the loop, not the last Connect return
				// value.
				return mConnection.Connected;
			}
		}
		
	}
}
