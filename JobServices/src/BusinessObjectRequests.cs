using System;
using System.Collections;
using System.Collections.Generic;
using TalvoNix.NetworkServices.Common;
using TalvoNix.UserInterface;

namespace TalvoNix.JobServices
{
	/// <summary>
	/// A request to the business-object thread; it knows when it was made.
	/// </summary>
	public class BusinessObjectRequest : Request
	{
		public BusinessObjectRequest(string type, bool isInstantResponse, Guid[] recipientUIDs, Guid[] responseRecipientUIDs, Guid[] jobsAffected, Guid[] jobsMutated)
			: base(Guid.Empty, type, isInstantResponse, recipientUIDs, responseRecipientUIDs, jobsAffected, jobsMutated)
		{
			Time = DateTime.Now;
		}

		/// <summary>When the request was made.</summary>
		public DateTime Time { get; private set; }
	}

	/// <summary>
	/// What every business-object request carries besides its work: who asked, which request it
	/// undoes (Guid.Empty for a request made by the user), and the requests that undo it.
	/// </summary>
	public interface IBusinessObjectRequestData
	{
		Guid UndoOfRequestUID { get; set; }
		bool IsUndoRequest { get; }
		BusinessObjectFactory Factory { get; }
		string UserName { get; }
		IList<IRequest> UndoRequests { get; }
	}

	public static partial class BusinessObjectRequestManager
	{
		public partial class BusinessObjectWork
		{
			private readonly List<IRequest> mUndoRequests = new List<IRequest>();
			private readonly string mUserName = Environment.UserName;

			public Guid UndoOfRequestUID { get; set; }

			public bool IsUndoRequest
			{
				get { return UndoOfRequestUID != Guid.Empty; }
			}

			/// <summary>The factory the request changes objects of; null for plain work.</summary>
			public virtual BusinessObjectFactory Factory
			{
				get { return null; }
			}

			public string UserName
			{
				get { return mUserName; }
			}

			/// <summary>The requests that take this one back, gathered while it ran.</summary>
			public IList<IRequest> UndoRequests
			{
				get { return mUndoRequests; }
			}
		}
	}

	/// <summary>
	/// Knows the request that the business-object thread is running.
	/// </summary>
	public static class BusinessObjectRequestProcessor
	{
		[ThreadStatic]
		private static BusinessObjectRequest mCurrentRequest;

		/// <summary>The request being run on this thread; null outside a request.</summary>
		public static BusinessObjectRequest CurrentRequest
		{
			get { return mCurrentRequest; }
		}

		public static IBusinessObjectRequestData CurrentRequestData
		{
			get { return (mCurrentRequest == null ? null : mCurrentRequest.Data as IBusinessObjectRequestData); }
		}

		/// <summary>Runs the request's work with the request as the current one.</summary>
		internal static object Execute(IRequest request, BusinessObjectRequestManager.BusinessObjectWork work)
		{
			BusinessObjectRequest previous = mCurrentRequest;
			mCurrentRequest = request as BusinessObjectRequest;
			try
			{
				return work.Work.Invoke();
			}
			finally
			{
				mCurrentRequest = previous;
			}
		}
	}

	/// <summary>
	/// One object's part of a column change: the object, its value before and the value proposed.
	/// </summary>
	public class ColumnChangeInfo
	{
		public Guid mBusinessObjectUID;
		public object mOriginalValue;
		public object mProposedValue;

		public ColumnChangeInfo(Guid businessObjectUID, object originalValue, object proposedValue)
		{
			mBusinessObjectUID = businessObjectUID;
			mOriginalValue = originalValue;
			mProposedValue = proposedValue;
		}
	}

	/// <summary>
	/// A change of one column of some objects of a factory, run on the business-object thread as
	/// one request. The answers the user gave before it was sent go with it.
	/// </summary>
	public class ColumnChangeRequest : BusinessObjectRequestManager.BusinessObjectWork
	{
		private readonly Job mJob;
		private readonly BusinessObjectFactory mFactory;
		private readonly Hashtable mUserResponses = new Hashtable();

