using System;
using System.Linq;
using TalvoNix.JobServices;
using TalvoNix.UnitConversionServices;
using TalvoNix.UtilityServices.Configuration;

namespace TalvoNix.TimesheetServices
{
	/// <summary>
	/// Downloading a timesheet entry into a job: the job's objects (currency, weather, unit, tags,
	/// resource) that stand for the ones the timesheet names, found by name or code (currencies and tags
	/// are made when the job lacks them).
	/// </summary>
	public partial class DownloadedTimesheetInfo
	{
		/// <summary>The description of the weather the timesheet records; empty for none.</summary>
		public string WeatherTag { get; set; }

		/// <summary>The job's currency of the entry's currency (made when missing); null when the entry has none.</summary>
		public Currency RecreateCurrency(Job job)
		{
			return RecreateJobCurrency(job, Currency, true);
		}

		/// <summary>
		/// The job's currency of the same name as the given one; when the job has none and isCreated, a new
		/// one of that name and rate. Null when there is none (or no currency is given).
		/// </summary>
		public static Currency RecreateJobCurrency(Job job, ICurrency currency, bool isCreated)
		{
			if (currency == null || String.IsNullOrEmpty(currency.Name))
			{
				return null;
			}
			CurrencyFactory factory = CurrencyFactory.GetFactory();
			Currency jobCurrency = factory.GetCurrency(job, currency.Name);
			if (jobCurrency == null && isCreated)
			{
				jobCurrency = factory.CreateCurrency(job, currency.Name, currency.ConversionRate);
			}
			return jobCurrency;
		}

		/// <summary>The job's weather tag of the entry's weather, as a column value: DBNull when the job has none of that description.</summary>
		public object RecreateWeatherTag(Job job)
		{
			BareDescriptionFactory factory = BusinessObjectManager.Instance.GetFactory("WeatherTags") as BareDescriptionFactory;
			if (factory == null || String.IsNullOrEmpty(WeatherTag))
			{
				return BusinessObject.ConvertGuid(Guid.Empty);
			}
			BareDescription tag = factory.GetBareDescription(job, WeatherTag);
			return BusinessObject.ConvertGuid(tag == null ? Guid.Empty : tag.UID);
		}
	}

	public partial class ExpenseInfo
	{
		private readonly string[] mUserTagCodes = new string[Enum.GetValues(typeof(UserTagType)).Length];

		/// <summary>The name of the unit the expense's quantity is in; empty for the job's "each" unit.</summary>
		public string UnitOfMeasureName { get; set; }

		/// <summary>The code of the expense's resource; empty for none.</summary>
		public string ResourceCode { get; set; }

		/// <summary>The company name of the expense's seller; empty for none.</summary>
		public string SellerName { get; set; }

		/// <summary>The job's currency of the expense's currency (made when missing); null when the expense has none.</summary>
		public Currency RecreateCurrency(Job job)
		{
			return DownloadedTimesheetInfo.RecreateJobCurrency(job, Currency, true);
		}

		/// <summary>The job's unit of the expense's unit name; the job's "each" unit when it has none of that name.</summary>
		public Guid RecreateUnitOfMeasureUID(Job job)
		{
			UnitOfMeasureFactory factory = UnitOfMeasureFactory.GetFactory();
			UnitOfMeasure unit = (String.IsNullOrEmpty(UnitOfMeasureName) ? null : factory.GetUnitOfMeasure(job, UnitOfMeasureName)) ?? factory.GetEachUM(job);
			return (unit == null ? Guid.Empty : unit.UID);
		}

		/// <summary>The job's user tag of the expense's tag code of that type (UserTagType), made when missing; Guid.Empty for none.</summary>
		public Guid RecreateUserTagUID(Job job, int userTagType)
		{
			string code = (userTagType >= 0 && userTagType < mUserTagCodes.Length ? mUserTagCodes[userTagType] : null);
			if (String.IsNullOrEmpty(code))
			{
				return Guid.Empty;
			}
			UserTagFactory factory = UserTagFactory.GetFactory();
			UserTag tag = (UserTag)factory.GetBusinessObject(job, "Code", code) ?? factory.CreateUserTag(job, code);
			return tag.UID;
		}

		/// <summary>The job's resource of the expense's resource code; Guid.Empty when the job has none of that code.</summary>
		public Guid RecreateResourceUID(Job job)
		{
			BusinessObjectFactory factory = BusinessObjectManager.Instance.GetFactory("Resources");
			BusinessObject resource = (factory == null || String.IsNullOrEmpty(ResourceCode) ? null : factory.GetBusinessObject(job, "Code", ResourceCode));
			return (resource == null ? Guid.Empty : resource.UID);
		}
	}
}
