using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using TalvoNix.CostItemServices;
using TalvoNix.JobProgressServices;
using TalvoNix.JobServices;
using TalvoNix.PayItemServices;
using TalvoNix.ResourceServices;
using TalvoNix.UnitConversionServices;
using TalvoNix.WebServices.BusinessObjectMapping;

namespace TalvoNix.WebServices
{
	/// <summary>
	/// The job data service: reads and writes a job's objects as data contracts, through the job's
	/// business objects. A contract member is read from the business-object property of the same
	/// name; an object is named by its ID or by key values (column name = value). Writes run on the
	/// business-object thread, and the job is opened for each call as JobScope opens it.
	/// </summary>
	public class DataTransferService
	{
		private const string kJobNotLoaded = "Job {0} can't be loaded.";
		private const string kNotFound = "{0} {1} is not in job {2}.";
		private const string kNotSupported = "The job data service does not handle {0}.";

		#region Reading

		public JobData GetObjectsByKey(string jobCode, string contractObjectType, ObjectReference key, ref List<NameValuePair> transactionMetadata, NameValuePair[] options)
		{
			using (var scope = new JobScope(jobCode, true))
			{
				Job job = GetJob(scope, jobCode);
				var data = new JobData
				{
					Code = jobCode,
					PayItems = new List<PayItemData>(),
					PayRequestDetails = new List<PayRequestDetailData>(),
					CostItems = new List<CostItemData>(),
					TrackingItems = new List<TrackingItemData>(),
					TrackingItemDetails = new List<TrackingItemDetailData>(),
					AccountUtilizations = new List<AccountUtilizationData>(),
					UnitsOfMeasure = new List<UnitOfMeasureData>()
				};

				switch (contractObjectType)
				{
					case "PayItem":
						data.PayItems = Find(PayItemFactory.GetFactory(), job, key).Select(bo => Map<PayItemData>(bo)).ToList();
						break;
					case "PayRequestDetail":
						data.PayRequestDetails = Find(PaymentStatusDetailFactory.GetFactory(), job, key).Select(bo => Map<PayRequestDetailData>(bo)).ToList();
						break;
					case "CostItem":
						data.CostItems = Find(CostItemFactory.GetFactory(), job, key).Cast<CostItem>().Select(item =>
						{
							var costItem = Map<CostItemData>(item);
							costItem.Level = item.HierarchyLevel;
							costItem.ChildCostItemRefs = item.Children.Cast<BusinessObject>().Select(child => new ObjectReference(child.UID)).ToList();
							return costItem;
						}).ToList();
						break;
					case "TrackingItem":
						data.TrackingItems = Find(ProgressItemFactory.GetFactory(), job, key).Cast<ProgressItem>().Select(item =>
						{
							var trackingItem = Map<TrackingItemData>(item);
							ForecastMethod method = item.ForecastMethod;
							trackingItem.ForecastMethodIsNone = method != null && method.IsNone;
							trackingItem.ForecastMethodIsSubordinates = method != null && method.IsSubordinates;
							trackingItem.ForecastMethodIsPlug = method != null && method.IsPlug;
							return trackingItem;
						}).ToList();
						break;
					default:
						throw new NotSupportedException(string.Format(kNotSupported, contractObjectType));
				}

				if (IsIncluded(options, "UnitOfMeasureRef"))
				{
					var mapper = new UnitOfMeasureToContractMapper();
					data.UnitsOfMeasure = UnitOfMeasureFactory.GetFactory().GetBusinessObjects(job).Cast<UnitOfMeasure>().Select(mapper.MapBusinessToContractObject).ToList();
				}
				return data;
			}
		}

		/// <summary>An "IncludeInJob" option lists the references whose objects come with the job.</summary>
		private static bool IsIncluded(NameValuePair[] options, string reference)
		{
			return options != null && options.Any(option => option.Name == "IncludeInJob" && option.Value != null &&
				option.Value.Split(',').Any(name => name.Trim() == reference));
		}

		/// <summary>The objects of the factory that the key names: all of them for an empty key.</summary>
		private static IEnumerable<BusinessObject> Find(BusinessObjectFactory factory, Job job, ObjectReference key)
		{
			IEnumerable<BusinessObject> objects = factory.GetBusinessObjects(job).Cast<BusinessObject>();
			if (key == null)
			{
				return objects;
			}
			if (key.ID.HasValue)
			{
				objects = objects.Where(bo => bo.UID == key.ID.Value);
			}
			foreach (ObjectReferenceKey keyValue in key.Keys ?? new ObjectReferenceKey[0])
			{
				ObjectReferenceKey current = keyValue;
				objects = objects.Where(bo => IsKeyValue(bo.GetColumnValue(current.Name), current.Value));
			}
			return objects.ToList();
		}

		/// <summary>A date column's value is compared as a date (an XML date such as "2026-01-05"), any other as text.</summary>
		private static bool IsKeyValue(object columnValue, string value)
		{
			DateTime date;
			if (columnValue is DateTime && DateTime.TryParse(value, CultureInfo.InvariantCulture, DateTimeStyles.None, out date))
			{
				return (DateTime)columnValue == date;
			}
			return string.Equals(Convert.ToString(columnValue), value, StringComparison.OrdinalIgnoreCase);
		}

