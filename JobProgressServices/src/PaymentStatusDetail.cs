/*
 * Models a per-period progress and payment record that belongs to a payment status, a serializable
 * record-info bundle, and a singleton factory for these records. Each record stores period and
 * to-date quantities and revenue, and derives its "previous" and "pending" figures by subtraction.
 * Unit of measure and currency come from the parent payment status, which is loaded lazily and
 * reloaded when the parent UID changes. The factory creates records through a CreateCommand that
 * carries the job and the parent, and hides cut, paste, new and delete actions. On upgrade from
 * versions older than 12.0, it converts legacy payment-status rows into up to two detail rows
 * each.
 */
using System;
using System.Data;

using TalvoNix.DataAccess;
using TalvoNix.JobServices;
using TalvoNix.SecurityServices;
using TalvoNix.UserInterface;
using TalvoNix.PayItemServices;
using TalvoNix.UtilityServices.Configuration;
using Action = TalvoNix.SecurityServices.Action;

namespace TalvoNix.JobProgressServices
{
	#region PaymentStatusDetail Business Object Class

	/// <summary>
	/// Each property reads or writes one named column through base-class helpers; the attributes
	/// give the SQL type, display order (HumanReadableIndex), precision and whether the column is
	/// stored or read-only.
	/// </summary>
	public class PaymentStatusDetail : BusinessObject
	{
		#region Construct and Initialize
		/// <summary>
		/// Parameterless form used by the factory's Initialize, which passes an instance to Init
		/// together with the table name.
		/// </summary>
		protected internal PaymentStatusDetail()
		{
		}

		protected override void Dispose()
		{
			base.Dispose();
		}

		/// <summary>
		/// Constructor for new records: it ties the record to its parent by copying the parent's
		/// UID, and leaves PaymentStatusUID untouched when no parent is given.
		/// </summary>
		protected internal PaymentStatusDetail(Job job, PaymentStatus approval, PaymentStatusDetailFactory factory) : base(job,factory)
		{
			if(approval != null)
			{
				this.PaymentStatusUID = approval.UID;
			}
		}

		/// <summary>
		/// Constructor for records rebuilt from stored column values.
		/// </summary>
		protected internal PaymentStatusDetail(Job job, object[] columnValues, PaymentStatusDetailFactory factory) : base(job, columnValues, factory)
		{
		}

		#endregion

		#region Overrides

		/// <summary>
		/// Returns null, so the record has no dialog type of its own; the factory returns
		/// PaymentStatusDialog for editing.
		/// </summary>
		public override Type GetRecordDialogType()
		{
			return null;
		}

		public override DisplayStyle GetDisplayStyle(string columnName)
		{
			return base.GetDisplayStyle(columnName);
		}

		/// <summary>
		/// For time-and-expense parents, any column whose name starts with Quantity or Percent
		/// displays as blank. For example, QuantityAcceptedPeriod shows nothing, while the Revenue
		/// columns still show their values.
		/// </summary>
		protected override object GetDisplayColumnValueEx(ColumnInfo info, string columnName)
		{
			if(PaymentStatus.IsTimeAndExpenses
				&& (columnName.StartsWith("Quantity") || columnName.StartsWith("Percent")))
			{
				return null;
			}

			return base.GetDisplayColumnValueEx(info, columnName);
		}
		#endregion

		#region PaymentStatus

		/// <summary>
		/// IsMainRelation marks this as the link to the owning payment status; the link is resolved
		/// through PaymentStatusFactory.
		/// </summary>
		[DatabaseColumn("PaymentStatusUID", SqlDbType.UniqueIdentifier, 16, IsMainRelation=true, FactoryName="TalvoNix.JobProgressServices.PaymentStatusFactory")]
		public Guid PaymentStatusUID
		{
			get
			{
				return GetColumnGuid("PaymentStatusUID");
			}
			set
			{
				SetColumnValueDirect("PaymentStatusUID", ConvertGuid(value));
			}
		}

