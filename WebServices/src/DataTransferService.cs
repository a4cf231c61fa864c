using System;
using System.Collections.Generic;

namespace TalvoNix.WebServices
{
	/// <summary>
	/// The job data service: reads and writes a job's objects as data contracts. Its work is done by
	/// the business objects of the job-costing parts (cost items, tracking items, pay items, ...),
	/// which are not in this build yet, so every operation refuses with NotSupportedException until
	/// they join; callers report the failure on their interface log entry.
	/// </summary>
	public class DataTransferService
	{
		private const string kNotInBuild = "The job data service needs the business objects of the job-costing parts, which are not in this build: {0} of job {1} can't be done.";

		public JobData GetObjectsByKey(string jobCode, string contractObjectType, ObjectReference key, ref List<NameValuePair> transactionMetadata, NameValuePair[] options)
		{
			throw new NotSupportedException(string.Format(kNotInBuild, "GetObjectsByKey " + contractObjectType, jobCode));
		}

		public void InsertObjects(string jobCode, DataContractObject[] objects, List<DataContractObject> referencedData, ref List<NameValuePair> transactionMetadata, NameValuePair[] options)
		{
			throw new NotSupportedException(string.Format(kNotInBuild, "InsertObjects", jobCode));
		}

		public void InsertOrUpdateObjects(string jobCode, DataContractObject[] objects, List<DataContractObject> referencedData, ref List<NameValuePair> transactionMetadata, NameValuePair[] options)
		{
			throw new NotSupportedException(string.Format(kNotInBuild, "InsertOrUpdateObjects", jobCode));
		}

		public void UpdateObjects(string jobCode, DataContractObject[] objects, List<DataContractObject> referencedData, ref List<NameValuePair> transactionMetadata, NameValuePair[] options)
		{
			throw new NotSupportedException(string.Format(kNotInBuild, "UpdateObjects", jobCode));
		}

		public void DeleteObjects(string jobCode, DataContractObject[] objects, ref List<NameValuePair> transactionMetadata, NameValuePair[] options)
		{
			throw new NotSupportedException(string.Format(kNotInBuild, "DeleteObjects", jobCode));
		}
	}
}
