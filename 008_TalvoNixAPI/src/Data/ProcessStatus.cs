namespace TalvoNix.API.Data
{
	/// <summary>
	/// Values rise along the processing order, ending with Completed or Error.
	/// </summary>
	public enum ProcessStatus
	{
		RequestReceived = 1100,
		Queued = 1125,
		SavedToDatabase = 1200,
		SendingToHDServer = 1400,
		Processing = SendingToHDServer,
		Completed = 1800,
		Error = 1900,
		CompletedWithErrors = Error,
	}
}
