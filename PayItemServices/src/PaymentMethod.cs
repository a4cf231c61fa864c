using System;
using System.Data;
using TalvoNix.JobServices;

namespace TalvoNix.PayItemServices
{
	/// <summary>
	/// How a pay item is paid (table PaymentMethod): by unit price, as a fixed final price, or for the
	/// time and expenses spent on it. TypeName holds one of the three type names.
	/// </summary>
	public class PaymentMethod : BusinessObject
	{
		public const string UnitCostTypeName = "UnitCost";
		public const string FixedFinalPayTypeName = "FixedFinalPay";
		public const string TimeAndExpensesTypeName = "TimeAndExpenses";

		public PaymentMethod()
		{
		}

		protected internal PaymentMethod(Job job, object[] columnValues, PaymentMethodFactory factory)
			: base(job, columnValues, factory)
		{
		}

		[DatabaseColumn("TypeName", SqlDbType.NVarChar, 50, IsDisplayField = true, IsReadOnly = true)]
		public string TypeName
		{
			get { return GetColumnString("TypeName"); }
		}

		/// <summary>True when the pay item is paid for the time and expenses spent on it.</summary>
		public bool IsTimeAndExpenses
		{
			get { return TypeName == TimeAndExpensesTypeName; }
		}

		public override string ToString()
		{
			return TypeName;
		}
	}

	public class PaymentMethodFactory : BusinessObjectFactory
	{
		private static readonly PaymentMethodFactory mInstance = new PaymentMethodFactory();

		private PaymentMethodFactory()
		{
		}

		public static PaymentMethodFactory GetFactory()
		{
			return mInstance;
		}

		public static void Initialize()
		{
			mInstance.Init(new PaymentMethod(), "PaymentMethod");
		}

		protected override BusinessObject CreateExistingBusinessObject(Job job, object[] columnValues)
		{
			return new PaymentMethod(job, columnValues, this);
		}

		public PaymentMethod GetPaymentMethod(Job job, Guid uid)
		{
			return (PaymentMethod)GetBusinessObject(job, uid);
		}
	}
}
