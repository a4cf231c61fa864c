/*
 * String constants for a log entry's status; InMemorySAPLogger sets Initialize on insert and Error
 * on failure, and its date query matches status filters against these exact strings.
 */
namespace TalvoNix.SAPWebServices.Common.Logging
{
    public class ValidLogStatuses
    {
        public const string Initialize = "INITIALIZE";
        public const string Queued = "QUEUED";
        public const string Sent = "SENT";
        public const string SendingToSAP = "SENDING TO SAP";
        public const string Error = "ERROR";
        public const string Success = "SUCCESS";
        public const string Processeing = "HD PROCESSING";
        public const string Cancelled = "CANCELLED";
        public const string Bypassed = "BYPASSED";
    }
}
