using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using TalvoNix.CommonStrings;
using TalvoNix.DataAccess;
using TalvoNix.JobServices;
using TalvoNix.UtilityServices.Configuration;

namespace TalvoNix.UserInterface
{
	/// <summary>Decimal places a column is shown with.</summary>
	public enum DecimalPrecision
	{
		Quantity = 1,
		ProgressQuantity,
		Financial,
		DisplayDefault,
		Money = Financial,
		Dollars = Financial,
		CurrencyCost = Financial,
		Price = Financial,
		PricePerUnit = Financial,
		UnitValue = Financial,
		Productivity,
		ProductiveFactor = Productivity,
		Percent,
		Percentage = Percent,
		WastePercent = Percent,
		Overhead = Percent,
		Duration,
		None,
		Two = Financial,
		TwoDecimalPlaces = Financial,
		Cost = Financial,
		Amount = Financial,
		Accounting = Financial,
		AccountingDollarsC = Financial,
		CostPerUnit = Financial,
		Three = Quantity,
		ThreeDecimal = Quantity,
		ThreeDecimalPlaces = Quantity,
		QuantityDecimalsD = Quantity,
		Zero = None,
		ZERO = None,
		NoDecimal = None,
		NoDecimalPlaces = None,
		Index = None,
		One,
		OneDecimalPlace = One,
		Extended,
		General,
		Decimal,
		Job,
		Unformatted,
		TotalValue = Financial,
		Normal = DisplayDefault,
		FourPoints = ProgressQuantity,
		eHigh = ProgressQuantity,
		eLow = Financial,
		TwoDecimalDigitDefault = Financial,
		ResourceUnitCostRate = Financial,
		WageScale = Percent,
		QuoteMinorityGoalAllowance = Percent,
		Six,
	}

	/// <summary>How a number field is shown.</summary>
	public enum FieldFormat
	{
		DisplayDefault,
		Currency,
		Money = Currency,
		Cost = Currency,
		UnitValue = Currency,
		Percent,
		CurrencyPercent,
		Number,
		Quantity,
		Percentage = Percent,
		CurrencyDecimals = Currency,
		MONEY = Currency,
		FormatCurrency = Currency,
		CurrencyFormat = Currency,
		MoneyCommas = Currency,
		Real = Number,
		Numeric = Number,
		Regular = Number,
		Fraction,
		OneHundredPercentIndicator,
		DisplayedCurrency = Currency,
		CalculatedPercent,
		CommaDecimal,
		PercentageToThreeDecimalPlaces,
		Integer,
		UnitData,
		Unformatted,
		PlainNumeric = Unformatted,
		RegularNumber = Number,
		eMoney = Currency,
		Amount = Currency,
		Formatted = DisplayDefault,
		Standard = DisplayDefault,
	}

	/// <summary>The outcome of checking an entered value.</summary>
	public class ValidationResult
	{
		private readonly System.Collections.Generic.List<string> mErrors = new System.Collections.Generic.List<string>();

		/// <summary>Records that the value of the column (caption: as shown to the user) is not valid, and why.</summary>
		public void AddError(string columnName, string caption, string message)
		{
			mErrors.Add(caption + ": " + message);
		}

		/// <summary>As AddError(columnName, caption, message), naming the object too (what is empty is left out).</summary>
		public void AddError(string columnName, string objectName, string caption, string message)
		{
			string subject = string.Join(" - ", new[] { objectName, caption }.Where(t => !string.IsNullOrEmpty(t)));
			mErrors.Add(subject.Length == 0 ? message : subject + ": " + message);
		}

		/// <summary>The errors recorded, one a line; null when none was.</summary>
		public string ErrorText
		{
			get { return (mErrors.Count == 0 ? null : string.Join(Environment.NewLine, mErrors)); }
		}
	}

	/// <summary>Shows errors to the user and logs them.</summary>
	public partial class ErrorHandler
	{
		private static readonly ErrorHandler mInstance = new ErrorHandler();

		public static ErrorHandler Instance
		{
			get { return mInstance; }
		}

