using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace TalvoNix.WebServices
{
	/// <summary>
	/// A name and a value, used for transaction metadata (UserName, LogHandle, ...) and options.
	/// </summary>
	[DataContract]
	public class NameValuePair
	{
		public NameValuePair()
		{
		}

		public NameValuePair(string name, string value)
		{
			Name = name;
			Value = value;
		}

		[DataMember]
		public string Name { get; set; }

		[DataMember]
		public string Value { get; set; }
	}

	/// <summary>
	/// The base of every object the data service moves: its ID and the reference that names it.
	/// </summary>
	[DataContract]
	[KnownType(typeof(ContactData))]
	[KnownType(typeof(ResourceData))]
	[KnownType(typeof(CostItemData))]
	[KnownType(typeof(TrackingItemData))]
	[KnownType(typeof(TrackingItemDetailData))]
	[KnownType(typeof(TrackingItemDetailExpenseData))]
	[KnownType(typeof(PayItemData))]
	[KnownType(typeof(PayRequestDetailData))]
	[KnownType(typeof(AccountUtilizationData))]
	[KnownType(typeof(AccountData))]
	[KnownType(typeof(UnitOfMeasureData))]
	public class DataContractObject
	{
		[DataMember]
		public Guid? ID { get; set; }

		[DataMember]
		public ObjectReference SelfRef { get; set; }
	}

	/// <summary>
	/// Refers to an object by its ID or by key values (e.g. Name = "USD").
	/// </summary>
	[DataContract]
	public class ObjectReference
	{
		public ObjectReference()
		{
		}

		public ObjectReference(Guid id)
		{
			ID = id;
		}

		public ObjectReference(string keyName, string keyValue)
		{
			Keys = new[] { new ObjectReferenceKey { Name = keyName, Value = keyValue } };
		}

		[DataMember]
		public Guid? ID { get; set; }

		[DataMember]
		public ObjectReferenceKey[] Keys { get; set; }
	}

	[DataContract]
	public class ObjectReferenceKey
	{
		[DataMember]
		public string Name { get; set; }

		[DataMember]
		public string Value { get; set; }
	}

	/// <summary>
	/// A job with the objects a request asked for, one list per type.
	/// </summary>
	[DataContract]
	public class JobData
	{
		[DataMember]
		public string Code { get; set; }

		[DataMember]
		public List<PayItemData> PayItems { get; set; }

		[DataMember]
		public List<PayRequestDetailData> PayRequestDetails { get; set; }

		[DataMember]
		public List<CostItemData> CostItems { get; set; }

		[DataMember]
		public List<TrackingItemData> TrackingItems { get; set; }

		[DataMember]
		public List<TrackingItemDetailData> TrackingItemDetails { get; set; }

		[DataMember]
		public List<AccountUtilizationData> AccountUtilizations { get; set; }

		[DataMember]
		public List<UnitOfMeasureData> UnitsOfMeasure { get; set; }
	}

	/// <summary>
	/// A failed request to the XML API: the request sent and the response that came back.
	/// </summary>
	[Serializable]
	public class ApiException : Exception
	{
		public ApiException(string message, string request, string response)
			: base(message)
		{
			Request = request;
			Response = response;
		}

		public string Request { get; private set; }

		public string Response { get; private set; }
	}
}
