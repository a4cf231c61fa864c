/*
 * Handles "SOAIntegrationRequest" messages by running the named method of the carried WorkRequest
 * against this plugin instance. The static constructor runs once per process: it records whether
 * the integration is configured and enabled, and writes default settings when it is not. Most
 * calls are run synchronously and their result is placed in the response. SubmitIntegrationRequest
 * is queued on the thread pool and answered at once with null; it forwards the job code and
 * interface name to the server proxy as an ExportEstimate call. The remaining public methods read
 * the SOAIntegration section through ConfigurationManager.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using System.Threading;
using TalvoNix.JobServices;
using TalvoNix.NetworkServices.Common;
using TalvoNix.PluginServices;
using TalvoNix.UtilityServices.Configuration;
using TalvoNix.WebServices;
using SOAIntegrationService;

namespace SOAIntegrationServerPlugin
{
	public class ServerPlugin : BaseRequestConsumer, IPluginRequestConsumer
	{
		public const string RequestType = "SOAIntegrationRequest";
		public const string ResponseType = "SOAIntegrationResponse";
		/// <summary>
		/// This is set only in the static constructor and not re-read, so it reflects the state
		/// before any defaults were written.
		/// </summary>
		private static bool IsConfigured;

		public ServerPlugin() : base(ThreadingModel.NewThread)
		{
		}
		
		/// <summary>
		/// Exceptions are logged rather than rethrown so the type still loads; if the check itself
		/// threw, IsConfigured stays false.
		/// </summary>
		static ServerPlugin()
		{
			try
			{
				IsConfigured = DefaultConfiguration.IntegrationIsConfigured();
				if (!IsConfigured)
				{
					DefaultConfiguration.ConfigureIntegrationWithDefaults();
				}
			}
			catch (Exception exception)
			{
				LogManager.Log(Level.Error, InitializationExceptionToMessage(exception), null);
			}
		}

		private static string InitializationExceptionToMessage(Exception exception)
		{
			return string.Format("The SOA Server Plugin failed to initialize.\r\n{0}\r\n{1}", exception.Message, exception.StackTrace);
		}

		IRequestConsumer[] IPluginRequestConsumer.Load()
		{
			// An instance is offered only in the server plugin folder or in a standalone
			// deployment; otherwise null is returned.
			return (PluginManager.PluginFolder == "Plugins-Server" || AppConfiguration.Instance.IsStandaloneDeployment) ? new IRequestConsumer[]
			{
				new ServerPlugin()
			} : null;
		}

		public override string[] GetTypesConsumed()
		{
			return new[]
			{
				RequestType
			};
		}

		protected override bool ProcessRequest(IRequest request, out IRequest response, out object result)
		{
			response = request.CreateResponse(ResponseType);
			var workRequest = (WorkRequest) request.Data;
			// Binding the target lets Invoke call the method named by MethodName on this instance.
			workRequest.SetTarget(this);

			if (workRequest.MethodName == nameof(SubmitIntegrationRequest))
			{
				response.Data = result = null;
				// Exceptions are caught and logged because an unhandled exception on a thread-pool
				// thread would end the process.
				ThreadPool.QueueUserWorkItem(state =>
				{
					try
					{
						workRequest.Invoke();
					}
					catch(Exception exception)
					{
						LogManager.Log(Level.Error, exception);
					}
				});
			}
			else
			{
				response.Data = result = workRequest.Invoke();	
			}
			
			// The response has already been built, so true is returned on both paths.
			return true;
		}

		public bool IsSOAIntegrationEnabled()
		{
			return IsConfigured;
		}
		
		public Dictionary<string, Dictionary<string, string>> GetUserInterfaceConfiguration()
		{
			// ToDictionary throws if two interfaces share a name.
			return GetInterfaceConfiguration().ToDictionary(element => element.Name,
			element => new Dictionary<string, string>
			{
					{"InterfaceName", element.Name},
					{"MenuItemCaption", element.UserInterface.MenuItem.Caption},
					{"MenuItemLocation", element.UserInterface.MenuItem.Location},
					{"SubmissionMessage", element.UserInterface.SubmissionMessage.Value},
					{"ConfirmationMessageText", element.UserInterface.ConfirmationMessage.Text},
					{"ConfirmationMessageTitle", element.UserInterface.ConfirmationMessage.Title}
			});
		}

		public Dictionary<string, List<string>> GetValidationMethodConfiguration()
		{
			return GetInterfaceConfiguration().ToDictionary(element => element.Name,
			element => element.ValidationMethods.Cast<ValidationMethodElement>().Select(method => method.Assembly + "|" + method.QualifiedType + "|" + method.Method).ToList());
		}

		public IEnumerable<InterfaceElement> GetInterfaceConfiguration()
		{
			var section = ConfigurationManager.GetSection("SOAIntegration") as SOAIntegrationSection;
			return section.Interfaces.Cast<InterfaceElement>();
		}

		public string[] GetRelationshipsToIncludeInline(string interfaceName)
		{
			// Single throws if zero or more than one interface has the given name; the same holds
			// for the in-job variant below.
			return GetInterfaceConfiguration().Single(element => element.Name == interfaceName).Relationships.Cast<RelationshipElement>().Where(element => element.IncludeInline).Select(element => element.Name).ToArray();
		}

		public string[] GetRelationshipsToIncludeInJob(string interfaceName)
		{
			return GetInterfaceConfiguration().Single(element => element.Name == interfaceName).Relationships.Cast<RelationshipElement>().Where(element => element.IncludeInJob).Select(element => element.Name).ToArray();
		}

		public void SubmitIntegrationRequest(string jobCode, string interfaceName)
		{
			SendRequest(nameof(ISOAIntegrationService.ExportEstimate), new object[]
			{
				jobCode,
				interfaceName
			});
		}

		private static object SendRequest(string methodName, object[] args)
		{
			var proxy = BusinessObjectFactory.ServerProxy;
			// The request is addressed by the full type name of ISOAIntegrationService. The method
			// name and arguments are wrapped in a WorkRequest, the same shape ProcessRequest
			// unpacks.
			var request = new Request(proxy.ClientUID, typeof(ISOAIntegrationService).FullName, false, null, new[] { proxy.ClientUID }, null, null);
			request.Data = new WorkRequest(null, methodName, null, null, args);
			// SubmitIntegrationRequest discards this returned value.
			return proxy.Send(request, false);
		}
	}
}
