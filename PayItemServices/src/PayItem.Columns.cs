using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using TalvoNix.CostItemServices;
using TalvoNix.DataFoundationServices;
using TalvoNix.JobServices;
using TalvoNix.UserInterface;

namespace TalvoNix.PayItemServices
{
	/// <summary>
	/// The stored columns of a pay item that job progress (payment status) and cash flow read, and the
	/// objects they refer to.
	/// </summary>
	public partial class PayItem
	{
		[DatabaseColumn("PayItemID", SqlDbType.NVarChar, 100, IsDisplayField = true)]
		public string PayItemID
		{
			get { return GetColumnString("PayItemID"); }
		}

		[DatabaseColumn("LineID", SqlDbType.NVarChar, 100)]
		public string LineID
		{
			get { return GetColumnString("LineID"); }
		}

		[DatabaseColumn("PositionCode", SqlDbType.NVarChar, 100)]
		public string PositionCode
		{
			get { return GetColumnString("PositionCode"); }
		}

		[DatabaseColumn("HiddenSort", SqlDbType.NVarChar, 255)]
		public string HiddenSort
		{
			get { return GetColumnString("HiddenSort"); }
		}

		[DatabaseColumn("Description", SqlDbType.NVarChar, 5000)]
		public string Description
		{
			get { return GetColumnString("Description"); }
		}

		[DatabaseColumn("IsLeaf", SqlDbType.Bit, 1, IsReadOnly = true)]
		public bool IsLeaf
		{
			get { return GetColumnBool("IsLeaf"); }
		}

		[DatabaseColumn("PaymentMethodUID", SqlDbType.UniqueIdentifier, 16, FactoryName = "TalvoNix.PayItemServices.PaymentMethodFactory")]
		public Guid PaymentMethodUID
		{
			get { return GetColumnGuid("PaymentMethodUID"); }
		}

		/// <summary>How the pay item is paid.</summary>
		public PaymentMethod PaymentMethod
		{
			get { return PaymentMethodFactory.GetFactory().GetPaymentMethod(mJob, PaymentMethodUID); }
		}

		[DatabaseColumn("OriginalPayQuantity", SqlDbType.Float, 8, DecimalPrecision = DecimalPrecision.Quantity)]
		[ViewDependentColumn("OriginalPayQuantity", ViewDependency.OriginalDataDependent)]
		public Quantity OriginalPayQuantity
		{
			get { return GetColumnQuantity("OriginalPayQuantity"); }
		}

		[DatabaseColumn("OriginalForecastQuantity", SqlDbType.Float, 8, DecimalPrecision = DecimalPrecision.Quantity)]
		[ViewDependentColumn("OriginalForecastQuantity", ViewDependency.OriginalDataDependent)]
		public Quantity OriginalForecastQuantity
		{
			get { return GetColumnQuantity("OriginalForecastQuantity"); }
		}

		[DatabaseColumn("UnitPrice", SqlDbType.Float, 8, DecimalPrecision = DecimalPrecision.Money, FieldFormat = FieldFormat.Currency)]
		[ViewDependentColumn("UnitPrice", ViewDependency.OriginalDataDependent | ViewDependency.ForecastDataDependent, IsUnitValue = true)]
		public UnitQuantity UnitPrice
		{
			get { return GetColumnUnitQuantity("UnitPrice"); }
		}

		[DatabaseColumn("TotalPrice", SqlDbType.Float, 8, DecimalPrecision = DecimalPrecision.Money, FieldFormat = FieldFormat.Currency)]
		public double TotalPrice
		{
			get { return GetColumnDouble("TotalPrice"); }
		}

		[DatabaseColumn("CurrencyUID", SqlDbType.UniqueIdentifier, 16, FactoryName = "TalvoNix.UnitConversionServices.CurrencyFactory", IsCurrencyColumn = true)]
		public override Guid CurrencyUID
		{
			get { return GetColumnGuid("CurrencyUID"); }
		}

		[DatabaseColumn("UnitOfMeasureUID", SqlDbType.UniqueIdentifier, 16, FactoryName = "TalvoNix.UnitConversionServices.UnitOfMeasureFactory", IsUnitOfMeasureColumn = true)]
		public override Guid UnitOfMeasureUID
		{
			get { return GetColumnGuid("UnitOfMeasureUID"); }
		}

		[DatabaseColumn("AlternateUnitOfMeasureUID", SqlDbType.UniqueIdentifier, 16, FactoryName = "TalvoNix.UnitConversionServices.UnitOfMeasureFactory")]
		public override Guid AlternateUnitOfMeasureUID
		{
			get { return GetColumnGuid("AlternateUnitOfMeasureUID"); }
		}

		[DatabaseColumn("UserTag1UID", SqlDbType.UniqueIdentifier, 16, FactoryName = "TalvoNix.JobServices.UserTagFactory")]
		public Guid UserTag1UID
		{
			get { return GetColumnGuid("UserTag1UID"); }
		}

		[DatabaseColumn("UserTag2UID", SqlDbType.UniqueIdentifier, 16, FactoryName = "TalvoNix.JobServices.UserTagFactory")]
		public Guid UserTag2UID
		{
			get { return GetColumnGuid("UserTag2UID"); }
		}

		[DatabaseColumn("UserTag3UID", SqlDbType.UniqueIdentifier, 16, FactoryName = "TalvoNix.JobServices.UserTagFactory")]
		public Guid UserTag3UID
		{
			get { return GetColumnGuid("UserTag3UID"); }
		}

		[DatabaseColumn("AccountUID", SqlDbType.UniqueIdentifier, 16, FactoryName = "TalvoNix.DataFoundationServices.AccountFactory")]
		public Guid AccountUID
		{
			get { return GetColumnGuid("AccountUID"); }
		}

		/// <summary>The account the pay item is billed under; null when it has none.</summary>
		public Account Account
		{
			get { return (AccountUID == Guid.Empty ? null : AccountFactory.GetFactory().GetAccount(mJob, AccountUID)); }
		}

		/// <summary>
		/// The cost items whose work earns the pay item's revenue: those assigned to it (CostItem.PayItemUID);
		/// with isLeafOnly, only the ones without children.
		/// </summary>
		public IEnumerable<CostItem> GetRevenueDrivingCostItems(bool isLeafOnly)
		{
			return CostItemFactory.GetFactory().GetBusinessObjects(mJob, "PayItemUID", UID).Cast<CostItem>()
				.Where(costItem => !isLeafOnly || costItem.IsLeaf);
		}
	}

	public partial class PayItemFactory
	{
		public PayItem GetPayItem(Job job, Guid uid)
		{
			return (PayItem)GetBusinessObject(job, uid);
		}
	}
}
