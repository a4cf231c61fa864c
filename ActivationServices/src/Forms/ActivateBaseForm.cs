using System;
using System.Drawing;
using System.Windows.Forms;

using TalvoNix.CommonStrings;

namespace TalvoNix.ActivationServices
{
	/// <summary>
	/// The designer base of the activation wizard's pages: the page's controls above a Back / Next /
	/// Cancel bar. Back and Next first store the page's entries.
	/// </summary>
	public class ActivateBaseForm : Form
	{
		protected Button btnBack;
		protected Button btnNext;
		protected Button btnCancel;

		public ActivateBaseForm()
		{
			InitializeComponent();
		}

		private void InitializeComponent()
		{
			this.btnBack = new Button();
			this.btnNext = new Button();
			this.btnCancel = new Button();
			this.SuspendLayout();

			this.btnBack.Text = "< Back";
			this.btnBack.Location = new Point(220, 278);
			this.btnBack.Size = new Size(80, 25);
			this.btnBack.Click += new EventHandler(HandleBackClick);

			this.btnNext.Text = "Next >";
			this.btnNext.Location = new Point(304, 278);
			this.btnNext.Size = new Size(80, 25);
			this.btnNext.Click += new EventHandler(HandleNextClick);

			this.btnCancel.Text = "Cancel";
			this.btnCancel.Location = new Point(396, 278);
			this.btnCancel.Size = new Size(80, 25);
			this.btnCancel.Click += new EventHandler(HandleCancelClick);

			this.AcceptButton = this.btnNext;
			this.ClientSize = new Size(488, 314);
			this.Controls.Add(this.btnBack);
			this.Controls.Add(this.btnNext);
			this.Controls.Add(this.btnCancel);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = Tokens.Components.ProductNameEstimate + " Activation";
			this.ResumeLayout(false);
		}

		/// <summary>
		/// Adds a label of the page's layout.
		/// </summary>
		protected Label AddLabel(string text, int x, int y, int width, int height)
		{
			Label label = new Label();
			label.Text = text;
			label.Location = new Point(x, y);
			label.Size = new Size(width, height);
			this.Controls.Add(label);
			return label;
		}

		/// <summary>
		/// Copies the page's entries to the wizard's settings.
		/// </summary>
		public virtual void StoreEntries()
		{
		}

		/// <summary>
		/// Closes the page without asking, e.g. before the next page is shown.
		/// </summary>
		public void CloseDialog()
		{
			this.Hide();
			this.Close();
		}

		protected virtual void HandleBack(EventArgs e)
		{
		}

		protected virtual void HandleNext(EventArgs e)
		{
		}

		protected virtual void HandleCancel(EventArgs e)
		{
		}

		private void HandleBackClick(object sender, EventArgs e)
		{
			StoreEntries();
			HandleBack(e);
		}

		private void HandleNextClick(object sender, EventArgs e)
		{
			StoreEntries();
			HandleNext(e);
		}

		private void HandleCancelClick(object sender, EventArgs e)
		{
			HandleCancel(e);
		}
	}
}
