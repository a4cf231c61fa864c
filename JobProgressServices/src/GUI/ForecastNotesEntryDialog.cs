/*
 * Asks for notes when a job moves from one forecast method to another, and shows both methods. OK
 * closes the dialog only if the trimmed notes are non-empty, or if the new method is neither plug
 * nor detailed. Otherwise it shows a message naming the new method and the dialog stays open. The
 * one-argument constructor shows the same method as both old and new.
 */
using System;
using TalvoNix.JobServices;
using TalvoNix.UserInterface;
using TalvoNix.UtilityServices;

namespace TalvoNix.JobProgressServices.GUI
{
  public class ForecastNotesEntryDialog: ForecastNotesEntryForm
  {
    private bool mIsEmptyNotesAllowed;

    public ForecastNotesEntryDialog(ForecastMethod method): this(method, method){}

    public ForecastNotesEntryDialog(ForecastMethod methodOld, ForecastMethod methodNew)
    {
      btnOK.Click += HandleOkClick;
      btnCancel.Click += HandleCancelClick;
      lblForecastMethodOld.Text = methodOld.ToString();
      lblForecastMethodNew.Text = methodNew.ToString();

      // Notes are required whenever the new method is a plug or a detailed method.
      mIsEmptyNotesAllowed = !methodNew.IsPlug && !methodNew.IsDetailed;
    }


    #region Public Properties

    public string Notes
    {
      // Reads back trimmed text, so surrounding spaces are never returned.
      get{ return GetNotes(); }
      set{ txtNotes.Text = value; }
    }

    #endregion Public Properties


    #region Private Methods

    private void HandleOkClick(object sender, System.EventArgs e)
    {
      if(mIsEmptyNotesAllowed || !string.IsNullOrEmpty(GetNotes()))
        DialogResult = System.Windows.Forms.DialogResult.OK;
      else
        Utility.MessageBoxShow(string.Format(UIContent.ForecastNotesEntryDialogNotesMissing, lblForecastMethodNew.Text));
    }


    private void HandleCancelClick(object sender, System.EventArgs e)
    {
      DialogResult = System.Windows.Forms.DialogResult.Cancel;
    }
    
    private string GetNotes()
    {
      // A null text box value becomes empty, and "   " trims to "", which fails the required-notes
      // check in HandleOkClick.
      return (txtNotes.Text ?? string.Empty).Trim();
    }

    #endregion Private Methods
  }
}
