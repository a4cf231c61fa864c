using System.ServiceModel;

namespace SOAIntegrationService
{
	/// <summary>
	/// The SOA integration server's service (outside this product): exports a job's estimate through
	/// the named interface.
	/// </summary>
	[ServiceContract]
	public interface ISOAIntegrationService
	{
		[OperationContract]
		void ExportEstimate(string jobCode, string interfaceName);
	}

	/// <summary>A client of the service at the endpoint for ISOAIntegrationService in the program's .config.</summary>
	public class SOAIntegrationServiceClient : ClientBase<ISOAIntegrationService>, ISOAIntegrationService
	{
		public void ExportEstimate(string jobCode, string interfaceName)
		{
			Channel.ExportEstimate(jobCode, interfaceName);
		}
	}
}