		/// <summary>
		/// Cached parent, kept in step with PaymentStatusUID by the getter below.
		/// </summary>
		PaymentStatus mPaymentStatus = null;
		public PaymentStatus PaymentStatus
		{
			get
			{
				// Reloads when nothing is cached or the cached status's UID no longer matches
				// PaymentStatusUID, for example after the UID setter points the record at another
				// parent. The lookup result can be null, which the unit and currency getters allow
				// for.
				if(mPaymentStatus == null
					|| !mPaymentStatus.UID.Equals(PaymentStatusUID)) 
				{
					mPaymentStatus = PaymentStatusFactory.GetFactory().GetPaymentStatus(mJob, PaymentStatusUID);
				}

				return mPaymentStatus;
			}
		}

		#endregion

		#region UnitOfMeasure

		/// <summary>
		/// Not stored (IsDatabaseColumn=false) and read-only; the value is taken from the parent,
		/// or Guid.Empty when no parent can be loaded.
		/// </summary>
		[DatabaseColumn("UnitOfMeasureUID", SqlDbType.UniqueIdentifier, 16, FactoryName="TalvoNix.UnitConversionServices.UnitOfMeasureFactory", IsReadOnly=true, IsDatabaseColumn=false,
			IsUnitOfMeasureColumn = true)]
		public override System.Guid UnitOfMeasureUID
		{
			get
			{
				if(PaymentStatus != null)
				{ return PaymentStatus.UnitOfMeasureUID; }
				return Guid.Empty;
			}
		}

		/// <summary>
		/// Same pattern as UnitOfMeasureUID: inherited from the parent, with Guid.Empty when there
		/// is no parent.
		/// </summary>
		[DatabaseColumn("AlternateUnitOfMeasureUID", SqlDbType.UniqueIdentifier, 16, FactoryName="TalvoNix.UnitConversionServices.UnitOfMeasureFactory", IsReadOnly=true, IsDatabaseColumn=false)]
		public override System.Guid AlternateUnitOfMeasureUID
		{
			get
			{
				if(PaymentStatus != null)
				{ return PaymentStatus.AlternateUnitOfMeasureUID; }
				return Guid.Empty;
			}
		}

		#endregion

		#region Currency

		/// <summary>
		/// Currency is inherited from the parent like the units, so details of one payment status
		/// share its currency; returns Guid.Empty without a parent.
		/// </summary>
		[DatabaseColumn("CurrencyUID", SqlDbType.UniqueIdentifier, 16, FactoryName="TalvoNix.UnitConversionServices.CurrencyFactory", IsReadOnly=true, IsDatabaseColumn=false, 
			IsCurrencyColumn = true)]
		public override System.Guid CurrencyUID
		{
			get
			{
				if(PaymentStatus != null)
				{ return PaymentStatus.CurrencyUID; }
				return Guid.Empty;
			}
		}

		#endregion

		#region PeriodStart

		[DatabaseColumn("PeriodStart", SqlDbType.DateTime, 8, HumanReadableIndex=1, IsReadOnly=true, UseDateTimeEditor=true, IsDateOnly=true)]
		public DateTime PeriodStart
		{
			get
			{
				return GetColumnDateTime("PeriodStart");
			}
			set
			{
				SetColumnValueDirect("PeriodStart", value);
			}
		}

		#endregion
		#region PeriodEnd

		[DatabaseColumn("PeriodEnd", SqlDbType.DateTime, 8, HumanReadableIndex=2, IsReadOnly=true, UseDateTimeEditor=true, IsDateOnly=true)]
		public DateTime PeriodEnd
		{
			get
			{
				return GetColumnDateTime("PeriodEnd");
			}
			set
			{
				SetColumnValueDirect("PeriodEnd", value);
			}
		}

		#endregion

		#region LastChanged

		/// <summary>
		/// The setter converts the value to UTC before storing it; the getter returns the stored
		/// value as is.
		/// </summary>
		[DatabaseColumn("LastChanged", SqlDbType.DateTime, 8, HumanReadableIndex=53, IsReadOnly=true, IsDateDefaultNow=true)]
		public DateTime LastChanged
		{
			get
			{
				return GetColumnDateTime("LastChanged");
			}
			set
			{
				SetColumnValueDirect("LastChanged", value.ToUniversalTime());
			}
		}
		#endregion

