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
		// Declared before Error, so the stored value reads back (ToString) as the status the API answers.
		CompletedWithErrors = 1900,
		Error = 1900,
	}
}
