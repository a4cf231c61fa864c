namespace TalvoNix.API.Data
{
	/// <summary>
	/// Values rise along the delivery order; failure codes sit above the matching success codes.
	/// </summary>
	public enum ResponseStatus
	{
		ReturningResponse = 2100,
		ResponseSentSuccessfully = 2200,
		ResponseSentToResponseReceiver = 2500,
		ResponseSentFailure = 2800,
		ResponseSentToResponseReceiverFailure = 2900,
	}
}
