/*
 * Lets the user pick a forecast method for a job and type notes, with the lookup limited by a
 * filter to methods whose IsMethodAllowed is true. The constructor wires the lookup controller and
 * sets the group title depending on whether only selected items apply. It then hides the controls
 * tagged "Budget" and shrinks the form by the height they took up. Callers read
 * SelectedForecastMethod, KeepCurrentNotes and Notes once the dialog has closed.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using TalvoNix.DataAccess;
using TalvoNix.JobServices;
using TalvoNix.UserInterface;
using TalvoNix.UtilityServices;

namespace TalvoNix.JobProgressServices.GUI
{
  public class ForecastMethodSelectionDialog: ForecastMethodSelectionForm
  {
    private Job mJob;
    private BusinessObjectLookUpController mBoluc;

    public ForecastMethodSelectionDialog(Job job, bool onlySelected)
    {
      mJob = job;
      mBoluc = new BusinessObjectLookUpController(job, ForecastMethodFactory.GetFactory(), null, lkupForecastMethod, false);

      Filter forecastMethodFilter = new Filter();
      forecastMethodFilter.AddCondition("IsMethodAllowed", Condition.OperatorType.Equals, true);

      mBoluc.RowFilter = forecastMethodFilter;
      // The lookup only offers existing methods, so its New button is hidden.
      mBoluc.CanDisplayNewButton = false;

      string text = UIContent.ForecastMethodSelectionFormTitleAllItems;
      if(onlySelected)
      {
        text = UIContent.ForecastMethodSelectionFormTitleSelectedItems;
      }
      grpMain.Text = text;
      chkKeepNotes.CheckedChanged += new System.EventHandler(HandleKeepNotesCheckedChanged);

      // Hide controls that we don't need, and adjust sizing.
      var budgetControls = tlpGroup.Controls.OfType<Control>().Where(c => Object.Equals(c.Tag, "Budget"));
      // The form must hold at least one control tagged "Budget", because Max and Min throw on an
      // empty sequence. For example, tagged controls spanning from Top 40 to Bottom 100 remove 60
      // pixels.
      int heightToSubtract = budgetControls.Max(c => c.Bottom) - budgetControls.Min(c => c.Top);
      foreach(var control in budgetControls)
      {
        control.Visible = false;
      }

      this.ClientSize = new System.Drawing.Size(this.ClientSize.Width, this.ClientSize.Height - heightToSubtract);
      // The minimum size drops by the same amount so it does not exceed the smaller height.
      this.MinimumSize = new System.Drawing.Size(this.MinimumSize.Width, this.MinimumSize.Height - heightToSubtract);
    }


    private void HandleKeepNotesCheckedChanged(object sender, System.EventArgs e)
    {
      // Notes can only be typed while the current notes are not being kept.
      this.txtNotes.Enabled = !chkKeepNotes.Checked;
    }


    public ForecastMethod SelectedForecastMethod
    {
      // Null when nothing is selected or the selection is not a ForecastMethod.
      get { return mBoluc.SelectedValue as ForecastMethod; }
    }


    public bool KeepCurrentNotes
    {
      get { return chkKeepNotes.Checked; }
    }

    public string Notes
    {
      get { return txtNotes.Text; }
    }
  }
}
