using System;

namespace TalvoNix.NetworkServices.Common
{
	public interface IServerProxy
	{
		Guid ClientUID { get; }

		/// <summary>Sends the request and waits for its response; returns the response's Data.</summary>
		object Send(IRequest request, bool isLocal);

		object Send(IRequest request, bool isLocal, int timeoutMilliseconds);
	}
}
