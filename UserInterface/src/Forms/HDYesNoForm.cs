using System.Drawing;
using System.Windows.Forms;

namespace TalvoNix.UserInterface
{
	/// <summary>The answers a confirmation offers.</summary>
	public enum ConfirmationOptions
	{
		YesNo
	}

	/// <summary>An answer to a confirmation.</summary>
	public enum ConfirmationCode
	{
		Yes,
		No
	}

	/// <summary>What the user answered to a confirmation.</summary>
	public class ConfirmationResult
	{
		public ConfirmationCode mCode;

		public ConfirmationResult(ConfirmationCode code)
		{
			mCode = code;
		}
	}

	/// <summary>
	/// Asks the user to confirm: the message with Yes and No buttons, the default answer's button
	/// focused; closing the window answers No.
	/// </summary>
	public class HDYesNoForm : HDForm
	{
		private Label lblMessage;
		private Button btnYes;
		private Button btnNo;
		private ConfirmationResult mConfirmationResult = new ConfirmationResult(ConfirmationCode.No);

		public HDYesNoForm(ConfirmationOptions options, ConfirmationCode defaultCode, string message, string caption)
		{
			Text = caption;
			lblMessage = new Label();
			lblMessage.Name = "lblMessage";
			lblMessage.Text = message;
			lblMessage.Location = new Point(12, 12);
			lblMessage.Size = new Size(400, 120);
			btnYes = new Button();
			btnYes.Name = "btnYes";
			btnYes.Text = "Yes";
			btnYes.DialogResult = DialogResult.Yes;
			btnYes.Location = new Point(256, 140);
			btnYes.Click += (s, e) => mConfirmationResult = new ConfirmationResult(ConfirmationCode.Yes);
			btnNo = new Button();
			btnNo.Name = "btnNo";
			btnNo.Text = "No";
			btnNo.DialogResult = DialogResult.No;
			btnNo.Location = new Point(337, 140);
			btnNo.Click += (s, e) => mConfirmationResult = new ConfirmationResult(ConfirmationCode.No);
			Controls.AddRange(new Control[] { lblMessage, btnYes, btnNo });
			AcceptButton = (defaultCode == ConfirmationCode.Yes ? btnYes : btnNo);
			CancelButton = btnNo;
			ClientSize = new Size(424, 176);
		}

		/// <summary>The user's answer (No until Yes is chosen).</summary>
		public ConfirmationResult ConfirmationResult
		{
			get { return mConfirmationResult; }
		}
	}
}