		internal ColumnChangeRequest(Job job, BusinessObjectFactory factory, InputSource inputSource, string columnName, int index, ArrayList columnChangeInfos)
		{
			mJob = job;
			mFactory = factory;
			InputSource = inputSource;
			ColumnName = columnName;
			Index = index;
			ColumnChangeInfos = columnChangeInfos;
			TaskName = columnName;
			Work = new WorkRequest(this, "Apply");
		}

		public Job Job
		{
			get { return mJob; }
		}

		public override BusinessObjectFactory Factory
		{
			get { return mFactory; }
		}

		public InputSource InputSource { get; private set; }
		public string ColumnName { get; private set; }
		public int Index { get; private set; }
		public ArrayList ColumnChangeInfos { get; private set; }

		/// <summary>The name of the column the change writes (an indexed column's name carries its index).</summary>
		public string GetColumnName(ColumnChangeInfo changeInfo)
		{
			return (Index < 0 ? ColumnName : ColumnName + Index);
		}

		public void SetUserResponse(string responseCode, object value)
		{
			mUserResponses[responseCode] = value;
		}

		public object GetUserResponse(string responseCode)
		{
			return mUserResponses[responseCode];
		}

		private bool Apply()
		{
			return mFactory.ApplyColumnChange(this);
		}
	}

	/// <summary>An error of the business objects; the message is for the user.</summary>
	public class BusinessObjectException : Exception
	{
		public BusinessObjectException(string message)
			: base(message)
		{
		}

		public BusinessObjectException(string message, string detailedMessage)
			: base(message)
		{
			DetailedMessage = detailedMessage;
		}

		public string DetailedMessage { get; private set; }
	}

	public abstract partial class BusinessObjectFactory
	{
		private const string kColumnChangeRequestType = "ColumnChange";

		/// <summary>The request that the business-object thread runs; null outside a request.</summary>
		public static BusinessObjectRequest CurrentRequest
		{
			get { return BusinessObjectRequestProcessor.CurrentRequest; }
		}

		public static IBusinessObjectRequestData CurrentBusinessRequest
		{
			get { return BusinessObjectRequestProcessor.CurrentRequestData; }
		}

		/// <summary>The column change being run; null when the current request is other work.</summary>
		public static ColumnChangeRequest CurrentColumnChangeRequest
		{
			get { return BusinessObjectRequestProcessor.CurrentRequestData as ColumnChangeRequest; }
		}

		/// <summary>The answer the user gave for the code before the current column change was sent.</summary>
		public static object GetUserResponse(string responseCode)
		{
			ColumnChangeRequest request = CurrentColumnChangeRequest;
			return (request == null ? null : request.GetUserResponse(responseCode));
		}

		/// <summary>
		/// Asks the user, before a column change is sent, what the change needs to know; the answers go
		/// with the request (SetUserResponse).
		/// </summary>
		protected virtual void GetUserResponsesEx(ColumnChangeRequest request)
		{
		}

		/// <summary>
		/// Changes the column of the objects that the change infos name to their proposed values, on the
		/// business-object thread, with the rules of typed input (PreProcessDataColumnEvents, then each
		/// object's PreProcessDataColumnEvent). false when the factory's rules stopped the change;
		/// an object's refusal throws a BusinessObjectException with its reason. The request
		/// belongs to parentRequest when one is given (its undo steps go there too).
		/// </summary>
		public bool RequestColumnChange(Job job, InputSource inputSource, string columnName, int index, ArrayList columnChangeInfos, bool wait, IRequest parentRequest)
		{
			if (!PreProcessDataColumnEvents(job, columnName, columnChangeInfos))
			{
				return false;
			}

			ColumnChangeRequest data = new ColumnChangeRequest(job, this, inputSource, columnName, index, columnChangeInfos);
			IBusinessObjectRequestData parentData = (parentRequest == null ? null : parentRequest.Data as IBusinessObjectRequestData);
			if (parentData != null)
			{
				data.UndoOfRequestUID = parentData.UndoOfRequestUID;
			}
			if (!IsBusinessObjectThread)
			{
				GetUserResponsesEx(data);
			}

			Job[] jobs = new Job[] { job };
			BusinessObjectRequest request = new BusinessObjectRequest(kColumnChangeRequestType, false, null, null,
				Array.ConvertAll(jobs, j => j.UID), Array.ConvertAll(jobs, j => j.UID));
			request.Data = data;
			object result = (IsBusinessObjectThread ? BusinessObjectRequestProcessor.Execute(request, data)
				: BusinessObjectRequestManager.SendRequestCommon(request, null, null));
			if (parentData != null)
			{
				foreach (IRequest undo in data.UndoRequests)
				{
					parentData.UndoRequests.Add(undo);
				}
			}
			return (result is bool && (bool)result);
		}

