using System;
using System.Data;
using TalvoNix.JobServices;
using TalvoNix.UtilityServices.Configuration;

namespace TalvoNix.UnitConversionServices
{
	/// <summary>A currency of a job; one is the job's default.</summary>
	public partial class Currency : BusinessObject, ICurrency
	{
		protected internal Currency()
		{
		}

		protected internal Currency(Job job, object[] columnValues, CurrencyFactory factory)
			: base(job, columnValues, factory)
		{
		}

		[DatabaseColumn("Name", SqlDbType.NVarChar, 50, IsUnique = true, IsDisplayField = true)]
		public string Name
		{
			get { return GetColumnString("Name"); }
		}

		/// <summary>The job's currency of the same name (what a copy into that job refers to).</summary>
		public override BusinessObject GetLikeInstance(Job job, BusinessObject parent)
		{
			return mFactory.GetBusinessObject(job, "Name", Name);
		}

		[DatabaseColumn("IsJobDefault", SqlDbType.Bit, 1)]
		public bool IsJobDefault
		{
			get { return GetColumnBool("IsJobDefault"); }
		}

		[DatabaseColumn("ConversionRate", SqlDbType.Float, 8)]
		public double ConversionRate
		{
			get { return GetColumnDouble("ConversionRate"); }
		}

		public override string ToString()
		{
			return Name;
		}
	}

	public partial class CurrencyFactory : BusinessObjectFactory
	{
		public const string kFactoryName = "TalvoNix.UnitConversionServices.CurrencyFactory";
		private static readonly CurrencyFactory mInstance = new CurrencyFactory();

		private CurrencyFactory()
		{
		}

		public static CurrencyFactory GetFactory()
		{
			return mInstance;
		}

		public static void Initialize()
		{
			mInstance.Init(new Currency(), "Currencies");
		}

		protected override BusinessObject CreateExistingBusinessObject(Job job, object[] columnValues)
		{
			return new Currency(job, columnValues, this);
		}

		public Currency GetCurrency(Job job, Guid uid)
		{
			return (Currency)GetBusinessObject(job, uid);
		}

		/// <summary>The job's default currency.</summary>
		public Currency GetDefaultCurrency(Job job)
		{
			return (Currency)GetBusinessObject(job, "IsJobDefault", true);
		}
	}
}
