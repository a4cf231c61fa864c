/*
 * Provides the dialogs that collect filter criteria and forecast-averaging options for job
 * progress views, plus a read-only forecast history register. Each filter dialog builds on a
 * designer form and, in its constructor, puts a runtime editor where a placeholder label was,
 * copying the label's location, size and tab index. Lookup editors are bound through a
 * BusinessObjectLookUpController, and date editors are DateEditEx controls. Callers read the
 * chosen values through properties after the dialog closes. OK handlers that find a bad date range
 * set DialogResult to None so the dialog stays open.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

using TalvoNix.JobServices;
using TalvoNix.JobServices.GUI;
using TalvoNix.ResourceServices;
using TalvoNix.SecurityServices;
using TalvoNix.UserInterface;

namespace TalvoNix.JobProgressServices.GUI
{
	/// <summary>
	/// Lets the user pick one actual resource of the job. The resource is read back from the lookup
	/// controller, not from the form's own controls.
	/// </summary>
	public class FilterByActualResourceDialog : FilterByActualResourceForm
	{
		private DevExpress.XtraEditors.LookUpEdit lkupEdit;
		private BusinessObjectLookUpController mBoluc;
		private Job mJob;

		/// <summary>
		/// The code is resolved to the current resource so the lookup opens with it preselected,
		/// and the text becomes the prompt shown in label1.
		/// </summary>
		public FilterByActualResourceDialog(Job job, string code, string text)
		{
			this.mJob = job;

			// Swap in a look up edit control for registering the resource
			// And hide the label
			this.SuspendLayout();
			this.label1.Text = text;
			this.lkupEdit = new LookUpEditEx();
			this.lkupEdit.Location = this.labelEdit.Location;
			this.lkupEdit.Size = this.labelEdit.Size;
			this.lkupEdit.TabIndex = this.labelEdit.TabIndex;

			// Get the resource pick button
			System.Drawing.Image image = ImageUtility.GetPickerImage("Resources.svg", true);
			// Only the last button in the lookup's button collection is restyled as the resource
			// picker glyph.
			EditorButton button = this.lkupEdit.Properties.Buttons[this.lkupEdit.Properties.Buttons.Count - 1];
			button.Kind = ButtonPredefines.Glyph;
			button.ImageLocation = DevExpress.XtraEditors.ImageLocation.MiddleLeft;
			button.Image = image;

			// The placeholder stays in the form but hidden, so the lookup edit sits in its place
			// and takes its tab order.
			this.labelEdit.Visible = false;
			this.Controls.Add(this.lkupEdit);
			this.ResumeLayout(false);
			
			ActualResource currentResource = ActualResourceFactory.GetFactory().GetActualResource(job, code);
			mBoluc = new BusinessObjectLookUpController(mJob, ActualResourceFactory.GetFactory(), currentResource, lkupEdit, false, "IdentificationNumber", "");
			this.mBoluc.IsPickRegister = true;
		}

		/// <summary>
		/// Casts the controller's SelectedValue. A null selection comes back as null, and a
		/// non-ActualResource value throws InvalidCastException.
		/// </summary>
		public ActualResource SelectedActualResource
		{
			get { return (ActualResource)this.mBoluc.SelectedValue; }
		}
	}

	public class FilterByCostDialog : FilterByCostForm
	{
		private Job mJob;
		private DecimalPrecisionController mDPController;

		/// <summary>
		/// The text boxes are registered for job decimal precision before the range values are
		/// written into them.
		/// </summary>
		public FilterByCostDialog(Job job, double rangeStart, double rangeEnd)
		{
			mJob = job;
			mDPController = new DecimalPrecisionController();
			mDPController.AddControl(txtCost1, DecimalPrecision.Job, FieldFormat.PlainNumeric);
			mDPController.AddControl(txtCost2, DecimalPrecision.Job, FieldFormat.PlainNumeric);

			RangeStart = rangeStart;
			RangeEnd = rangeEnd;
		}

		public double RangeStart
		{
			get
			{
				// If TryParse fails, temp stays 0, so empty or non-numeric text reads as 0. For
				// example, "abc" gives a RangeStart of 0.
				double temp;
				double.TryParse(this.txtCost1.Text, out temp);
				return temp;
			}
			private set
			{
				this.txtCost1.Text = value.ToString();
			}
		}

		public double RangeEnd
		{
			get
			{
				double temp;
				double.TryParse(this.txtCost2.Text, out temp);
				return temp;
			}
			private set
			{
				this.txtCost2.Text = value.ToString();
			}
		}
	}

	public class FilterByDateDialog : FilterByDateForm
	{
		private DateEditEx deRangeStart;
		private DateEditEx deRangeEnd;

		/// <summary>
		/// The job parameter is not stored. Only the two nullable range values reach the editors.
		/// </summary>
		public FilterByDateDialog(Job job, DateTime? rangeStart, DateTime? rangeEnd)
		{
			this.SuspendLayout();

			this.deRangeStart = this.AddDateEdit("deRangeStart", this.labelEdit1, rangeStart);
			this.deRangeEnd = this.AddDateEdit("deRangeEnd", this.labelEdit2, rangeEnd);

			this.ResumeLayout(false);

			this.btnOK.Click += new EventHandler(btnOK_Click);
		}

		/// <summary>
		/// A null start compares as DateTime.MinValue and a null end as DateTime.MaxValue, so a
		/// range open on either side always passes. A start of day 10 with an end of day 3 shows
		/// the error, and DialogResult None keeps the dialog open.
		/// </summary>
		void btnOK_Click(object sender, EventArgs e)
		{
			// Check for date range validity
			// Not valid if start is after end
			if ((this.RangeStart ?? DateTime.MinValue) > (this.RangeEnd ?? DateTime.MaxValue))
			{
				TalvoNix.UserInterface.Utility.MessageBoxShow(UIContent.FilterByDateDialog_DateRangeError);
				this.DialogResult = System.Windows.Forms.DialogResult.None;
			}
			else
			{
				this.DialogResult = System.Windows.Forms.DialogResult.OK;
			}
		}

		#region Date editing Helper Methods

		/// <summary>
		/// Adds the editor to the label's parent and removes the label, so the label's layout
		/// values must be read before that removal. The initial value is assigned only after the
		/// editor is in the control tree.
		/// </summary>
		private DateEditEx AddDateEdit(string name, Label label, DateTime? initialValue)
		{
			DateEditEx temp = new DateEditEx();
			temp = new TalvoNix.UserInterface.DateEditEx();
			temp.Name = name;
			temp.EditValue = null;
			temp.TabIndex = label.TabIndex;
			temp.Location = label.Location;
			temp.Size = label.Size;
			label.Parent.Controls.Add(temp);
			label.Parent.Controls.Remove(label);
			temp.EditValue = initialValue;

			return temp;
		}

		public DateTime? RangeStart
		{
			get { return GetDateValue(deRangeStart); }
			set { SetDateValue(deRangeStart, value); }
		}

		public DateTime? RangeEnd
		{
			get { return GetDateValue(deRangeEnd); }
			set { SetDateValue(deRangeEnd, value); }
		}

		/// <summary>
		/// Casts EditValue directly, so an empty editor yields null.
		/// </summary>
		private DateTime? GetDateValue(DateEditEx dateEdit)
		{
			return (DateTime?)dateEdit.EditValue;
		}

		/// <summary>
		/// A null value leaves the editor's current date as it is, so assigning null through
		/// RangeStart or RangeEnd does not clear it.
		/// </summary>
		private void SetDateValue(DateEditEx dateEdit, DateTime? value)
		{
			if (value != null)
			{
				dateEdit.EditValue = value.Value;
			}
		}

		#endregion
	}

	/// <summary>
	/// Lets the user pick a user tag, built the same way as the actual resource dialog.
	/// </summary>
	public class FilterByTagDialog : FilterByTagForm
	{
		private DevExpress.XtraEditors.LookUpEdit lkupEdit;
		private BusinessObjectLookUpController mBoluc;
		private Job mJob;

		public FilterByTagDialog(Job job, string code, string text)
		{
			this.mJob = job;

			// Swap in a look up edit control for registering the resource
			// And hide the label
			this.SuspendLayout();
			this.label1.Text = text;
			this.lkupEdit = new LookUpEditEx();
			this.lkupEdit.Location = this.labelEdit.Location;
			this.lkupEdit.Size = this.labelEdit.Size;
			this.lkupEdit.TabIndex = this.labelEdit.TabIndex;

			this.labelEdit.Visible = false;
			this.Controls.Add(this.lkupEdit);
			this.ResumeLayout(false);

			// Looks up tags whose Code matches. The first match is preselected, and no match
			// leaves the lookup empty.
			var tags = UserTagFactory.GetFactory().GetBusinessObjects(mJob, "Code", code);
			UserTag currentTag = tags.Count == 0 ? null : (UserTag)tags[0];
			this.mBoluc = new BusinessObjectLookUpController(mJob, UserTagFactory.GetFactory(), currentTag, lkupEdit, false);
			this.mBoluc.IsPickRegister = true;
		}

		public UserTag SelectedUserTag
		{
			get { return (UserTag)this.mBoluc.SelectedValue; }
		}
	}

	public class ForecastAverageRangeOptionDialog : ForecastAverageRangeOptionForm
	{
		#region Fields

		/// <summary>
		/// Kept index-parallel to cmbOption's items, so the combo's SelectedIndex maps straight to
		/// an interval type.
		/// </summary>
		private List<ProgressItem.ForecastAverageRangeIntervalTypes> mDropDownOptions;

		#endregion

		#region Init

		public ForecastAverageRangeOptionDialog()
		{
			// An interval below 1 cannot be entered, and the Interval setter clamps to this same
			// minimum.
			this.nudInterval.Minimum = 1;
			this.cmbOption.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.False;

			mDropDownOptions = new List<ProgressItem.ForecastAverageRangeIntervalTypes>();
			AddDropDownOption(ProgressItem.ForecastAverageRangeIntervalTypes.Day);
			AddDropDownOption(ProgressItem.ForecastAverageRangeIntervalTypes.Week);
			AddDropDownOption(ProgressItem.ForecastAverageRangeIntervalTypes.Month);
			AddDropDownOption(ProgressItem.ForecastAverageRangeIntervalTypes.Year);
			AddDropDownOption(ProgressItem.ForecastAverageRangeIntervalTypes.Entry);
			cmbOption.SelectedIndex = 0;

			this.btnOK.Click += new EventHandler(btnOK_Click);

			rbAll.CheckedChanged += new EventHandler(HandleRadioButtonCheckedChanged);
			rbDates.CheckedChanged += new EventHandler(HandleRadioButtonCheckedChanged);
			rbInterval.CheckedChanged += new EventHandler(HandleRadioButtonCheckedChanged);
			// Called once directly so that the enabled state matches the initial radio buttons
			// before any change event fires.
			HandleRadioButtonCheckedChanged(null, null);
		}

		/// <summary>
		/// The date editors are enabled only under rbDates and the interval controls only under
		/// rbInterval, so rbAll disables all four.
		/// </summary>
		void HandleRadioButtonCheckedChanged(object sender, EventArgs e)
		{
			deRangeStart.Enabled = deRangeEnd.Enabled = rbDates.Checked;
			nudInterval.Enabled = cmbOption.Enabled = rbInterval.Checked;
		}

		/// <summary>
		/// The combo shows the localized text mapped from the enum name, while the enum value
		/// itself goes into mDropDownOptions at the same index.
		/// </summary>
		private void AddDropDownOption(ProgressItem.ForecastAverageRangeIntervalTypes option)
		{
			string strOption = ProgressItemFactory.GetFactory().MapLocalizedValue(
				"ForecastAverageRangeIntervalType", option.ToString("G"), false);
			mDropDownOptions.Add(option);
			this.cmbOption.Properties.Items.Add(strOption);
		}

		#endregion
		#region Interface Overrides

		/// <summary>
		/// Only a range with both dates set is checked. A range missing either end is accepted as
		/// it is.
		/// </summary>
		void btnOK_Click(object sender, EventArgs e)
		{
			// Check for date range validity
			if (RangeStart != null && RangeEnd != null)
			{
				// Not valid if start is after end
				if (RangeStart.Value > RangeEnd.Value)
				{
					// Setting DialogResult to None and returning stops the later OK assignment, so
					// the dialog stays open.
					TalvoNix.UserInterface.Utility.MessageBoxShow(UIContent.ForecastAverageRangeDateError);
					this.DialogResult = System.Windows.Forms.DialogResult.None;
					return;
				}
			}
			this.DialogResult = System.Windows.Forms.DialogResult.OK;
		}

		#endregion
		#region Public Properties

		/// <summary>
		/// rbInterval takes precedence over rbDates, and if neither is checked the result is None.
		/// </summary>
		public ProgressItem.ForecastAverageRangeOptions SelectedOption
		{
			get
			{
				if (rbInterval.Checked)
				{
					return ProgressItem.ForecastAverageRangeOptions.Interval;
				}
				if (rbDates.Checked)
				{
					return ProgressItem.ForecastAverageRangeOptions.Dates;
				}
				
				return ProgressItem.ForecastAverageRangeOptions.None;
			}
			// Any value other than Interval or Dates checks rbAll.
			set
			{
				rbInterval.Checked = value == ProgressItem.ForecastAverageRangeOptions.Interval;
				rbDates.Checked = value == ProgressItem.ForecastAverageRangeOptions.Dates;
				rbAll.Checked = !rbInterval.Checked && !rbDates.Checked;
			}
		}

		/// <summary>
		/// The setter applies the value only while rbInterval is checked and otherwise resets to
		/// index 0 (Day). SelectedOption must therefore be set before IntervalType for the value to
		/// stick.
		/// </summary>
		public ProgressItem.ForecastAverageRangeIntervalTypes IntervalType
		{
			get { return this.mDropDownOptions[this.cmbOption.SelectedIndex]; }
			set { this.cmbOption.SelectedIndex = rbInterval.Checked ? mDropDownOptions.IndexOf(value) : 0; }
		}

		public int Interval
		{
			get { return decimal.ToInt32(this.nudInterval.Value); }
			// Values below Minimum are raised to it, so 0 or -5 becomes 1. The getter truncates
			// the decimal to an int.
			set { this.nudInterval.Value = Math.Max(this.nudInterval.Minimum, (decimal)value); }
		}

		public DateTime? RangeStart
		{
			get { return GetDate(deRangeStart); }
			set { SetDate(deRangeStart, value); }
		}

		public DateTime? RangeEnd
		{
			get { return GetDate(deRangeEnd); }
			set { SetDate(deRangeEnd, value); }
		}

		private DateTime? GetDate(DateEditEx dateEdit)
		{
			return (DateTime?)dateEdit.EditValue;
		}

		/// <summary>
		/// Unlike the date filter dialog, a null here clears the editor.
		/// </summary>
		private void SetDate(DateEditEx dateEdit, DateTime? val)
		{
			if (val == null)
			{
				dateEdit.EditValue = null;
				return;
			}
			dateEdit.DateTime = val.Value;
		}

		#endregion
	}

	/// <summary>
	/// Shows forecast history in a register that cannot be edited and offers a ClearFilter action.
	/// </summary>
	public class ForecastHistoryDialog : StandardRegisterDialog
	{
		#region Override properties

		protected override bool IsRegisterReadOnly
		{
			get { return true; }
		}

		#endregion

		#region Init

		public ForecastHistoryDialog()
		{
			// The ClearFilter handler is wired in the constructor, before Init runs.
			ActionManager.AddActionHandler("ClearFilter", HandleClearFilter);
		}

		public override void Init(Job job, BusinessObjectFactory factory)
		{
			base.Init(job, factory);
		}

		/// <summary>
		/// Drops the current filter and reapplies the selection's hidden filter.
		/// </summary>
		private void HandleClearFilter(object sender, EventArgs e)
		{
			this.mFilter = null;
			this.SetSelectionHiddenFilter();
		}

		/// <summary>
		/// Can only narrow what the base class allows. ClearFilter is disabled when the filter is
		/// missing or has no conditions.
		/// </summary>
		public override bool IsActionEnabled(TalvoNix.SecurityServices.Action action, ActionEventArgs e)
		{
			bool isEnabled = base.IsActionEnabled(action, e);
			if (isEnabled && action.Identifier == "ClearFilter")
			{
				// Disable the clear filter id if there is no filter created
				if (this.mFilter == null || this.mFilter.Conditions.Count == 0)
				{
					isEnabled = false;
				}
			}

			return isEnabled;
		}

		#endregion
	}
}
