using System;
using System.Collections.Generic;
using System.Data;
using TalvoNix.API.Common;
using TalvoNix.DataAccess;

namespace TalvoNix.API.Data
{
	/// <summary>
	/// The API server's database "HDApi": each request (RequestInfo), where its async response goes
	/// (AsyncInfo), its request and response XML (RequestResponseStorage) and every status it passed
	/// (RequestStatusHistory). The database is one DataSet kept by DataAccessManager; every change is
	/// saved at once. Lookups that fail report under DataErrorType; a failing read reports a
	/// "DATABASE ERROR", a failing write throws.
	/// </summary>
	public class HDApiDataAccess
	{
		private const string kDatabaseError = "DATABASE ERROR: {0}";

		private const string kRequestID = "RequestID";
		private const string kTimeReceived = "TimeReceived";
		private const string kProcessStatus = "ProcessStatus";
		private const string kIsAsync = "IsAsync";
		private const string kResponseStatus = "ResponseStatus";
		private const string kTimeCompleted = "TimeCompleted";
		private const string kTimeResponseSent = "TimeResponseSent";
		private const string kReturnURI = "ReturnURI";
		private const string kUsername = "Username";
		private const string kPort = "Port";
		private const string kRequestXml = "RequestXml";
		private const string kResponseXml = "ResponseXml";
		private const string kTimeChanged = "TimeChanged";

		private static readonly object mLock = new object();
		private static DataSet mDatabase;

		#region Verify

		/// <summary>
		/// Opens the database, creating it or any missing table, and saves it; throws when it cannot
		/// be read or written.
		/// </summary>
		public void VerifyHDApiDatabase()
		{
			lock (mLock)
			{
				mDatabase = null;
				SaveDatabase(GetDatabase());
			}
		}

		#endregion

		#region Requests

		public static bool IsRequestIDInDatabase(Guid requestID)
		{
			lock (mLock)
			{
				return FindRow(Constants.TableRequestInfo, requestID.ToString()) != null;
			}
		}

		/// <summary>
		/// Adds the request as received; a request with a return URI gets its AsyncInfo row. False
		/// (with DuplicateRequest) when the ID is already there.
		/// </summary>
		public static bool InsertNewRequest(string requestID, bool isAsync, string returnURI, string username, string port, out Dictionary<DataErrorType, string> errors)
		{
			errors = null;
			lock (mLock)
			{
				DataSet database = GetDatabase();
				if (FindRow(Constants.TableRequestInfo, requestID) != null)
				{
					errors = NewErrors(DataErrorType.DuplicateRequest, String.Format("Request ID {0} already exists", requestID));
					return false;
				}

				DateTime now = DateTime.Now;
				database.Tables[Constants.TableRequestInfo].Rows.Add(requestID, now, (int)ProcessStatus.RequestReceived, isAsync, DBNull.Value, DBNull.Value, DBNull.Value);
				if (!String.IsNullOrEmpty(returnURI))
				{
					database.Tables[Constants.TableAsyncInfo].Rows.Add(requestID, returnURI, username, port);
				}
				database.Tables[Constants.TableRequestResponseStorage].Rows.Add(requestID, DBNull.Value, DBNull.Value);
				AddHistory(requestID, ProcessStatus.RequestReceived, null, now);
				SaveDatabase(database);
				return true;
			}
		}

		public static void UpdateRequestXml(string requestID, string requestXml, out Dictionary<DataErrorType, string> errors)
		{
			lock (mLock)
			{
				DataRow storage = FindRow(Constants.TableRequestResponseStorage, requestID);
				errors = CheckFound(storage, requestID);
				if (storage != null)
				{
					storage[kRequestXml] = requestXml;
					SaveDatabase(GetDatabase());
				}
			}
		}

		/// <summary>
		/// Sets the final process status and the time completed and keeps the response XML.
		/// </summary>
		public static void UpdateToCompleted(string requestID, ProcessStatus status, string responseXml, out Dictionary<DataErrorType, string> errors)
		{
			lock (mLock)
			{
				DataRow info = FindRow(Constants.TableRequestInfo, requestID);
				errors = CheckFound(info, requestID);
				if (info != null)
				{
					DateTime now = DateTime.Now;
					info[kProcessStatus] = (int)status;
					info[kTimeCompleted] = now;
					DataRow storage = FindRow(Constants.TableRequestResponseStorage, requestID);
					storage[kResponseXml] = responseXml;
					AddHistory(requestID, status, null, now);
					SaveDatabase(GetDatabase());
				}
			}
		}

		public static void UpdateProcessStatus(string requestID, ProcessStatus status, out Dictionary<DataErrorType, string> errors)
		{
			lock (mLock)
			{
				DataRow info = FindRow(Constants.TableRequestInfo, requestID);
				errors = CheckFound(info, requestID);
				if (info != null)
				{
					info[kProcessStatus] = (int)status;
					AddHistory(requestID, status, null, DateTime.Now);
					SaveDatabase(GetDatabase());
				}
			}
		}