		/// <summary>The one object a reference names, or null.</summary>
		private static BusinessObject FindOne(BusinessObjectFactory factory, Job job, ObjectReference reference)
		{
			if (reference == null || (!reference.ID.HasValue && (reference.Keys == null || reference.Keys.Length == 0)))
			{
				return null;
			}
			return Find(factory, job, reference).FirstOrDefault();
		}

		/// <summary>
		/// The contract with the business object's ID, and each plain member (number, flag, text) of
		/// the contract read from the business-object property of that name.
		/// </summary>
		private static T Map<T>(BusinessObject businessObject) where T : DataContractObject, new()
		{
			var contract = new T { ID = businessObject.UID, SelfRef = new ObjectReference(businessObject.UID) };
			Type boType = businessObject.GetType();
			foreach (PropertyInfo member in typeof(T).GetProperties(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly))
			{
				Type memberType = Nullable.GetUnderlyingType(member.PropertyType) ?? member.PropertyType;
				if (memberType != typeof(double) && memberType != typeof(bool) && memberType != typeof(int) && memberType != typeof(string))
				{
					continue;
				}
				PropertyInfo source = boType.GetProperties(BindingFlags.Public | BindingFlags.Instance)
					.FirstOrDefault(property => property.Name == member.Name && property.GetIndexParameters().Length == 0);
				if (source == null)
				{
					continue;
				}
				object value = source.GetValue(businessObject, null);
				var quantity = value as Quantity;
				if (quantity != null)
				{
					value = quantity.StoredValue;
				}
				if (value != null)
				{
					member.SetValue(contract, Convert.ChangeType(value, memberType), null);
				}
			}
			return contract;
		}

		#endregion

		#region Writing

		public void InsertObjects(string jobCode, DataContractObject[] objects, List<DataContractObject> referencedData, ref List<NameValuePair> transactionMetadata, NameValuePair[] options)
		{
			RunOnJob(jobCode, "InsertObjectsWork", objects);
		}

		public void InsertOrUpdateObjects(string jobCode, DataContractObject[] objects, List<DataContractObject> referencedData, ref List<NameValuePair> transactionMetadata, NameValuePair[] options)
		{
			RunOnJob(jobCode, "InsertOrUpdateObjectsWork", objects);
		}

		public void UpdateObjects(string jobCode, DataContractObject[] objects, List<DataContractObject> referencedData, ref List<NameValuePair> transactionMetadata, NameValuePair[] options)
		{
			RunOnJob(jobCode, "UpdateObjectsWork", objects);
		}

		public void DeleteObjects(string jobCode, DataContractObject[] objects, ref List<NameValuePair> transactionMetadata, NameValuePair[] options)
		{
			RunOnJob(jobCode, "DeleteObjectsWork", objects);
		}

		/// <summary>Runs the work on the business-object thread of the job and saves the job when the work changed it without error.</summary>
		private void RunOnJob(string jobCode, string methodName, DataContractObject[] objects)
		{
			using (var scope = new JobScope(jobCode, false))
			{
				Job job = GetJob(scope, jobCode);
				BusinessObjectFactory.RequestWork(new[] { job }, this, methodName, true, job, objects);
				if (job.IsJobDirty)
				{
					job.Save();
				}
			}
		}

		private static Job GetJob(JobScope scope, string jobCode)
		{
			if (scope.Job == null)
			{
				throw new InvalidOperationException(string.Format(kJobNotLoaded, jobCode));
			}
			return scope.Job;
		}

