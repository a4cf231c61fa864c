using System;
using TalvoNix.NetworkServices.Common;

namespace TalvoNix.NetworkServices.Transports.Common
{
	public delegate void ConnectionLostEventHandler(IConnection sender, string msg, int timeDisconnectedMilliseconds, ref bool retry, ref int timeoutMilliseconds);
	public delegate void ReceiveDataEventHandler(IConnection sender, IRequest request);
	public delegate void ReconnectCompleteEventHandler(IConnection sender, bool reconnectSuccessful);

	/// <summary>
	/// One end of a connection that carries requests.
	/// </summary>
	public interface IConnection
	{
		bool Connected { get; }

		/// <summary>Returns false when the request could not be written (not connected or the write failed).</summary>
		bool Send(IRequest request);

		void Disconnect();
	}

	public interface IConnectionToServer : IConnection
	{
		bool Connect(bool logConnectError);
	}

	/// <summary>
	/// What a client connection reports to its owner. On a lost connection the handler may clear
	/// retry or change how long reconnecting is tried.
	/// </summary>
	public class ClientEvents
	{
		public ConnectionLostEventHandler onConnectionLost;
		public ReceiveDataEventHandler onReceiveData;
		public ReconnectCompleteEventHandler onReconnectComplete;
	}

	/// <summary>
	/// "tcp://host:port" or "host:port" (tcp is the default protocol).
	/// </summary>
	public class ConnectionString
	{
		private string mText;
		private string mProtocol;
		private string mHost;
		private int mPort;

		public ConnectionString(string text)
		{
			mText = text;
			string rest = text.Trim();
			int schemeEnd = rest.IndexOf("://", StringComparison.Ordinal);
			mProtocol = (schemeEnd < 0) ? "tcp" : rest.Substring(0, schemeEnd).ToLowerInvariant();
			if (schemeEnd >= 0)
			{
				rest = rest.Substring(schemeEnd + 3);
			}
			int portStart = rest.LastIndexOf(':');
			if (portStart <= 0 || !int.TryParse(rest.Substring(portStart + 1).TrimEnd('/'), out mPort))
			{
				throw new FormatException(String.Format("'{0}' is not a connection string of the form [protocol://]host:port.", text));
			}
			mHost = rest.Substring(0, portStart);
		}

		public string Protocol
		{
			get { return mProtocol; }
		}

		public string Host
		{
			get { return mHost; }
		}

		public int Port
		{
			get { return mPort; }
		}

		public override string ToString()
		{
			return mText;
		}
	}
}
