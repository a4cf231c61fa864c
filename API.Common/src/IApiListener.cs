/*
 * Common contract for the TCP, HttpListener and ASP.NET listeners: the handler and context given
 * by ReceiveComplete go back unchanged to Send.
 */
namespace TalvoNix.API.Common
{
	public delegate void LoggingRequestedHandler(bool isDebug, string message, params object[] stringParams);

	public interface IApiListener
	{
		event LoggingRequestedHandler LoggingRequested;
		event ReceiveCompleteHandler ReceiveComplete;

		Protocol SupportedProtocol { get; }

		void StartListening();
		void StopListening();

		void Send(object handler, object context, string data);
	}

	public delegate void ReceiveCompleteHandler(IApiListener listener, object handler, object context, string data);

	public enum Protocol
	{
		Tcp = 1,
		/// <summary>
		/// Socket and NetTcp alias Tcp (1); Http is 2 and AspNetHttp 3.
		/// </summary>
		Socket = Tcp,
		NetTcp = Tcp,
		Http,
		AspNetHttp,
		AspNet = AspNetHttp
	}
}
