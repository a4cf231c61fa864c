using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace TalvoNix.UserInterface
{
	/// <summary>
	/// Lists the resources (code and description) a job being published uses that the timesheet
	/// warehouse does not hold yet; OK publishes the job with them, Cancel skips the job.
	/// </summary>
	public class PublishJobExtraResourcesForm : HDForm
	{
		private Label lblMessage;
		private ListView lvResources;
		private Button btnOK;
		private Button btnCancel;

		public PublishJobExtraResourcesForm(string jobCode, Dictionary<string, string> newResourceCodes)
		{
			Text = jobCode;
			lblMessage = new Label();
			lblMessage.Name = "lblMessage";
			lblMessage.Text = "The job '" + jobCode + "' uses resources the timesheet warehouse does not hold yet. Publish the job with them?";
			lblMessage.Dock = DockStyle.Top;
			lblMessage.Height = 40;
			lvResources = new ListView();
			lvResources.Name = "lvResources";
			lvResources.View = View.Details;
			lvResources.FullRowSelect = true;
			lvResources.Dock = DockStyle.Fill;
			lvResources.Columns.Add("Code", 100);
			lvResources.Columns.Add("Description", 240);
			foreach (KeyValuePair<string, string> resource in newResourceCodes)
			{
				lvResources.Items.Add(new ListViewItem(new[] { resource.Key, resource.Value }));
			}
			FlowLayoutPanel buttons = new FlowLayoutPanel();
			buttons.Dock = DockStyle.Bottom;
			buttons.FlowDirection = FlowDirection.RightToLeft;
			buttons.Height = 34;
			btnCancel = new Button();
			btnCancel.Name = "btnCancel";
			btnCancel.Text = "Cancel";
			btnCancel.DialogResult = DialogResult.Cancel;
			btnOK = new Button();
			btnOK.Name = "btnOK";
			btnOK.Text = "OK";
			btnOK.DialogResult = DialogResult.OK;
			buttons.Controls.Add(btnCancel);
			buttons.Controls.Add(btnOK);
			Controls.Add(lvResources);
			Controls.Add(lblMessage);
			Controls.Add(buttons);
			AcceptButton = btnOK;
			CancelButton = btnCancel;
			ClientSize = new Size(380, 300);
		}
	}
}