		#region LastChangedBy

		[DatabaseColumn("LastChangedBy", SqlDbType.NVarChar, 50, HumanReadableIndex=54, IsReadOnly=true)]
		public string LastChangedBy
		{
			get
			{
				return GetColumnString("LastChangedBy");
			}
			set
			{
				SetColumnValueDirect("LastChangedBy", value);
			}
		}

		#endregion

		#region Quantities

		#region QuantityAccepted

		[DatabaseColumn("QuantityAcceptedPeriod", SqlDbType.Float, 8, HumanReadableIndex=21, IsReadOnly=true, DecimalPrecision=DecimalPrecision.Three)]
		[ViewDependentColumn("QuantityAcceptedPeriod", ViewDependency.PaymentStatus_ViewQuantities)]
		public Quantity QuantityAcceptedPeriod
		{
			get
			{
				return GetColumnQuantity("QuantityAcceptedPeriod");
			}
			set
			{
				SetColumnValueDirect("QuantityAcceptedPeriod", value);
			}
		}

		[DatabaseColumn("QuantityAcceptedToDate", SqlDbType.Float, 8, HumanReadableIndex=22, IsReadOnly=true, DecimalPrecision=DecimalPrecision.Three)]
		[ViewDependentColumn("QuantityAcceptedToDate", ViewDependency.PaymentStatus_ViewQuantities)]
		public Quantity QuantityAcceptedToDate
		{
			get
			{
				return GetColumnQuantity("QuantityAcceptedToDate");
			}
			set
			{
				SetColumnValueDirect("QuantityAcceptedToDate", value);
			}
		}

		/// <summary>
		/// Computed, not stored: to-date minus period. For example, 10 accepted to date with 4 this
		/// period gives 6 previous.
		/// </summary>
		[DatabaseColumn("QuantityAcceptedPrevious", SqlDbType.Float, 8, HumanReadableIndex=20, IsReadOnly=true, IsDatabaseColumn=false, DecimalPrecision=DecimalPrecision.Three)]
		[ViewDependentColumn("QuantityAcceptedPrevious", ViewDependency.PaymentStatus_ViewQuantities)]
		public Quantity QuantityAcceptedPrevious
		{
			get
			{
				return QuantityAcceptedToDate - QuantityAcceptedPeriod;
			}
		}

		#endregion

		#region QuantityCompleted

		[DatabaseColumn("QuantityCompletePeriod", SqlDbType.Float, 8, HumanReadableIndex=11, IsReadOnly=true, DecimalPrecision = DecimalPrecision.Three)]
		[ViewDependentColumn("QuantityCompletePeriod", ViewDependency.PaymentStatus_ViewQuantities)]
		public Quantity QuantityCompletePeriod
		{
			get
			{
				return GetColumnQuantity("QuantityCompletePeriod");
			}
			set
			{
				SetColumnValueDirect("QuantityCompletePeriod", value);
			}
		}

		[DatabaseColumn("QuantityCompleteToDate", SqlDbType.Float, 8, HumanReadableIndex=12, IsReadOnly=true, DecimalPrecision = DecimalPrecision.Three)]
		[ViewDependentColumn("QuantityCompleteToDate", ViewDependency.PaymentStatus_ViewQuantities)]
		public Quantity QuantityCompleteToDate
		{
			get
			{
				return GetColumnQuantity("QuantityCompleteToDate");
			}
			set
			{
				SetColumnValueDirect("QuantityCompleteToDate", value);
			}
		}

		#endregion

		/// <summary>
		/// Computed pending quantity: completed to date minus accepted to date. For example, 12
		/// complete and 10 accepted gives 2 pending.
		/// </summary>
		[DatabaseColumn("QuantityPendingToDate", SqlDbType.Float, 8, HumanReadableIndex=15, IsReadOnly=true, IsDatabaseColumn=false, DecimalPrecision = DecimalPrecision.Three)]
		[ViewDependentColumn("QuantityPendingToDate", ViewDependency.PaymentStatus_ViewQuantities)]
		public Quantity QuantityPendingToDate
		{
			get 
			{
				return QuantityCompleteToDate - QuantityAcceptedToDate;
			}
		}

