/*
 * Codes for the stages of returning a response; each second name is an alias with the same value
 * as the member above it.
 */
namespace TalvoNix.API.Data
{
	public enum ResponseStatus
	{
		ReturningResponse = 2100,
		SentToCallingClient = ReturningResponse,
		ResponseSentSuccessfully = 2200,
		SentToCallingClientSuccess = ResponseSentSuccessfully,
		ResponseSentToResponseReceiver = 2500,
		SentToResponseReceiver = ResponseSentToResponseReceiver,
		ResponseSentFailure = 2800,
		SentToCallingClientFail = ResponseSentFailure,
		ResponseSentToResponseReceiverFailure = 2900,
		SentToResponseReceiverFail = ResponseSentToResponseReceiverFailure,
	}
}
