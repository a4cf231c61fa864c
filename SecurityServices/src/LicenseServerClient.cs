// Stand-in for the licence server (the "BID-BUILD License Server" Windows service, a separate program
// that is not in this build): it holds no licence, so it refuses every request.
namespace TalvoNix.SecurityServices
{
	internal class LicenseServerClient
	{
		private readonly string mHost;
		private readonly string mPort;

		public LicenseServerClient(string host, string port)
		{
			mHost = host;
			mPort = port;
		}

		/// <summary>
		/// Asks the server for the modules of its licence; always refused.
		/// </summary>
		public bool RequestLicense(out string message)
		{
			message = string.Format("The licence server {0}:{1} refused the request: it holds no valid licence.", mHost, mPort);
			return false;
		}
	}
}