		#endregion

		#region Revenue

		#region RevenueAccepted

		/// <summary>
		/// Revenue columns use zero decimal places and depend on the revenue view, while the
		/// quantity columns use three places and the quantities view.
		/// </summary>
		[DatabaseColumn("RevenueAcceptedPeriod", SqlDbType.Float, 8, HumanReadableIndex=41, IsReadOnly=true, DecimalPrecision=DecimalPrecision.Zero)]
		[ViewDependentColumn("RevenueAcceptedPeriod", ViewDependency.PaymentStatus_ViewRevenue)]
		public double RevenueAcceptedPeriod
		{
			get
			{
				return GetColumnDouble("RevenueAcceptedPeriod");
			}
			set
			{
				SetColumnValueDirect("RevenueAcceptedPeriod", value);
			}
		}

		[DatabaseColumn("RevenueAcceptedToDate", SqlDbType.Float, 8, HumanReadableIndex=42, IsReadOnly=true, DecimalPrecision=DecimalPrecision.Zero)]
		[ViewDependentColumn("RevenueAcceptedToDate", ViewDependency.PaymentStatus_ViewRevenue)]
		public double RevenueAcceptedToDate
		{
			get
			{
				return GetColumnDouble("RevenueAcceptedToDate");
			}
			set
			{
				SetColumnValueDirect("RevenueAcceptedToDate", value);
			}
		}

		/// <summary>
		/// Computed like QuantityAcceptedPrevious. For example, 5000 accepted to date with 1500
		/// this period gives 3500 previous.
		/// </summary>
		[DatabaseColumn("RevenueAcceptedPrevious", SqlDbType.Float, 8, HumanReadableIndex=40, IsReadOnly=true, IsDatabaseColumn=false, DecimalPrecision=DecimalPrecision.Zero)]
		[ViewDependentColumn("RevenueAcceptedPrevious", ViewDependency.PaymentStatus_ViewRevenue)]
		public double RevenueAcceptedPrevious
		{
			get
			{
				return RevenueAcceptedToDate - RevenueAcceptedPeriod;
			}
		}

		#endregion

		#region RevenueEarned

		[DatabaseColumn("RevenueEarnedPeriod", SqlDbType.Float, 8, HumanReadableIndex=31, IsReadOnly=true, DecimalPrecision=DecimalPrecision.Zero)]
		[ViewDependentColumn("RevenueEarnedPeriod", ViewDependency.PaymentStatus_ViewRevenue)]
		public double RevenueEarnedPeriod
		{
			get
			{
				return GetColumnDouble("RevenueEarnedPeriod");
			}
			set
			{
				SetColumnValueDirect("RevenueEarnedPeriod", value);
			}
		}

		[DatabaseColumn("RevenueEarnedToDate", SqlDbType.Float, 8, HumanReadableIndex=32, IsReadOnly=true, DecimalPrecision = DecimalPrecision.Zero)]
		[ViewDependentColumn("RevenueEarnedToDate", ViewDependency.PaymentStatus_ViewRevenue)]
		public double RevenueEarnedToDate
		{
			get
			{
				return GetColumnDouble("RevenueEarnedToDate");
			}
			set
			{
				SetColumnValueDirect("RevenueEarnedToDate", value);
			}
		}

		#endregion
		
		/// <summary>
		/// Revenue earned but not yet accepted. For example, 6000 earned and 5000 accepted gives
		/// 1000 pending.
		/// </summary>
		[DatabaseColumn("RevenuePendingToDate", SqlDbType.Float, 8, HumanReadableIndex=35, IsReadOnly=true, IsDatabaseColumn=false, DecimalPrecision=DecimalPrecision.Zero)]
		[ViewDependentColumn("RevenuePendingToDate", ViewDependency.PaymentStatus_ViewRevenue)]
		public double RevenuePendingToDate
		{
			get
			{
				return RevenueEarnedToDate - RevenueAcceptedToDate;
			}
		}
		#endregion

