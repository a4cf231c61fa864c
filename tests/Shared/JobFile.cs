using System;
using System.Data;
using TalvoNix.CostItemServices;
using TalvoNix.JobServices;
using TalvoNix.PayItemServices;
using TalvoNix.UtilityServices.Configuration;

namespace TalvoNix.Tests
{
	/// <summary>
	/// The tables of a job file that the tests write as Estimate.exe finds it in its jobs folder (linked into
	/// the test projects that need a job with cost items).
	/// </summary>
	internal static class JobFile
	{
		/// <summary>A job's data set: its Jobs row, the unit Each (factor 1) and the job's default currency CAD.</summary>
		public static DataSet Create(string code)
		{
			DataSet data = new DataSet(code);
			DataTable jobs = data.Tables.Add("Jobs");
			jobs.Columns.Add("UID", typeof(Guid));
			jobs.Columns.Add("Code", typeof(string));
			jobs.Columns.Add("VersionNumber", typeof(string));
			jobs.Rows.Add(Guid.NewGuid(), code, BidBuildVersion.CurrentVersion);
			DataTable units = data.Tables.Add("UnitsOfMeasure");
			units.Columns.Add("UID", typeof(Guid));
			units.Columns.Add("Name", typeof(string));
			units.Columns.Add("IsUnitType", typeof(bool));
			units.Columns.Add("Factor", typeof(double));
			units.Rows.Add(Guid.NewGuid(), "Each", true, 1.0);
			DataTable currencies = data.Tables.Add("Currencies");
			currencies.Columns.Add("UID", typeof(Guid));
			currencies.Columns.Add("Name", typeof(string));
			currencies.Columns.Add("IsJobDefault", typeof(bool));
			currencies.Rows.Add(Guid.NewGuid(), "CAD", true);
			return data;
		}

		/// <summary>
		/// The job total (take-off 1) and under it a CBS cost item per quantity, coded "1", "2", ... (each
		/// costed from the Detail cost source, as-built entries allowed); row 0 is the total.
		/// </summary>
		public static DataTable AddCostItems(DataSet data, params double[] takeOffQuantities)
		{
			Guid detail = Guid.NewGuid();
			DataTable sources = data.Tables.Add("CostSources");
			sources.Columns.Add("UID", typeof(Guid));
			sources.Columns.Add("Description", typeof(string));
			sources.Columns.Add("SourceType", typeof(int));
			sources.Rows.Add(detail, "Detail", (int)CostSource.SourceTypes.Detail);
			DataTable costItems = data.Tables.Add("CostItems");
			costItems.Columns.Add("UID", typeof(Guid));
			costItems.Columns.Add("WbsCode", typeof(string));
			costItems.Columns.Add("HiddenSort", typeof(string));
			costItems.Columns.Add("ParentUID", typeof(Guid));
			costItems.Columns.Add("PredefinedID", typeof(int));
			costItems.Columns.Add("IsCBSItem", typeof(bool));
			costItems.Columns.Add("CostSourceUID", typeof(Guid));
			costItems.Columns.Add("AllowAsBuiltChoiceId", typeof(int));
			foreach (string column in new[] { "TakeOffQuantity", "SecondaryQuantity", "OriginalBudgetQuantity", "CurrentBudgetQuantity", "UnitCost",
				"OriginalBudgetUnitCost", "CurrentBudgetUnitCost", "TotalCost", "ManHoursSummary", "ManHoursSummaryWithMaintenance", "ManHoursPerUMSummary" })
			{
				costItems.Columns.Add(column, typeof(double)).DefaultValue = 0.0;
			}
			Guid root = Guid.NewGuid();
			costItems.Rows.Add(root, "0", "0", Guid.Empty, (int)CostItem.PredefinedItemIds.MasterCostItem, true, detail, 0)["TakeOffQuantity"] = 1.0;
			for (int i = 0; i < takeOffQuantities.Length; i++)
			{
				string code = (i + 1).ToString();
				costItems.Rows.Add(Guid.NewGuid(), code, "0 " + code, root, 0, true, detail, (int)CostItem.AllowAsBuiltChoices.All)["TakeOffQuantity"] = takeOffQuantities[i];
			}
			return costItems;
		}

		/// <summary>
		/// A unit-price pay item "P1", "P2", ... per cost item under the total (its quantities the item's take-off,
		/// in Each) with its payment status; the cost item earns all its revenue for it.
		/// </summary>
		public static DataTable AddPayItems(DataSet data, DataTable costItems, double unitPrice)
		{
			Guid unitCost = Guid.NewGuid();
			DataTable methods = data.Tables.Add("PaymentMethod");
			methods.Columns.Add("UID", typeof(Guid));
			methods.Columns.Add("TypeName", typeof(string));
			methods.Rows.Add(unitCost, PaymentMethod.UnitCostTypeName);
			DataTable payItems = data.Tables.Add("PayItems");
			foreach (string column in new[] { "UID:Guid", "PayItemID", "PositionCode", "HiddenSort", "Description", "IsLeaf:Boolean", "PaymentMethodUID:Guid",
				"UnitOfMeasureUID:Guid", "OriginalPayQuantity:Double", "OriginalForecastQuantity:Double", "UnitPrice:Double", "TotalPrice:Double" })
			{
				string[] parts = column.Split(':');
				payItems.Columns.Add(parts[0], parts.Length == 1 ? typeof(string) : Type.GetType("System." + parts[1]));
			}
			DataTable statuses = data.Tables.Add("PaymentStatuses");
			statuses.Columns.Add("UID", typeof(Guid));
			statuses.Columns.Add("PayItemUID", typeof(Guid));
			costItems.Columns.Add("PayItemUID", typeof(Guid));
			costItems.Columns.Add("RevenuePercent", typeof(double)).DefaultValue = 0.0;
			Guid each = (Guid)data.Tables["UnitsOfMeasure"].Rows[0]["UID"];
			for (int i = 1; i < costItems.Rows.Count; i++)
			{
				DataRow costItem = costItems.Rows[i];
				double quantity = (double)costItem["TakeOffQuantity"];
				Guid uid = Guid.NewGuid();
				payItems.Rows.Add(uid, "P" + i, i.ToString(), i.ToString(), "Pay item " + i, true, unitCost, each, quantity, quantity, unitPrice, quantity * unitPrice);
				statuses.Rows.Add(Guid.NewGuid(), uid);
				costItem["PayItemUID"] = uid;
				costItem["RevenuePercent"] = 100.0;
			}
			return payItems;
		}
	}
}
