/*
 * Error codes for data requests, each with a fixed integer value.
 */
namespace TalvoNix.API.Data
{
	public enum DataErrorType
	{
		DuplicateRequest = 133,
		RequestIDNotFound = 203,
		UnspecifiedError = 903,
	}
}