		#region IsBilled
		/// <summary>
		/// Unlike the quantity and revenue columns, IsBilled and Comment carry no IsReadOnly flag
		/// in their attributes.
		/// </summary>
		[DatabaseColumn("IsBilled", SqlDbType.Bit, 1, HumanReadableIndex=50)]
		public bool IsBilled
		{
			get
			{
				return GetColumnBool("IsBilled");
			}
			set
			{
				SetColumnValueDirect("IsBilled", value);
			}
		}
		#endregion

		#region Comment

		[DatabaseColumn("Comment", SqlDbType.NVarChar, 500, HumanReadableIndex=51)]
		public string Comment
		{
			get
			{
				return GetColumnString("Comment");
			}
			set
			{
				SetColumnValueDirect("Comment", value);
			}
		}

		#endregion
	}

	#endregion

	#region PaymentStatusNewRecordInfo

	/// <summary>
	/// Plain field bundle mirroring the detail's stored columns, plus ExistingDetailUID; it has no
	/// behaviour of its own.
	/// </summary>
	[Serializable]
	public class PaymentStatusNewRecordInfo
	{
		public DateTime PeriodStart;
		public DateTime PeriodEnd;
		public Guid ExistingDetailUID;
		public Guid PaymentStatusUID;
		public double QuantityCompletePeriod;
		public double QuantityCompleteToDate;
		public double QuantityAcceptedPeriod;
		public double QuantityAcceptedToDate;
		public double RevenueEarnedPeriod;
		public double RevenueEarnedToDate;
		public double RevenueAcceptedPeriod;
		public double RevenueAcceptedToDate;
		public bool IsBilled;
		public string Comment;
	}

	#endregion

	#region PaymentStatus Factory

	/// <summary>
	/// Singleton factory for PaymentStatusDetail; callers reach it through GetFactory.
	/// </summary>
	public class PaymentStatusDetailFactory : BusinessObjectFactory, ILockedFactory, ICloudObsoleteFactory
	{
		#region Constructor
		/// <summary>
		/// Created when the type loads; Initialize binds it to a prototype object and the
		/// "PaymentStatusDetails" table.
		/// </summary>
		private static readonly PaymentStatusDetailFactory mInstance = new PaymentStatusDetailFactory();

		public static void Initialize()
		{
			mInstance.Init( new PaymentStatusDetail(), "PaymentStatusDetails");
		}

		private PaymentStatusDetailFactory()
		{
		}

		public static PaymentStatusDetailFactory GetFactory()
		{
			return mInstance;
		}
		#endregion
		
		public override bool HasSecurityFields
		{
			get
			{
				return true;
			}
		}

		public override Type GetRegisterDialogTypeForEditing()
		{
			return typeof(GUI.PaymentStatusDialog);
		}

		/// <summary>
		/// Uses the first entry of DefaultParentBusinessObjects as the parent when one exists;
		/// otherwise the new record gets no parent UID.
		/// </summary>
		protected override BusinessObject CreateDefaultBusinessObject(Job job)
		{
			PaymentStatus parent = DefaultParentBusinessObjects != null && DefaultParentBusinessObjects.Count > 0 
				? (PaymentStatus)DefaultParentBusinessObjects[0] : null;
			return CreatePaymentStatusDetail(job, parent);
		}
		
		protected override BusinessObject CreateExistingBusinessObject(Job job, object[] columnValues)
		{
			return new PaymentStatusDetail(job, columnValues, this);
		}

		/// <summary>
		/// Only these four identifiers are forced hidden; every other action keeps the isVisible
		/// value it arrived with.
		/// </summary>
		protected override void VerifyIsActionVisible(Action action, bool isDetail, InterfaceFlags chosenInterface, ref bool isVisible)
		{
			//These r/w options for existing PaymentStatusDetails make no sense.
			if(action.Identifier == "EditCut"
				|| action.Identifier == "EditPaste"
				|| action.Identifier == "EditNew"
				|| action.Identifier == "EditDelete")
			{
				isVisible = false;
			}
		}
		#region Interface

