using System;

namespace TalvoNix.NetworkServices.Common
{
	public interface IRequestConsumer
	{
		Guid UID { get; }
		bool IsConnected { get; }
		string[] GetTypesConsumed();
		void Enqueue(IRequest request);
		void ReleaseWait(IRequest request);
		void Shutdown(int timeout);
	}

	public interface IRequestCount
	{
		int RequestCount { get; }
	}
}
