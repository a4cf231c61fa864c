using System;
using System.Collections;
using System.Text;

namespace TalvoNix.NetworkServices.Common
{
	/// <summary>
	/// The request that travels between proxies, the server processor and consumers. Recipients pick
	/// the consumers (null: every consumer of the type); the response recipients become the
	/// recipients of the response made by CreateResponse. Data values live in a Hashtable held as Data.
	/// </summary>
	[Serializable]
	public class Request : IRequest
	{
		#region Instance Fields

		private Guid mUID = Guid.NewGuid();
		private Guid mResponseUID;
		private Guid mSenderUID;
		private string mType;
		private bool mIsInstantResponse;
		private volatile bool mIsWaitingForData;
		private Guid[] mRecipientUIDs;
		private Guid[] mResponseRecipientUIDs;
		private Guid[] mJobsAffected;
		private Guid[] mJobsMutated;
		private object mData;
		private Hashtable mTags;
		private DateTime mExecutionStart;
		private TimeSpan mExecutionTime;

		[NonSerialized]
		private ResponseEventHandler mProcessedHandler;

		#endregion

		#region Constructors

		public Request(Guid senderUID, string type, bool isInstantResponse, Guid[] recipientUIDs)
			: this(senderUID, type, isInstantResponse, recipientUIDs, null, null, null)
		{
		}

		public Request(Guid senderUID, string type, bool isInstantResponse, Guid[] recipientUIDs, Guid[] responseRecipientUIDs)
			: this(senderUID, type, isInstantResponse, recipientUIDs, responseRecipientUIDs, null, null)
		{
		}

		public Request(Guid senderUID, string type, bool isInstantResponse, Guid[] recipientUIDs, Guid[] responseRecipientUIDs, Guid[] jobsAffected, Guid[] jobsMutated)
		{
			mResponseUID = mUID;
			mSenderUID = senderUID;
			mType = type;
			mIsInstantResponse = isInstantResponse;
			mRecipientUIDs = recipientUIDs;
			mResponseRecipientUIDs = responseRecipientUIDs;
			mJobsAffected = jobsAffected;
			mJobsMutated = jobsMutated;
		}

		#endregion

		#region IRequest Members

		public string Type
		{
			get { return mType; }
		}

		public Guid UID
		{
			get { return mUID; }
		}

		public Guid ResponseUID
		{
			get { return mResponseUID; }
		}

		public Guid SenderUID
		{
			get { return mSenderUID; }
			set { mSenderUID = value; }
		}

		public bool IsInstantResponse
		{
			get { return mIsInstantResponse; }
		}

		public bool IsWaitingForData
		{
			get { return mIsWaitingForData; }
			set { mIsWaitingForData = value; }
		}

		public ResponseEventHandler ProcessedHandler
		{
			get { return mProcessedHandler; }
			set { mProcessedHandler = value; }
		}

		public object Data
		{
			get { return mData; }
			set { mData = value; }
		}

		public Guid[] RecipientUIDs
		{
			get { return mRecipientUIDs; }
		}

		public Guid[] JobsAffected
		{
			get { return mJobsAffected; }
		}

		/// <summary>
		/// The response answers this request (same ResponseUID), goes to this request's response
		/// recipients and concerns the same jobs.
		/// </summary>
		public IRequest CreateResponse(string type)
		{
			Request response = new Request(Guid.Empty, type, false, mResponseRecipientUIDs, null, mJobsAffected, null);
			response.mResponseUID = mResponseUID;
			return response;
		}

		public void AppendDataValue(string key, object value)
		{
			if (mData == null)
			{
				mData = new Hashtable();
			}
			((Hashtable)mData)[key] = value;
		}

		public object GetDataValue(string key)
		{
			Hashtable values = mData as Hashtable;
			return (values == null) ? null : values[key];
		}

		#endregion

		#region Diagnostics

		public void SetTagValue(string key, object value)
		{
			if (mTags == null)
			{
				mTags = new Hashtable();
			}
			mTags[key] = value;
		}

		public void StartExecutionTimer()
		{
			mExecutionStart = DateTime.Now;
		}

		public void StopExecutionTimer()
		{
			mExecutionTime = DateTime.Now - mExecutionStart;
		}

		#endregion

		#region Override

		public override string ToString()
		{
			StringBuilder text = new StringBuilder();
			text.AppendFormat("Request Type={0} UID={1} ResponseUID={2} SenderUID={3}", mType, mUID, mResponseUID, mSenderUID);
			AppendUids(text, "RecipientUIDs", mRecipientUIDs);
			AppendUids(text, "ResponseRecipientUIDs", mResponseRecipientUIDs);
			AppendUids(text, "JobsAffected", mJobsAffected);
			AppendUids(text, "JobsMutated", mJobsMutated);
			if (mExecutionStart != DateTime.MinValue)
			{
				text.AppendFormat(" Started={0:HH:mm:ss.fff} ExecutionTime={1}", mExecutionStart, mExecutionTime);
			}
			if (mTags != null)
			{
				foreach (DictionaryEntry tag in mTags)
				{
					text.AppendFormat("{0}{1}={2}", Environment.NewLine, tag.Key, tag.Value);
				}
			}
			return text.ToString();
		}

		private static void AppendUids(StringBuilder text, string name, Guid[] uids)
		{
			if (uids != null)
			{
				text.AppendFormat(" {0}=[{1}]", name, String.Join(", ", Array.ConvertAll(uids, uid => uid.ToString())));
			}
		}

		#endregion
	}
}
