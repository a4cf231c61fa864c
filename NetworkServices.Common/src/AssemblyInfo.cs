using System.Runtime.CompilerServices;

// LocalConsumerProxy (TalvoNix.NetworkServices) hands inbound requests to BaseServerProxy.ReceiveInbound.
[assembly: InternalsVisibleTo("TalvoNix.NetworkServices")]