		/// <summary>
		/// CreateBusinessObject calls back into CreateCommand.NewBusinessObject, which builds the
		/// record with this job and parent.
		/// </summary>
		public PaymentStatusDetail CreatePaymentStatusDetail(Job job, PaymentStatus parent)
		{
			return (PaymentStatusDetail)CreateBusinessObject(job, new CreateCommand(job, parent),new GetCommand());
		}

		public PaymentStatusDetail GetPaymentStatusDetail(Job job, System.Guid UID)
		{
			return (PaymentStatusDetail)GetBusinessObject(job,UID);
		}

		#endregion
		
		/// <summary>
		/// Runs only when the data comes from a version older than "12.0". For each live
		/// payment-status row with a live pay item, it may add a billed row for what was already
		/// invoiced, then an unbilled row for accepted work beyond that.
		/// </summary>
		protected override void UpgradeData(Job job, string originalVersionNumber, bool isInternalRelease, DataTable table)
		{
			if(BidBuildVersion.IsVersionOlder(originalVersionNumber, "12.0"))
			{
				try
				{
					// Only the date part is used; it clamps the billed date and the end of the
					// unbilled period.
					DateTime today = BusinessObjectFactory.GetTime().Date;
					//Convert from previous pay application record type to PaymentStatusDetail
					DataRow tAndePayMethodRow = SelectRow(table.DataSet.Tables["PaymentMethod"], "TypeName", PaymentMethod.TimeAndExpensesTypeName);
					// Guid.Empty when no time-and-expense method row exists, so payItemIsTandE is
					// then false for every pay item.
					Guid tAndePayMethodUID = tAndePayMethodRow == null ? Guid.Empty : DataAccessManager.GetSafeDbGuid(tAndePayMethodRow["UID"]);
					DataTable paymentStatusTable = table.DataSet.Tables["PaymentStatuses"];
					DataTable payItemTable = table.DataSet.Tables["PayItems"];
					DataTable uomTable = table.DataSet.Tables["UnitsOfMeasure"];

					foreach(DataRow psRow in paymentStatusTable.Rows)
					{
						if(!RowIsDeleted(psRow))
						{
							Guid psUID = DataAccessManager.GetSafeDbGuid(psRow["UID"]);
							Guid payItemUID = DataAccessManager.GetSafeDbGuid(psRow["PayItemUID"]);
							DataRow payItemRow = SelectRow(payItemTable, "UID", payItemUID.ToString());
							if(payItemRow != null)
							{
								// The legacy columns Billed, LastBillDate and
								// QuantityCompleteLastBill may be absent from the table; they then
								// count as 0 or an empty date.
								double billedQuantity = psRow.Table.Columns.Contains("Billed") ? DataAccessManager.GetSafeDbDouble(psRow["Billed"]) : 0.0;
								DateTime billedDate = psRow.Table.Columns.Contains("LastBillDate") ? DataAccessManager.GetSafeDbDateTime(psRow["LastBillDate"], false) : DataAccessManager.EmptyDateTime;
								Guid payMethodUID = DataAccessManager.GetSafeDbGuid(payItemRow["PaymentMethodUID"]);
								bool payItemIsTandE = tAndePayMethodUID != Guid.Empty && tAndePayMethodUID == payMethodUID;

								Guid uomUID = DataAccessManager.GetSafeDbGuid(payItemRow["UnitOfMeasureUID"]);
								// The pay item's unit Factor scales the legacy quantities into the
								// units stored in the new rows.
								double acceptedPayItemUnits = DataAccessManager.GetSafeDbDouble(SelectRow(uomTable, "UID", uomUID.ToString())["Factor"]);
								double quantityAccepted = acceptedPayItemUnits * DataAccessManager.GetSafeDbDouble(psRow["QuantityAccepted"]);
								double completedPayItemUnits = acceptedPayItemUnits * (psRow.Table.Columns.Contains("QuantityCompleteLastBill") ? DataAccessManager.GetSafeDbDouble(psRow["QuantityCompleteLastBill"]) : 0.0);
								double payItemTotalPrice = DataAccessManager.GetSafeDbDouble(payItemRow["TotalPrice"]);
								double payItemPayQty = DataAccessManager.GetSafeDbDouble(payItemRow["OriginalPayQuantity"]);
								// Turns the billed amount into a quantity at the unit price. For
								// example, a quantity of 100 with a total of 5000 and 1000 billed
								// gives 100*1000/5000 = 20. A zero total gives 0 instead of
								// dividing by zero.
								double payItemPay = payItemTotalPrice == 0 ? 0 : (payItemPayQty * billedQuantity / payItemTotalPrice);

								double quantityCompletePrevious = 0;
								double quantityAcceptedPrevious = 0;
								double revenueEarnedPrevious = 0;
								double revenueAcceptedPrevious = 0;
								DateTime completeDate = DataAccessManager.EmptyDateTime;
								// The billed row is written only when something was billed;
								// because it is the first period, its period and to-date values
								// are equal.
								if(billedQuantity != 0)
								{
									// Uses the last bill date, or today when that date is empty or
									// lies in the future.
									completeDate = billedDate == DataAccessManager.EmptyDateTime || billedDate > today ? today : billedDate;
									// Time-and-expense items take their quantities from the
									// completed units and their revenues from the billed amount.
									if(payItemIsTandE)
									{
										quantityCompletePrevious = completedPayItemUnits;
										revenueEarnedPrevious = billedQuantity;

										quantityAcceptedPrevious = completedPayItemUnits;
										revenueAcceptedPrevious = billedQuantity;
									}
									else
									{
										quantityCompletePrevious = completedPayItemUnits;
										// Values completed units at the unit price (total /
										// quantity). For example, 30 units with a total of 5000
										// over 100 gives 1500; a zero quantity gives 0.
										revenueEarnedPrevious = payItemPayQty == 0 ? 0 : completedPayItemUnits * payItemTotalPrice / payItemPayQty;

										quantityAcceptedPrevious = payItemPay;
										revenueAcceptedPrevious = billedQuantity;
									}

									DataRow newRow = table.NewRow();
									newRow["UID"] = Guid.NewGuid();
									newRow["PeriodEnd"] = completeDate;
									newRow["PaymentStatusUID"] = psUID;
									newRow["IsBilled"] = true;
									newRow["QuantityCompletePeriod"] = newRow["QuantityCompleteToDate"] = quantityCompletePrevious;
									newRow["QuantityAcceptedPeriod"] = newRow["QuantityAcceptedToDate"] = quantityAcceptedPrevious;
									newRow["RevenueEarnedPeriod"] = newRow["RevenueEarnedToDate"] = revenueEarnedPrevious;
									newRow["RevenueAcceptedPeriod"] = newRow["RevenueAcceptedToDate"] = revenueAcceptedPrevious;
									newRow["LastChanged"] = BusinessObjectFactory.GetUTCTime();
									table.Rows.Add(newRow);
								}

								// The unbilled row is added only for non-T&E items whose accepted
								// quantity differs from the billed row's by more than 1e-8; the
								// tolerance keeps floating-point noise from producing empty rows.
								if(!payItemIsTandE && Math.Abs(quantityAccepted - quantityAcceptedPrevious) > 0.00000001)
								{
									// The unbilled period starts the day after the billed row's
									// end and ends today, unless that start is later. When nothing
									// was billed, the start stays empty and PeriodStart is not
									// set.
									DateTime acceptedStartDate = completeDate == DataAccessManager.EmptyDateTime ? DataAccessManager.EmptyDateTime : completeDate.AddDays(1);
									DateTime acceptedEndDate = today < acceptedStartDate ? acceptedStartDate : today;

									// The legacy QuantityComplete and EarnedRevenue columns are
									// read without a Contains check, unlike the optional columns
									// above.
									double quantityComplete = DataAccessManager.GetSafeDbDouble(psRow["QuantityComplete"]);
									double revenueEarned = DataAccessManager.GetSafeDbDouble(psRow["EarnedRevenue"]);

									// Completed quantity valued at the unit price; it goes into
									// the RevenueEarned columns, not into the quantities.
									double quantityCompleteNew = payItemPayQty == 0 ? 0 : quantityComplete * payItemTotalPrice / payItemPayQty;

									DataRow newRow = table.NewRow();
									newRow["UID"] = Guid.NewGuid();
									if(acceptedStartDate != DataAccessManager.EmptyDateTime)
									{
										newRow["PeriodStart"] = acceptedStartDate;
									}
									newRow["PeriodEnd"] = acceptedEndDate;
									newRow["PaymentStatusUID"] = psUID;
									newRow["IsBilled"] = false;
									// Each period value is the to-date value less what the billed
									// row already recorded, so both rows add up to the legacy
									// totals. For example, 50 complete with 30 billed gives a
									// period value of 20.
									newRow["QuantityCompletePeriod"] = quantityComplete - quantityCompletePrevious;
									newRow["QuantityCompleteToDate"] = quantityComplete;
									newRow["QuantityAcceptedPeriod"] = quantityAccepted - quantityAcceptedPrevious;
									newRow["QuantityAcceptedToDate"] = quantityAccepted;
									newRow["RevenueEarnedPeriod"] = quantityCompleteNew - revenueEarnedPrevious;
									newRow["RevenueEarnedToDate"] = quantityCompleteNew;
									// Accepted revenue comes from the legacy EarnedRevenue column,
									// and earned revenue from the valued completed quantity.
									newRow["RevenueAcceptedPeriod"] = revenueEarned - revenueAcceptedPrevious;
									newRow["RevenueAcceptedToDate"] = revenueEarned;
									newRow["LastChanged"] = BusinessObjectFactory.GetUTCTime();
									table.Rows.Add(newRow);
								}
							}
						}
					}
				}
				catch
				{
					throw;
				}
			}
		}

