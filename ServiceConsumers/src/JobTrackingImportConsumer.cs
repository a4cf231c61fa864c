using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using TalvoNix.ServiceProviders.BidBuild;
using TalvoNix.ServiceProviders.Common;
using TalvoNix.WebServices;

namespace TalvoNix.ServiceConsumers.BidBuild
{
	/// <summary>
	/// The consumer of "ImportJT" requests (007's cost account detail import): applies each job's
	/// tracking details to the job's progress through the job data service and answers with a record
	/// per detail, or the error of the operation. A CreateOrUpdate detail becomes a progress entry on
	/// the tracking item its TrackingItemRef keys name (e.g. WbsCode), for its Start..End period, with
	/// its Quantity completed. A Delete detail (what "Overwrite existing entries" makes of each) first
	/// deletes the entry its ObjectRef names (keys Start, End and the tracking item's, marked
	/// Ref="TrackingItemRef"), then is entered anew.
	/// </summary>
	[HDServiceTag(kServiceType, "Estimate")]
	public class JobTrackingImportConsumer : HDServiceConsumer
	{
		private const string kServiceType = "ImportJT";
		private const string kTrackingDetail = "TrackingDetail";
		private const string kTrackingItemRef = "TrackingItemRef";
		private const string kItemNotFound = "Tracking item {0} is not in job {1}.";

		public JobTrackingImportConsumer()
		{
			RegisterCallback(kServiceType, ApplyRequest);
		}

		public override string[] ServiceTypes
		{
			get { return new[] { kServiceType }; }
		}

		private string ApplyRequest(IHDServiceRequest request, string xmlIn, string providerName, object context)
		{
			XElement jobs = new XElement("Jobs");
			foreach (XElement job in XElement.Parse(xmlIn).Elements("Jobs").Elements("Job"))
			{
				string code = (string)job.Attribute("Code");
				CompleteJobStatus status = new CompleteJobStatus();
				XElement[] replaced = job.Elements(Operation.Delete.ToString()).Elements(kTrackingDetail).ToArray();
				IEnumerable<XElement> entered = job.Elements(Operation.CreateOrUpdate.ToString()).Elements(kTrackingDetail);
				if (Apply(status, Operation.Delete, replaced, details => DeleteEntries(code, details)))
				{
					entered = entered.Concat(replaced.Where(td => td.Element(kTrackingItemRef) != null));
				}
				Apply(status, Operation.Insert, entered.ToArray(), details => InsertEntries(code, details));
				jobs.Add(new XElement("Job", new XAttribute("Code", code), status.GetXml()));
			}
			XElement root = ResponseXmlBuilder.GetRootXml();
			root.Add(jobs);
			return ResponseXmlBuilder.ToUTF8(root);
		}

		/// <summary>Runs the work on the details: a record each when it ran, else the operation's error; false on error.</summary>
		private static bool Apply(CompleteJobStatus status, Operation operation, XElement[] details, Action<XElement[]> work)
		{
			if (details.Length == 0)
			{
				return true;
			}
			try
			{
				work(details);
			}
			catch (Exception ex)
			{
				status.AddError(operation, ex.GetBaseException().Message);
				return false;
			}
			foreach (XElement td in details)
			{
				XElement reference = td.Element(kTrackingItemRef) ?? td.Element("ObjectRef");
				string keys = (reference == null ? null : string.Join(" ", reference.Elements("Key").Select(key => (string)key.Attribute("Value"))));
				status.AddRecord(operation, new Record(kTrackingDetail, Guid.Empty, null, null, keys, (string)td.Element("Start") + " - " + (string)td.Element("End")));
			}
			return true;
		}

		private static void InsertEntries(string jobCode, XElement[] details)
		{
			List<NameValuePair> metadata = new List<NameValuePair>();
			DataContractObject[] entries = details.Select(td => new TrackingItemDetailData
			{
				PeriodStart = (DateTime?)td.Element("Start"),
				PeriodEnd = (DateTime?)td.Element("End"),
				QuantitiesCompleted = new List<TrackingDetailQuantityCompleted>
				{
					new TrackingDetailQuantityCompleted { TrackingItemRef = GetReference(td.Elements(kTrackingItemRef).Elements("Key")), Quantity = (double?)td.Element("Quantity") }
				}
			}).ToArray();
			new DataTransferService().InsertObjects(jobCode, entries, new List<DataContractObject>(), ref metadata, null);
		}

		/// <summary>Deletes the entries the details' ObjectRefs name; Start and End are the entry's period, the marked keys its tracking item's.</summary>
		private static void DeleteEntries(string jobCode, XElement[] details)
		{
			DataTransferService service = new DataTransferService();
			List<NameValuePair> metadata = new List<NameValuePair>();
			List<DataContractObject> entries = new List<DataContractObject>();
			foreach (XElement td in details)
			{
				XElement[] objectRefKeys = td.Elements("ObjectRef").Elements("Key").ToArray();
				XElement[] itemKeys = objectRefKeys.Where(key => (string)key.Attribute("Ref") == kTrackingItemRef).ToArray();
				List<ObjectReferenceKey> keys = new List<ObjectReferenceKey>();
				if (itemKeys.Length > 0)
				{
					TrackingItemData item = service.GetObjectsByKey(jobCode, "TrackingItem", GetReference(itemKeys), ref metadata, null).TrackingItems.FirstOrDefault();
					if (item == null)
					{
						throw new InvalidOperationException(string.Format(kItemNotFound, string.Join(", ", itemKeys.Select(key => (string)key.Attribute("Name") + " = " + (string)key.Attribute("Value"))), jobCode));
					}
					keys.Add(new ObjectReferenceKey { Name = "ProgressItemUID", Value = item.ID.Value.ToString() });
				}
				foreach (XElement key in objectRefKeys.Except(itemKeys))
				{
					string name = (string)key.Attribute("Name");
					keys.Add(new ObjectReferenceKey { Name = (name == "Start" ? "PeriodStart" : name == "End" ? "PeriodEnd" : name), Value = (string)key.Attribute("Value") });
				}
				entries.Add(new TrackingItemDetailData { SelfRef = new ObjectReference { Keys = keys.ToArray() } });
			}
			service.DeleteObjects(jobCode, entries.ToArray(), ref metadata, null);
		}

		private static ObjectReference GetReference(IEnumerable<XElement> keys)
		{
			return new ObjectReference { Keys = keys.Select(key => new ObjectReferenceKey { Name = (string)key.Attribute("Name"), Value = (string)key.Attribute("Value") }).ToArray() };
		}
	}
}
