using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using TalvoNix.DataAccess;
using TalvoNix.JobServices;
using TalvoNix.UtilityServices.Configuration;

namespace TalvoNix.UserInterface
{
	public partial class RecordDialogController
	{
		private readonly Dictionary<Control, BusinessObjectLookUpController> mLookUpControllers = new Dictionary<Control, BusinessObjectLookUpController>();

		/// <summary>Shows the objects' value of the column again in the controls bound to it.</summary>
		public void UpdateControl(string columnName)
		{
			UpdateControlGUI(columnName);
		}

		/// <summary>Shows the objects' values of the columns again in the controls bound to them.</summary>
		public void UpdateControlGUI(params string[] columnNames)
		{
			UpdateControlGUI(true, columnNames);
		}

		/// <summary>As UpdateControlGUI(columnNames); without force, a text the user changed and has not yet pushed stays.</summary>
		public void UpdateControlGUI(bool force, params string[] columnNames)
		{
			bool wasUpdating = IsUpdatingControls;
			IsUpdatingControls = true;
			try
			{
				foreach (ControlPropertyBinding binding in mBindings.Where(b => columnNames.Contains(b.ColumnName)))
				{
					binding.UpdateControl(force);
				}
			}
			finally
			{
				IsUpdatingControls = wasUpdating;
			}
		}

		/// <summary>
		/// Sets the value to the column the control is bound to, as if the user had entered it (the
		/// objects' rules apply and the edit can be taken back); a refused value cancels the event.
		/// </summary>
		public void SetPropertyValue(Control control, object value, CancelEventArgs e)
		{
			ControlPropertyBinding binding = mBindings.FirstOrDefault(b => b.Control == control);
			if (binding == null)
			{
				throw new ArgumentException(control.Name);
			}
			if (!CommitValue(binding.Info, value))
			{
				e.Cancel = true;
			}
			binding.UpdateControl(true);
		}

		/// <summary>The controller of the look-up editor's choices (e.g. to filter them); null when the editor is not bound.</summary>
		public BusinessObjectLookUpController GetLookUpController(LookUpEdit lookUpEdit)
		{
			BusinessObjectLookUpController lookUpController;
			if (mLookUpControllers.TryGetValue(lookUpEdit, out lookUpController))
			{
				return lookUpController;
			}
			LookUpEditPropertyBinding binding = mBindings.OfType<LookUpEditPropertyBinding>().FirstOrDefault(b => b.Control == lookUpEdit);
			if (binding == null || binding.Info.ReferencedFactory == null)
			{
				return null;
			}
			lookUpController = new BusinessObjectLookUpController(binding.LookUpJob, binding.Info.ReferencedFactory, null, lookUpEdit, true);
			mLookUpControllers[lookUpEdit] = lookUpController;
			return lookUpController;
		}

		internal BusinessObjectLookUpController GetExistingLookUpController(Control control)
		{
			BusinessObjectLookUpController lookUpController;
			return (mLookUpControllers.TryGetValue(control, out lookUpController) ? lookUpController : null);
		}

		/// <summary>
		/// The currency the dialog's objects show their money values in; CurrencyUtils.VariesCurrency
		/// when they differ, null when there are none.
		/// </summary>
		public ICurrency DisplayedCurrency
		{
			get
			{
				List<UnitConversionServices.Currency> currencies = mBusinessObjects.Cast<BusinessObject>().Select(bo => bo.DisplayedCurrency).Distinct().ToList();
				return (currencies.Count > 1 ? CurrencyUtils.VariesCurrency : currencies.FirstOrDefault());
			}
		}
	}

	public partial class ControlPropertyBinding
	{
		private bool mIsReadOnly;
		private bool mIsDisabled;

		internal ColumnInfo Info
		{
			get { return mInfo; }
		}

		internal RecordDialogController Controller
		{
			get { return mController; }
		}

		internal void ClearDisabled()
		{
			mIsDisabled = false;
		}

		/// <summary>The column the control is bound to.</summary>
		public string PropertyOrColumnName
		{
			get { return mInfo.mColumnName; }
		}

		/// <summary>True: the control shows the value but the user cannot change it.</summary>
		public bool IsReadOnly
		{
			get { return mIsReadOnly; }
			set
			{
				mIsReadOnly = value;
				UpdateControl(true);
			}
		}

