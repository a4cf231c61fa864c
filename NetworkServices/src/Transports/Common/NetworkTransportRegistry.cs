using System;
using System.Collections.Generic;
using TalvoNix.NetworkServices.Transports.Tcp;

namespace TalvoNix.NetworkServices.Transports.Common
{
	/// <summary>
	/// Picks the client connection for a connection string's protocol.
	/// </summary>
	public static class NetworkTransportRegistry
	{
		private static readonly Dictionary<string, Func<Guid, ConnectionString, ClientEvents, IConnectionToServer>> mClientConnectionFactories =
			new Dictionary<string, Func<Guid, ConnectionString, ClientEvents, IConnectionToServer>>(StringComparer.OrdinalIgnoreCase)
			{
				{ "tcp", (clientUid, connectionString, clientEvents) => new TcpClientConnection(clientUid, connectionString, clientEvents) },
			};

		public static IConnectionToServer CreateClientConnection(Guid clientUid, ConnectionString connectionString, ClientEvents clientEvents)
		{
			Func<Guid, ConnectionString, ClientEvents, IConnectionToServer> factory;
			if (!mClientConnectionFactories.TryGetValue(connectionString.Protocol, out factory))
			{
				throw new NotSupportedException(String.Format("No network transport for protocol '{0}' ({1}).", connectionString.Protocol, connectionString));
			}
			return factory(clientUid, connectionString, clientEvents);
		}
	}
}
