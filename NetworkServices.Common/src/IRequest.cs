using System;

namespace TalvoNix.NetworkServices.Common
{
	public delegate void ResponseEventHandler(Guid responseUid, IRequest response, object result);

	public delegate void AsyncResponseEventHandler(object context, object result);

	/// <summary>
	/// A message routed by type, by recipient UID or by job. A response carries the ResponseUID of
	/// the request it answers, so its UID and ResponseUID differ.
	/// </summary>
	public interface IRequest
	{
		string Type { get; }
		Guid UID { get; }
		Guid ResponseUID { get; }
		Guid SenderUID { get; set; }
		bool IsInstantResponse { get; }
		bool IsWaitingForData { get; set; }
		ResponseEventHandler ProcessedHandler { get; set; }
		object Data { get; set; }
		Guid[] RecipientUIDs { get; }
		Guid[] JobsAffected { get; }

		IRequest CreateResponse(string type);
		void AppendDataValue(string key, object value);
		object GetDataValue(string key);
	}
}
