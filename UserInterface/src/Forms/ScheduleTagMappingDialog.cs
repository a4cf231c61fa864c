using System.Collections;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using TalvoNix.JobServices;

namespace TalvoNix.UserInterface
{
	/// <summary>
	/// Asks what a schedule tag field of jobs sends to the schedule: all of the cost items' tag, none,
	/// or an activity code of the schedule.
	/// </summary>
	public class ScheduleTagMappingDialog : HDForm
	{
		private readonly ListBox lstChoices;
		private readonly Button btnOK;
		private readonly Button btnCancel;

		private ScheduleTagMappingDialog(string columnName, PrimaveraScheduleHelper.ScheduleTagChoice[] choices, string currentValue)
		{
			Text = columnName;
			ClientSize = new Size(320, 300);
			MinimizeBox = false;
			MaximizeBox = false;
			ShowInTaskbar = false;
			lstChoices = new ListBox { Dock = DockStyle.Fill, IntegralHeight = false };
			lstChoices.Items.AddRange(choices);
			lstChoices.SelectedItem = choices.FirstOrDefault(c => c.Value == currentValue);
			lstChoices.DoubleClick += (s, e) => { if (lstChoices.SelectedItem != null) { DialogResult = DialogResult.OK; } };
			btnOK = new Button { Text = "OK", DialogResult = DialogResult.OK };
			btnCancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
			FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 34 };
			buttons.Controls.AddRange(new Control[] { btnCancel, btnOK });
			Controls.Add(lstChoices);
			Controls.Add(buttons);
			AcceptButton = btnOK;
			CancelButton = btnCancel;
		}

		/// <summary>The choice the user picked for the jobs' tag field (its value shown first); null when cancelled.</summary>
		public static PrimaveraScheduleHelper.ScheduleTagChoice PromptForScheduleTagChoice(IWin32Window owner, string columnName, ArrayList jobs)
		{
			Job firstJob = jobs.OfType<Job>().FirstOrDefault();
			string currentValue = (firstJob == null ? null : firstJob.GetColumnString(columnName));
			using (ScheduleTagMappingDialog dialog = new ScheduleTagMappingDialog(columnName, PrimaveraScheduleHelper.GetScheduleTagChoices(jobs), currentValue))
			{
				if (dialog.ShowDialog(owner) != DialogResult.OK)
				{
					return null;
				}
				return dialog.lstChoices.SelectedItem as PrimaveraScheduleHelper.ScheduleTagChoice;
			}
		}
	}
}
