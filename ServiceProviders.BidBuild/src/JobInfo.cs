/*
 * Serializable data holder for a job: new-job and job-properties flags, a source job code and an
 * XML string, with no logic.
 */
using System;

namespace TalvoNix.ServiceProviders.BidBuild
{
    [Serializable]
    public class JobInfo
    {
        public JobInfo()
        {
        }

        public bool IsNewJob { get; set; }

        public bool IsJobPropertiesWork { get; set; }

        public string SourceJobCode { get; set; }

        public string Xml { get; set; }
    }
}