		/// <summary>The control no longer shows nor edits the column (e.g. for objects of jobs that are not loaded).</summary>
		public void Disable()
		{
			mIsDisabled = true;
			UpdateControl(true);
		}

		/// <summary>The job whose objects a look-up control offers: the one set, else the library job for a column so marked, else the dialog's job.</summary>
		internal virtual Job LookUpJob
		{
			get { return (mInfo.mDatabaseColumn.UseLibraryJobInPickRegister ? JobFactory.LibraryJob : mController.Job); }
		}

		/// <summary>True when the look-up controller of the control (if any) lets the object through its filter.</summary>
		private bool IsKeptByLookUpFilter(BusinessObject bo)
		{
			BusinessObjectLookUpController lookUpController = mController.GetExistingLookUpController(mControl);
			Filter filter = (lookUpController == null ? null : lookUpController.RowFilter);
			if (filter == null || filter.Conditions.Count == 0)
			{
				return true;
			}
			bool isKept = true;
			foreach (Condition condition in filter.Conditions)
			{
				// An OrEqual condition is one of several values the column may hold: it is joined by Or.
				bool isMatch = IsMatch(bo, condition);
				bool isOr = condition.Boolean == Condition.BooleanType.Or || (condition.Operator == Condition.OperatorType.OrEqual && condition != filter.Conditions[0]);
				isKept = (isOr ? isKept || isMatch : isKept && isMatch);
			}
			return isKept;
		}

		private static bool IsMatch(BusinessObject bo, Condition condition)
		{
			if (bo.Factory.GetColumnInfo(condition.FieldName) == null)
			{
				return false;
			}
			object value = bo.GetColumnValue(condition.FieldName);
			if (condition.Operator == Condition.OperatorType.Exists)
			{
				return value != null;
			}
			int comparison = Compare(value, condition.FilterValue);
			switch (condition.Operator)
			{
				case Condition.OperatorType.EqualTo:
				case Condition.OperatorType.OrEqual:
					return comparison == 0;
				case Condition.OperatorType.NotEqual:
					return comparison != 0;
				case Condition.OperatorType.GreaterThan:
					return comparison > 0;
				case Condition.OperatorType.Contains:
					return Convert.ToString(value, CultureInfo.CurrentCulture).IndexOf(Convert.ToString(condition.FilterValue, CultureInfo.CurrentCulture), StringComparison.CurrentCultureIgnoreCase) >= 0;
			}
			return false;
		}

		/// <summary>Numbers compare as numbers (no value as 0), the rest as text.</summary>
		private static int Compare(object value, object filterValue)
		{
			double number;
			double filterNumber;
			if ((value == null || value is IConvertible && !(value is string)) && filterValue is IConvertible && !(filterValue is string)
				&& Double.TryParse(Convert.ToString(value ?? 0, CultureInfo.InvariantCulture), NumberStyles.Any, CultureInfo.InvariantCulture, out number)
				&& Double.TryParse(Convert.ToString(filterValue, CultureInfo.InvariantCulture), NumberStyles.Any, CultureInfo.InvariantCulture, out filterNumber))
			{
				return number.CompareTo(filterNumber);
			}
			return String.Compare(Convert.ToString(value, CultureInfo.CurrentCulture), Convert.ToString(filterValue, CultureInfo.CurrentCulture), StringComparison.CurrentCultureIgnoreCase);
		}
	}

	public partial class LookUpEditPropertyBinding
	{
		private Job mJob;

		/// <summary>The job whose objects the look-up offers (e.g. the job a job's properties dialog shows); setting it shows them again.</summary>
		public Job Job
		{
			get { return LookUpJob; }
			set
			{
				mJob = value;
				ClearDisabled();
				UpdateControl(true);
			}
		}

		internal override Job LookUpJob
		{
			get { return mJob ?? base.LookUpJob; }
		}
	}

	public partial class ComboBoxEditPropertyBinding
	{
		/// <summary>Fills the combo box with the values the column offers for the dialog's objects.</summary>
		public void RefreshChoices()
		{
			ComboBoxEdit comboBox = (ComboBoxEdit)Control;
			object[] choices = Controller.Factory.GetPredefinedValues(ColumnName, Controller.GetBusinessObjects());
			comboBox.Properties.Items.Clear();
			if (choices != null)
			{
				comboBox.Properties.Items.AddRange(choices);
			}
		}
	}
}
