using System.ServiceModel;
using TalvoNix.NetworkServices.Common;
using TalvoNix.PluginServices;
using TalvoNix.UtilityServices.Configuration;

namespace SOAIntegrationService
{
	/// <summary>
	/// Consumes the requests whose type is ISOAIntegrationService's name (ServerPlugin sends them with
	/// a WorkRequest naming the operation) and runs them on a client of the service, at the endpoint
	/// the program's .config names. Loaded beside ServerPlugin, under the same rule.
	/// </summary>
	public class SOAIntegrationServiceConsumer : BaseRequestConsumer, IPluginRequestConsumer
	{
		private const string kResponseType = "SOAIntegrationServiceResponse";

		public SOAIntegrationServiceConsumer() : base(ThreadingModel.MultiThreaded)
		{
		}

		IRequestConsumer[] IPluginRequestConsumer.Load()
		{
			return (PluginManager.PluginFolder == PluginManager.ServerPluginFolder || AppConfiguration.Instance.IsStandaloneDeployment) ? new IRequestConsumer[]
			{
				this
			} : null;
		}

		public override string[] GetTypesConsumed()
		{
			return new[]
			{
				typeof(ISOAIntegrationService).FullName
			};
		}

		protected override bool ProcessRequest(IRequest request, out IRequest response, out object result)
		{
			response = request.CreateResponse(kResponseType);
			WorkRequest workRequest = (WorkRequest)request.Data;
			SOAIntegrationServiceClient client = new SOAIntegrationServiceClient();
			try
			{
				workRequest.SetTarget(client);
				response.Data = result = workRequest.Invoke();
			}
			finally
			{
				if (client.State == CommunicationState.Faulted)
				{
					client.Abort();
				}
				else
				{
					client.Close();
				}
			}
			return true;
		}
	}
}
