using System.Windows.Forms;

namespace TalvoNix.UserInterface
{
	/// <summary>The OK and Cancel buttons of a small dialog that its caller reads after ShowDialog (DialogResult).</summary>
	internal static class DialogButtons
	{
		/// <summary>Adds OK and Cancel at the bottom of the form (Enter and Escape press them).</summary>
		public static void AddOkCancel(Form form)
		{
			FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 34 };
			Button cancel = new Button { Name = "btnCancel", Text = "Cancel", DialogResult = DialogResult.Cancel };
			Button ok = new Button { Name = "btnOK", Text = "OK", DialogResult = DialogResult.OK };
			buttons.Controls.Add(cancel);
			buttons.Controls.Add(ok);
			form.Controls.Add(buttons);
			form.AcceptButton = ok;
			form.CancelButton = cancel;
		}
	}
}
