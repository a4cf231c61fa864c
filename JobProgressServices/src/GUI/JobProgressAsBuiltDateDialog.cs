/*
 * Collects an optional date range, where a checkbox turns the start and end date editors on or
 * off. On OK the range is checked and the dialog stays open if the start is later than the end.
 * The properties read and write the editors directly, so either date can be null. Validation runs
 * whether or not the checkbox is ticked.
 */
using System;
using TalvoNix.UserInterface;
using TalvoNix.UtilityServices;

namespace TalvoNix.JobProgressServices.GUI
{
  public class JobProgressAsBuiltDateDialog: JobProgressAsBuiltDateForm
  {
    public JobProgressAsBuiltDateDialog()
    {
      btnOK.Click += btnOK_Click;
      cbEnabled.CheckedChanged += cbEnabled_CheckedChanged;
      // Runs the handler once so the editors' enabled state matches the checkbox's starting state
      // before any change event fires.
      cbEnabled_CheckedChanged(null, null);
    }

    private void cbEnabled_CheckedChanged(object sender, EventArgs e)
    {
      deRangeStart.Enabled = deRangeEnd.Enabled = cbEnabled.Checked;
    }

    private void btnOK_Click(object sender, EventArgs e)
    {
      // DialogResult stays None, which keeps the dialog open, when the start date is after the
      // end date.
      if (!ValidateRange())
        this.DialogResult = System.Windows.Forms.DialogResult.None;
      else
        this.DialogResult = System.Windows.Forms.DialogResult.OK;
    }

    private bool ValidateRange()
    {
      DateTime? startDate = GetDate(deRangeStart), endDate = GetDate(deRangeEnd);
      // The range is rejected only when both dates are set, for example a start one day after the
      // end. A range with one end empty passes.
      if (startDate.HasValue && endDate.HasValue && startDate.Value > endDate.Value)
      {
        Utility.MessageBoxShow(UIContent.ForecastAverageRangeDateError);
        return false;
      }

      return true;
    }

    public bool RangeEnabled
    {
      get{ return cbEnabled.Checked; }
      set{ cbEnabled.Checked = value; }
    }

    public DateTime? StartDate
    {
      get{ return GetDate(deRangeStart); }
      set{ SetDate(deRangeStart, value); }
    }

    public DateTime? EndDate
    {
      get{ return GetDate(deRangeEnd); }
      set{ SetDate(deRangeEnd, value); }
    }

    private DateTime? GetDate(DateEditEx dateEdit)
    {
      // EditValue has to be null or a DateTime for this cast; an empty editor yields null.
      return (DateTime?)dateEdit.EditValue;
    }

    private void SetDate(DateEditEx dateEdit, DateTime? val)
    {
      // Null clears the editor; any other value is applied through the DateTime property.
      if (val == null)
        dateEdit.EditValue = null;
      else
        dateEdit.DateTime = (DateTime)val;
    }
  }
}