		/// <summary>
		/// Tracking item details (actuals): one detail on the tracking item of each quantity completed,
		/// the expenses with their costs by category on the first.
		/// </summary>
		private void InsertObjectsWork(Job job, DataContractObject[] objects)
		{
			foreach (DataContractObject contract in objects)
			{
				var detailData = contract as TrackingItemDetailData;
				if (detailData == null)
				{
					throw new NotSupportedException(string.Format(kNotSupported, "inserting " + contract.GetType().Name));
				}
				Guid currencyUID = GetCurrencyUID(job, detailData.CurrencyRef);
				ProgressItemDetail first = null;
				foreach (TrackingDetailQuantityCompleted completed in detailData.QuantitiesCompleted ?? new List<TrackingDetailQuantityCompleted>())
				{
					var item = (ProgressItem)FindOne(ProgressItemFactory.GetFactory(), job, completed.TrackingItemRef);
					if (item == null)
					{
						throw new InvalidOperationException(string.Format(kNotFound, "Tracking item", Describe(completed.TrackingItemRef), job.Code));
					}
					ProgressItemDetail detail = ProgressItemDetailFactory.GetFactory().CreateProgressItemDetail(job, item, ProgressItemDetail.DetailTypes.Direct);
					if (currencyUID != Guid.Empty)
					{
						detail.CurrencyUID = currencyUID;
					}
					detail.QuantityCompletePeriod = new Quantity(detail, completed.Quantity.GetValueOrDefault());
					if (detailData.PeriodStart.HasValue)
					{
						detail.PeriodStart = detailData.PeriodStart.Value;
					}
					if (detailData.PeriodEnd.HasValue)
					{
						detail.PeriodEnd = detailData.PeriodEnd.Value;
					}
					first = first ?? detail;
				}
				if (first == null)
				{
					throw new InvalidOperationException(string.Format(kNotFound, "The tracking item of a detail", string.Empty, job.Code));
				}
				foreach (TrackingItemDetailExpenseData expenseData in detailData.Expenses ?? new List<TrackingItemDetailExpenseData>())
				{
					ProgressItemDetailExpense expense = ProgressItemDetailExpenseFactory.GetFactory().CreateProgressItemDetailExpense(job, first, "Ad-hoc");
					Guid expenseCurrencyUID = GetCurrencyUID(job, expenseData.CurrencyRef);
					if (expenseCurrencyUID != Guid.Empty)
					{
						expense.CurrencyUID = expenseCurrencyUID;
					}
					foreach (CostData cost in expenseData.Costs.CostValues)
					{
						CostCategory category = CostCategoryManager.GetCostCategory(cost.Category);
						if (category == null)
						{
							throw new InvalidOperationException(string.Format(kNotFound, "Cost category", cost.Category, job.Code));
						}
						expense.SetCostAmount(category.Index, cost.Value.GetValueOrDefault(), false);
					}
				}
			}
		}

		private static Guid GetCurrencyUID(Job job, ObjectReference currencyRef)
		{
			BusinessObject currency = FindOne(CurrencyFactory.GetFactory(), job, currencyRef);
			if (currency == null && currencyRef != null)
			{
				throw new InvalidOperationException(string.Format(kNotFound, "Currency", Describe(currencyRef), job.Code));
			}
			return currency == null ? Guid.Empty : currency.UID;
		}

		/// <summary>Contacts and resources: the object the reference names gets the reference's key values; a missing one is made with them.</summary>
		private void InsertOrUpdateObjectsWork(Job job, DataContractObject[] objects)
		{
			foreach (DataContractObject contract in objects)
			{
				BusinessObjectFactory factory;
				if (contract is ContactData)
				{
					factory = ContactFactory.GetFactory();
				}
				else if (contract is ResourceData)
				{
					factory = ResourceFactory.GetFactory();
				}
				else
				{
					throw new NotSupportedException(string.Format(kNotSupported, "inserting or updating " + contract.GetType().Name));
				}
				ObjectReference reference = contract.ID.HasValue ? new ObjectReference(contract.ID.Value) : contract.SelfRef;
				BusinessObject businessObject = FindOne(factory, job, reference) ?? factory.CreateDefaultBusinessObject(job, null);
				foreach (ObjectReferenceKey key in (contract.SelfRef == null ? null : contract.SelfRef.Keys) ?? new ObjectReferenceKey[0])
				{
					businessObject.SetColumnValueDirect(key.Name, key.Value);
				}
			}
		}

		/// <summary>Pay request details: the billed flag.</summary>
		private void UpdateObjectsWork(Job job, DataContractObject[] objects)
		{
			foreach (DataContractObject contract in objects)
			{
				var detailData = contract as PayRequestDetailData;
				if (detailData == null)
				{
					throw new NotSupportedException(string.Format(kNotSupported, "updating " + contract.GetType().Name));
				}
				var detail = (PaymentStatusDetail)FindOne(PaymentStatusDetailFactory.GetFactory(), job, detailData.SelfRef);
				if (detail == null)
				{
					throw new InvalidOperationException(string.Format(kNotFound, "Pay request detail", Describe(detailData.SelfRef), job.Code));
				}
				if (detailData.IsBilled.HasValue)
				{
					detail.IsBilled = detailData.IsBilled.Value;
				}
			}
		}

		/// <summary>Tracking item details with their expenses.</summary>
		private void DeleteObjectsWork(Job job, DataContractObject[] objects)
		{
			var details = new ArrayList();
			foreach (DataContractObject contract in objects)
			{
				if (!(contract is TrackingItemDetailData))
				{
					throw new NotSupportedException(string.Format(kNotSupported, "deleting " + contract.GetType().Name));
				}
				BusinessObject detail = FindOne(ProgressItemDetailFactory.GetFactory(), job, contract.SelfRef);
				if (detail != null)
				{
					details.AddRange(ProgressItemDetailExpenseFactory.GetFactory().GetProgressItemDetailExpenses(job, (ProgressItemDetail)detail));
					details.Add(detail);
				}
			}
			foreach (BusinessObject businessObject in details)
			{
				businessObject.Delete(this, true);
			}
		}

		private static string Describe(ObjectReference reference)
		{
			if (reference == null)
			{
				return string.Empty;
			}
			return reference.ID.HasValue ? reference.ID.Value.ToString() :
				string.Join(", ", (reference.Keys ?? new ObjectReferenceKey[0]).Select(key => key.Name + " = " + key.Value));
		}

		#endregion
	}
}
