using System;
using System.Drawing;
using System.Windows.Forms;

namespace TalvoNix.UserInterface
{
	/// <summary>
	/// The one progress window of long work: Init shows it with the number of steps and a caption,
	/// each Step moves the bar on and shows what is being done, WorkCompleted hides it. Calls from
	/// other threads are passed to the window's thread.
	/// </summary>
	public class ProgressBarDialog : Form
	{
		private static ProgressBarDialog mInstance;

		private readonly ProgressBar mProgressBar;
		private readonly Label mStepLabel;

		public static ProgressBarDialog Instance
		{
			get
			{
				if (mInstance == null || mInstance.IsDisposed)
				{
					mInstance = new ProgressBarDialog();
				}
				return mInstance;
			}
		}

		private ProgressBarDialog()
		{
			FormBorderStyle = FormBorderStyle.FixedDialog;
			ControlBox = false;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterScreen;
			ClientSize = new Size(420, 70);
			mStepLabel = new Label();
			mStepLabel.SetBounds(10, 8, 400, 18);
			mProgressBar = new ProgressBar();
			mProgressBar.SetBounds(10, 34, 400, 22);
			Controls.Add(mStepLabel);
			Controls.Add(mProgressBar);
			CreateHandle();
		}

		/// <summary>Shows the window with an empty bar of numberOfSteps steps.</summary>
		public void Init(int numberOfSteps, string caption)
		{
			if (InvokeRequired)
			{
				Invoke(new Action<int, string>(Init), numberOfSteps, caption);
				return;
			}
			Text = caption;
			mStepLabel.Text = string.Empty;
			mProgressBar.Minimum = 0;
			mProgressBar.Maximum = Math.Max(numberOfSteps, 1);
			mProgressBar.Value = 0;
			Show();
			Refresh();
		}

		/// <summary>Moves the bar one step on (never past its end) and shows the text.</summary>
		public void Step(string text)
		{
			if (InvokeRequired)
			{
				Invoke(new Action<string>(Step), text);
				return;
			}
			mStepLabel.Text = text;
			if (mProgressBar.Value < mProgressBar.Maximum)
			{
				mProgressBar.Value++;
			}
			Refresh();
		}

		/// <summary>Hides the window.</summary>
		public void WorkCompleted()
		{
			if (InvokeRequired)
			{
				Invoke(new Action(WorkCompleted));
				return;
			}
			Hide();
		}
	}
}
