using System;
using TalvoNix.CommonLogging;
using static TalvoNix.CommonStrings.Tokens;

namespace TalvoNix.NetworkServices.Common
{
	/// <summary>
	/// Writes a request's identity into a dependency's telemetry properties, under the key names of
	/// Tokens.RequestTelemetryLoggingKeys. It sits here rather than beside HDMethodDependencyLogger
	/// because the core library does not know IRequest.
	/// </summary>
	public static class HDMethodDependencyLoggerExtensions
	{
		/// <param name="isResponse">true: the request is the response of the traced work.</param>
		public static void AddCustomRequestTelemetry(this HDMethodDependencyLogger dependency, IRequest request, bool isResponse = true)
		{
			if (isResponse)
			{
				dependency.CustomProperties[RequestTelemetryLoggingKeys.ResponseInfoKey] = request.ToString();
				return;
			}

			dependency.CustomProperties[RequestTelemetryLoggingKeys.RequestUIDKey] = request.UID;
			dependency.CustomProperties[RequestTelemetryLoggingKeys.RequestOrigUIDKey] = request.ResponseUID;
			dependency.CustomProperties[RequestTelemetryLoggingKeys.RequestTypeKey] = request.Type;
			dependency.CustomProperties[RequestTelemetryLoggingKeys.RequestInfoKey] = request.ToString();
		}
	}
}