		public void ShowError(string message)
		{
			ShowError(UIContent.Error, message, null);
		}

		public void ShowError(string message, string details)
		{
			ShowError(UIContent.Attention, message, details);
		}

		/// <summary>Logs an unexpected fault and tells the user of it.</summary>
		public void HandleException(Exception exception)
		{
			LogManager.Log(exception);
			ShowError(UIContent.Error, exception.Message, exception.GetType().FullName);
		}

		public void ShowError(string title, string message, string details)
		{
			LogManager.Log(Level.Warning, message + (details == null ? String.Empty : Environment.NewLine + details));
			if (UIHelper.IsUserInteractionAllowed)
			{
				MessageBox.Show(details == null ? message : message + Environment.NewLine + Environment.NewLine + details, title,
					MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}
	}

	/// <summary>
	/// A one-time tip shown to the user beside a control of the active window; it hides itself
	/// after a while or when clicked.
	/// </summary>
	public class BubbleHelp : Label
	{
		private const int kShownMilliseconds = 8000;
		private static readonly System.Collections.Generic.HashSet<string> mShown = new System.Collections.Generic.HashSet<string>();
		private readonly Timer mTimer = new Timer();

		private BubbleHelp(string message)
		{
			Text = message;
			AutoSize = true;
			MaximumSize = new System.Drawing.Size(320, 0);
			BorderStyle = BorderStyle.FixedSingle;
			BackColor = System.Drawing.SystemColors.Info;
			ForeColor = System.Drawing.SystemColors.InfoText;
			Padding = new Padding(6);
			mTimer.Interval = kShownMilliseconds;
			mTimer.Tick += (s, e) => Hide();
			Click += (s, e) => Hide();
		}

		/// <summary>Shows the tip beside the control unless the tip of that id was shown before; the shown tip, or null.</summary>
		public static BubbleHelp Show(string id, string message, Control control)
		{
			return Show(id, message, control, false, true);
		}

		/// <summary>
		/// isShownAgain shows the tip even when it was shown before (e.g. a help link clicked again).
		/// </summary>
		public static BubbleHelp Show(string id, string message, Control control, bool isShownAgain, bool isBalloon)
		{
			if (!UIHelper.IsUserInteractionAllowed || (!mShown.Add(id ?? message) && !isShownAgain))
			{
				return null;
			}
			Control owner = control ?? Form.ActiveForm;
			Form form = (owner == null ? null : owner.FindForm() ?? owner as Form);
			if (form == null)
			{
				return null;
			}
			BubbleHelp bubbleHelp = new BubbleHelp(message);
			System.Drawing.Point location = form.PointToClient(owner.PointToScreen(new System.Drawing.Point(10, owner.Height)));
			bubbleHelp.Location = new System.Drawing.Point(Math.Max(0, Math.Min(location.X, form.ClientSize.Width - 330)), Math.Max(0, location.Y));
			form.Controls.Add(bubbleHelp);
			bubbleHelp.BringToFront();
			bubbleHelp.mTimer.Start();
			return bubbleHelp;
		}

		protected override void OnVisibleChanged(EventArgs e)
		{
			base.OnVisibleChanged(e);
			if (!Visible)
			{
				mTimer.Stop();
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				mTimer.Dispose();
			}
			base.Dispose(disposing);
		}
	}

	public static partial class Utility
	{
		private const string kSettingsTable = "ApplicationSettings";

		/// <summary>
		/// Asks for a folder. Returns null when the user cancels.
		/// </summary>
		public static string PromptFolderPath(IWin32Window owner, string description)
		{
			return PromptFolderPath(owner, description, null);
		}

		/// <summary>
		/// Asks for a folder, starting at selectedPath when it is given. Returns null when the
		/// user cancels.
		/// </summary>
		public static string PromptFolderPath(IWin32Window owner, string description, string selectedPath)
		{
			using (FolderBrowserDialog dialog = new FolderBrowserDialog())
			{
				dialog.Description = description ?? string.Empty;

				if (!string.IsNullOrWhiteSpace(selectedPath))
				{
					dialog.SelectedPath = selectedPath;
				}

				return dialog.ShowDialog(owner) == DialogResult.OK ? dialog.SelectedPath : null;
			}
		}

		/// <summary>
		/// The window icon of the named image. The product's images are not in this build, so each
		/// name gives the same blank placeholder icon.
		/// </summary>
		public static System.Drawing.Icon GetIcon(string imageName)
		{
			using (System.Drawing.Bitmap bitmap = new System.Drawing.Bitmap(16, 16))
			{
				return System.Drawing.Icon.FromHandle(bitmap.GetHicon());
			}
		}

		public static DialogResult MessageBoxShow(string text)
		{
			return MessageBoxShow(text, Tokens.Components.ProductNameEstimate, MessageBoxButtons.OK);
		}

		public static DialogResult MessageBoxShow(string text, string caption, MessageBoxButtons buttons)
		{
			return MessageBox.Show(text, caption, buttons);
		}

		public static DialogResult MessageBoxShow(string text, string caption)
		{
			return MessageBox.Show(text, caption);
		}

		public static DialogResult MessageBoxShow(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon)
		{
			return MessageBox.Show(text, caption, buttons, icon);
		}

		public static DialogResult MessageBoxShow(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon, MessageBoxDefaultButton defaultButton)
		{
			return MessageBox.Show(text, caption, buttons, icon, defaultButton);
		}

		public static DialogResult MessageBoxShow(IWin32Window owner, string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon)
		{
			return MessageBox.Show(owner, text, caption, buttons, icon);
		}

		/// <summary>
		/// The separator of the levels of account codes (the "Account Codes" setting); null when no
		/// separator is set.
		/// </summary>
		public static string AccountHierarchySeparator
		{
			get
			{
				DataSet data = DataAccessManager.LoadDataSet(BidMaster.StaticCode);
				DataTable table = (data == null ? null : data.Tables[kSettingsTable]);
				DataRow row = (table == null ? null : table.Rows.Cast<DataRow>().FirstOrDefault(r =>
					"Account Codes".Equals(r["Category"]) && "AccountHierarchySeparator".Equals(r["Name"])));
				return (row == null || row["Setting"] is DBNull ? null : (string)row["Setting"]);
			}
		}

		/// <summary>
		/// The setting of that name in the BidMaster database; null when there is none.
		/// </summary>
		public static ApplicationSetting GetApplicationSetting(string name)
		{
			DataSet data = DataAccessManager.LoadDataSet(BidMaster.StaticCode);
			DataTable table = (data == null ? null : data.Tables[kSettingsTable]);
			DataRow row = (table == null ? null : table.Rows.Cast<DataRow>().FirstOrDefault(r => name.Equals(r["Name"])));
			if (row == null)
			{
				return null;
			}
			return new ApplicationSetting
			{
				Category = row["Category"] as string,
				Name = name,
				Setting = row["Setting"] as string
			};
		}

		/// <summary>
		/// Writes the setting into the BidMaster database, replacing one of the same category and name.
		/// </summary>
		public static void SaveApplicationSetting(ApplicationSetting setting)
		{
			DataSet data = DataAccessManager.LoadDataSet(BidMaster.StaticCode) ?? new DataSet(BidMaster.StaticCode);
			DataTable table = data.Tables[kSettingsTable];
			if (table == null)
			{
				table = data.Tables.Add(kSettingsTable);
				table.Columns.Add("Category", typeof(string));
				table.Columns.Add("Name", typeof(string));
				table.Columns.Add("Setting", typeof(string));
			}
			DataRow row = table.Rows.Cast<DataRow>().FirstOrDefault(r => setting.Category.Equals(r["Category"]) && setting.Name.Equals(r["Name"]));
			if (row == null)
			{
				row = table.NewRow();
				row["Category"] = setting.Category;
				row["Name"] = setting.Name;
				table.Rows.Add(row);
			}
			row["Setting"] = (object)setting.Setting ?? DBNull.Value;
			DataAccessManager.SaveDataSet(data);
		}
	}
}