		/// <summary>
		/// Sets the response status; a response that reached the caller or the response receiver
		/// also sets the time the response was sent.
		/// </summary>
		public static void UpdateResponseStatus(string requestID, ResponseStatus status, out Dictionary<DataErrorType, string> errors)
		{
			lock (mLock)
			{
				DataRow info = FindRow(Constants.TableRequestInfo, requestID);
				errors = CheckFound(info, requestID);
				if (info != null)
				{
					DateTime now = DateTime.Now;
					info[kResponseStatus] = (int)status;
					if (status == ResponseStatus.ResponseSentSuccessfully || status == ResponseStatus.ResponseSentToResponseReceiver)
					{
						info[kTimeResponseSent] = now;
					}
					AddHistory(requestID, null, status, now);
					SaveDatabase(GetDatabase());
				}
			}
		}

		/// <summary>
		/// The request's row: [0] ID, [1] time received, [2] process status, [3] is async,
		/// [4] response status, [5] time completed, [6] time response sent.
		/// </summary>
		public static List<object[]> SelectRequestInfo(Guid requestID, out Dictionary<DataErrorType, string> errors)
		{
			return Select(requestID, false, out errors);
		}

		/// <summary>
		/// The request's row as SelectRequestInfo gives it, then [7] the request XML and [8] the
		/// response XML.
		/// </summary>
		public static List<object[]> SelectSingleRequest(Guid requestID, out Dictionary<DataErrorType, string> errors)
		{
			return Select(requestID, true, out errors);
		}

		#endregion

		#region Private

		private static List<object[]> Select(Guid requestID, bool withXml, out Dictionary<DataErrorType, string> errors)
		{
			errors = null;
			var rows = new List<object[]>();
			try
			{
				lock (mLock)
				{
					DataRow info = FindRow(Constants.TableRequestInfo, requestID.ToString());
					errors = CheckFound(info, requestID.ToString());
					if (info != null)
					{
						var values = new List<object>(info.ItemArray);
						if (withXml)
						{
							DataRow storage = FindRow(Constants.TableRequestResponseStorage, requestID.ToString());
							values.Add(storage == null ? DBNull.Value : storage[kRequestXml]);
							values.Add(storage == null ? DBNull.Value : storage[kResponseXml]);
						}
						rows.Add(values.ToArray());
					}
				}
			}
			catch (Exception ex)
			{
				errors = NewErrors(DataErrorType.UnspecifiedError, String.Format(kDatabaseError, ex.Message));
			}
			return rows;
		}

		private static Dictionary<DataErrorType, string> CheckFound(DataRow row, string requestID)
		{
			return (row == null ? NewErrors(DataErrorType.RequestIDNotFound, String.Format("Request ID {0} not found", requestID)) : null);
		}

		private static Dictionary<DataErrorType, string> NewErrors(DataErrorType type, string message)
		{
			return new Dictionary<DataErrorType, string> { { type, message } };
		}

		private static DataRow FindRow(string tableName, string requestID)
		{
			return GetDatabase().Tables[tableName].Rows.Find(requestID);
		}

		private static void AddHistory(string requestID, ProcessStatus? processStatus, ResponseStatus? responseStatus, DateTime time)
		{
			GetDatabase().Tables[Constants.TableRequestStatusHistory].Rows.Add(requestID, time,
				processStatus.HasValue ? (object)(int)processStatus.Value : DBNull.Value,
				responseStatus.HasValue ? (object)(int)responseStatus.Value : DBNull.Value);
		}

		/// <summary>
		/// The database as loaded once from its file (or made new), with every table it needs.
		/// </summary>
		private static DataSet GetDatabase()
		{
			if (mDatabase == null)
			{
				DataSet database = DataAccessManager.LoadDataSet(Constants.HDApiDbName) ?? new DataSet(Constants.HDApiDbName);
				AddTable(database, Constants.TableRequestInfo, true,
					kRequestID, typeof(string), kTimeReceived, typeof(DateTime), kProcessStatus, typeof(int), kIsAsync, typeof(bool),
					kResponseStatus, typeof(int), kTimeCompleted, typeof(DateTime), kTimeResponseSent, typeof(DateTime));
				AddTable(database, Constants.TableAsyncInfo, true,
					kRequestID, typeof(string), kReturnURI, typeof(string), kUsername, typeof(string), kPort, typeof(string));
				AddTable(database, Constants.TableRequestResponseStorage, true,
					kRequestID, typeof(string), kRequestXml, typeof(string), kResponseXml, typeof(string));
				AddTable(database, Constants.TableRequestStatusHistory, false,
					kRequestID, typeof(string), kTimeChanged, typeof(DateTime), kProcessStatus, typeof(int), kResponseStatus, typeof(int));
				mDatabase = database;
			}
			return mDatabase;
		}

		/// <summary>
		/// Adds the table (columns given as name, type pairs) unless the loaded database holds it.
		/// </summary>
		private static void AddTable(DataSet database, string tableName, bool isKeyedByRequestID, params object[] columns)
		{
			DataTable table = database.Tables[tableName];
			if (table == null)
			{
				table = database.Tables.Add(tableName);
				for (int i = 0; i < columns.Length; i += 2)
				{
					table.Columns.Add((string)columns[i], (Type)columns[i + 1]);
				}
			}
			if (isKeyedByRequestID && table.PrimaryKey.Length == 0)
			{
				table.PrimaryKey = new[] { table.Columns[kRequestID] };
			}
		}

		private static void SaveDatabase(DataSet database)
		{
			DataAccessManager.SaveDataSet(database);
		}

		#endregion
	}
}
