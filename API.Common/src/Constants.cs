/*
 * Names of the database, filegroup, file and tables for request, async, storage and status-history
 * records, shared as string constants.
 */
namespace TalvoNix.API.Common
{
	public static class Constants
	{
		public const string HDApiDbName = "HDApi";
		public const string HDApiFileGroup2 = "HDApiFileGroup2";
		public const string HDApiFile2 = "HDApiFile2";
		public const string TableRequestInfo = "RequestInfo";
		public const string TableAsyncInfo = "AsyncInfo";
		public const string TableRequestResponseStorage = "RequestResponseStorage";
		public const string TableRequestStatusHistory = "RequestStatusHistory";
	}
}