		/// <summary>
		/// Detached rows count as deleted, so both kinds are skipped by the upgrade loop and by
		/// SelectRow.
		/// </summary>
		private bool RowIsDeleted(DataRow row)
		{
			return row.RowState == DataRowState.Deleted || row.RowState == DataRowState.Detached;
		}

		/// <summary>
		/// Builds the filter "field = 'value'", quoting the value as a string (GUIDs are passed
		/// through ToString). It returns the first match that is not deleted or detached, or null
		/// when there is none.
		/// </summary>
		private DataRow SelectRow(DataTable table, string fieldName, string val)
		{
			DataRow activeRow = null;
			foreach(DataRow testRow in table.Select(string.Format("{0} = '{1}'", fieldName, val)))
			{
				if(!RowIsDeleted(testRow))
				{
					activeRow = testRow;
					break;
				}
			}
			return activeRow;
		}

		#region GetCommand class

		/// <summary>
		/// Adds nothing to GetBusinessObjectCommand; it is passed to CreateBusinessObject alongside
		/// CreateCommand.
		/// </summary>
		protected class GetCommand : GetBusinessObjectCommand
		{
			public GetCommand()
			{
			}
		}

		#endregion

		#region CreateCommand class

		/// <summary>
		/// Represents the action and actions of creating a new business object.
		/// </summary>
		protected class CreateCommand : CreateBusinessObjectCommand
		{
			/// <summary>
			/// Job and parent are captured at construction so that NewBusinessObject can pass them
			/// to the detail constructor later.
			/// </summary>
			private Job mJob;
			private PaymentStatus mParent;

			/// <summary>
			/// Creates a new CreateCommand.
			/// </summary>
			/// <param name="job">The job within which this command will create a new business object.</param>
			/// <param name="parent">The payment status that will own the created detail.</param>
			public CreateCommand(Job job, PaymentStatus parent)
			{
				mJob = job;
				mParent = parent;
			}

			/// <summary>
			/// Creates an unsaved new Business Object within the job specified for this command
			/// </summary>
			/// <param name="factory">The factory that will create the new business object</param>
			/// <returns>Returns an unsaved new business object</returns>
			public override BusinessObject NewBusinessObject(BusinessObjectFactory factory)
			{
				// The cast assumes the command is used only by PaymentStatusDetailFactory, which
				// is where CreatePaymentStatusDetail creates it.
				return new PaymentStatusDetail(mJob, mParent, (PaymentStatusDetailFactory)factory);
			}
		}

		#endregion
	}

	#endregion
}