		internal bool ApplyColumnChange(ColumnChangeRequest request)
		{
			Job job = request.Job;
			ValidationResult validationResult = new ValidationResult();
			BeginBatchOperation(job);
			try
			{
				foreach (ColumnChangeInfo changeInfo in request.ColumnChangeInfos)
				{
					BusinessObject bo = GetBusinessObject(job, changeInfo.mBusinessObjectUID);
					if (bo == null || bo.IsDeleted)
					{
						continue;
					}
					string columnName = request.GetColumnName(changeInfo);
					object proposedValue = changeInfo.mProposedValue;
					if (!bo.PreProcessDataColumnEvent(columnName, request.InputSource, ref proposedValue, ref validationResult))
					{
						continue;
					}
					object oldValue = bo.GetColumnValue(columnName);
					bo.SetColumnValue(columnName, proposedValue, request.Index, true, false);
					if (!request.IsUndoRequest && bo.CanUndoColumnChangeRequest(request, changeInfo))
					{
						OnUndoCustomColumnChangeRequest(job, CurrentRequest == null ? Guid.Empty : CurrentRequest.UID, bo.UID, columnName, oldValue, proposedValue);
					}
				}
			}
			finally
			{
				EndBatchOperation(job);
			}
			if (validationResult != null && validationResult.ErrorText != null)
			{
				throw new BusinessObjectException(validationResult.ErrorText);
			}
			return true;
		}

		/// <summary>
		/// Notes, for the request being run (requestUID), the request that takes back a change of the
		/// object's column: it sets the column back from value to oldValue.
		/// </summary>
		public void OnUndoCustomColumnChangeRequest(Job job, Guid requestUID, Guid businessObjectUID, string columnName, object value, object oldValue)
		{
			ArrayList changeInfos = new ArrayList();
			changeInfos.Add(new ColumnChangeInfo(businessObjectUID, value, oldValue));
			ColumnChangeRequest data = new ColumnChangeRequest(job, this, InputSource.Script, columnName, -1, changeInfos);
			data.UndoOfRequestUID = requestUID;
			BusinessObjectRequest undoRequest = new BusinessObjectRequest(kColumnChangeRequestType, false, null, null, new Guid[] { job.UID }, new Guid[] { job.UID });
			undoRequest.Data = data;
			OnUndoCustomWorkRequest(job, requestUID, undoRequest);
		}

		/// <summary>Notes the request that takes back part of the request being run (requestUID).</summary>
		public void OnUndoCustomWorkRequest(Job job, Guid requestUID, IRequest undoRequest)
		{
			BusinessObjectRequest current = CurrentRequest;
			IBusinessObjectRequestData data = (current == null || current.UID != requestUID ? null : current.Data as IBusinessObjectRequestData);
			if (data != null)
			{
				((IBusinessObjectRequestData)undoRequest.Data).UndoOfRequestUID = requestUID;
				data.UndoRequests.Add(undoRequest);
			}
		}
	}

	public partial class BusinessObject
	{
		/// <summary>Whether a change of the column by the request may be taken back.</summary>
		public virtual bool CanUndoColumnChangeRequest(ColumnChangeRequest request, ColumnChangeInfo changeInfo)
		{
			return true;
		}
	}
}
