using System;
using System.Collections;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using TalvoNix.UserInterface;

namespace TalvoNix.JobServices.GUI
{
	/// <summary>
	/// Copies objects of one job into another (e.g. resources from the library job "HDLibrary"):
	/// lists the source job's objects with the fields that are compared, marks each as new,
	/// different or the same as the destination's like object, and copies the checked ones.
	/// </summary>
	public partial class CopyBusinessObjectsDialog : HDForm
	{
		/// <summary>What a subclass may change while the dialog is built: mControl is the dialog.</summary>
		public partial class CopyBusinessObjectsHelper
		{
			public CopyBusinessObjectsDialog mControl;
			public BusinessObjectFactory mFactory;
		}

		public GroupBox grpSelectedObjects;
		public Label lblSelectedNew;
		public ListView lvwObjects;
		public Button btnOK;
		public Button btnCancel;

		private readonly Job mSourceJob;
		private readonly Job mDestinationJob;
		private readonly BusinessObjectFactory[] mFactories;
		private CopyBusinessObjectsHelper mHelper;

		public CopyBusinessObjectsDialog(Job sourceJob, Job destinationJob, BusinessObjectFactory[] factories)
		{
			mSourceJob = sourceJob;
			mDestinationJob = destinationJob;
			mFactories = factories;

			// Laid out by anchors, so a subclass may narrow the group at the bottom left (e.g. for its options beside it).
			ClientSize = new Size(760, 480);
			lvwObjects = new ListView { Name = "lvwObjects", View = View.Details, CheckBoxes = true, FullRowSelect = true, Bounds = new Rectangle(0, 0, 760, 352),
				Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right };
			grpSelectedObjects = new GroupBox { Name = "grpSelectedObjects", Text = UIContent.CopyBusinessObjectsDialogGroupSelected, Bounds = new Rectangle(8, 356, 744, 86),
				Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right };
			lblSelectedNew = new Label { Name = "lblSelectedNew", Bounds = new Rectangle(12, 24, 180, 20) };
			grpSelectedObjects.Controls.Add(lblSelectedNew);
			FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 34 };
			btnCancel = new Button { Name = "btnCancel", Text = "Cancel", DialogResult = DialogResult.Cancel };
			btnOK = new Button { Name = "btnOK", Text = "OK" };
			buttons.Controls.AddRange(new Control[] { btnCancel, btnOK });
			Controls.Add(lvwObjects);
			Controls.Add(grpSelectedObjects);
			Controls.Add(buttons);
			AcceptButton = btnOK;
			CancelButton = btnCancel;
			Text = String.Format("{0} -> {1}", sourceJob.Code, destinationJob.Code);
			btnOK.Click += HandleOKClick;
			lvwObjects.ItemChecked += (s, e) => UpdateSelectedCounts();
		}

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			mHelper = new CopyBusinessObjectsHelper { mControl = this, mFactory = mFactories[0] };
			// A subclass's options (e.g. the resources' quoted prices) decide what the list shows.
			AddOptionalUI(mHelper);
			Populate();
		}

		/// <summary>The objects that OK copies.</summary>
		public ArrayList CheckedObjects
		{
			get { return new ArrayList(lvwObjects.CheckedItems.Cast<ListViewItem>().Select(item => item.Tag).ToArray()); }
		}

		/// <summary>Fills the list with the source job's objects and their compare state.</summary>
		public void Populate()
		{
			lvwObjects.BeginUpdate();
			lvwObjects.Items.Clear();
			lvwObjects.Columns.Clear();
			foreach (BusinessObjectFactory factory in mFactories)
			{
				string[] fields = GetFieldsToAutoCompareAndDisplay(factory) ?? new string[0];
				if (lvwObjects.Columns.Count == 0)
				{
					lvwObjects.Columns.Add(UIContent.CopyBusinessObjectsDialogColumnStatus, 90);
					foreach (string field in fields)
					{
						lvwObjects.Columns.Add(GetNonHumanReadableColumnCaption(factory, field) ?? factory.GetCaption(mSourceJob, field), 110);
					}
				}
				foreach (BusinessObject source in factory.GetBusinessObjects(mSourceJob).Cast<BusinessObject>().OrderBy(b => b))
				{
					BusinessObject like = source.GetLikeInstance(mDestinationJob, null);
					bool isDifferent = like != null && fields.Any(field => IsFieldDifferent(like, source, field));
					string status = (like == null ? UIContent.CopyBusinessObjectsDialogStatusNew : (isDifferent ? UIContent.CopyBusinessObjectsDialogStatusDifferent : UIContent.CopyBusinessObjectsDialogStatusSame));
					ListViewItem item = new ListViewItem(status) { Tag = source };
					foreach (string field in fields)
					{
						ColumnInfo info = factory.GetColumnInfo(field);
						object value = (info == null ? null : GetCellValue(source, info));
						item.SubItems.Add(value == null ? String.Empty : Convert.ToString(value));
					}
					lvwObjects.Items.Add(item);
				}
			}
			lvwObjects.EndUpdate();
			UpdateSelectedCounts();
		}

		private bool IsFieldDifferent(BusinessObject destinationObject, BusinessObject sourceObject, string field)
		{
			bool handled;
			bool isDifferent = IsDifferent(destinationObject, sourceObject, field, out handled);
			if (handled)
			{
				return isDifferent;
			}
			if (sourceObject.Factory.GetColumnInfo(field) == null)
			{
				return false;
			}
			return !String.Equals(destinationObject.GetColumnValueText(field), sourceObject.GetColumnValueText(field));
		}

		private void UpdateSelectedCounts()
		{
			lblSelectedNew.Text = String.Format(UIContent.CopyBusinessObjectsDialogSelectedCount, lvwObjects.CheckedItems.Count, lvwObjects.Items.Count);
		}

		private void HandleOKClick(object sender, EventArgs e)
		{
			ArrayList selected = CheckedObjects;
			if (selected.Count > 0)
			{
				Hashtable responses = GetUserResponses(mHelper);
				BusinessObjectFactory factory = mFactories[0];
				// The copies are made on the business-object thread.
				BusinessObjectFactory.RequestWork(new[] { mDestinationJob }, factory, "InsertBusinessObjects", true,
					mDestinationJob, null, selected, BusinessObjectFactory.InsertActionFlags.Copy, responses, false);
			}
			DialogResult = DialogResult.OK;
			Close();
		}

		/// <summary>Lets a subclass add its own options to the dialog.</summary>
		protected virtual void AddOptionalUI(CopyBusinessObjectsHelper helper)
		{
		}

		/// <summary>The answers the copy passes on to the factory.</summary>
		protected virtual Hashtable GetUserResponses(CopyBusinessObjectsHelper helper)
		{
			return new Hashtable();
		}

		/// <summary>The fields shown and compared for the factory's objects.</summary>
		protected virtual string[] GetFieldsToAutoCompareAndDisplay(BusinessObjectFactory factory)
		{
			return factory.ColumnInfos.Where(c => c.HumanReadableIndex >= 0).OrderBy(c => c.HumanReadableIndex).Select(c => c.mColumnName).ToArray();
		}

		/// <summary>The caption of a field the factory shows no caption for; null takes the factory's.</summary>
		protected virtual string GetNonHumanReadableColumnCaption(BusinessObjectFactory factory, string columnName)
		{
			return null;
		}

		/// <summary>The value the list shows for the object's column.</summary>
		protected virtual object GetCellValue(BusinessObject businessObject, ColumnInfo info)
		{
			return businessObject.GetColumnValueText(info.mColumnName);
		}

		/// <summary>The value the list shows for a column of a row the subclass made itself.</summary>
		protected virtual object GetCellValue(BusinessObject businessObject, DataRow row, string columnName)
		{
			return (row != null && row.Table.Columns.Contains(columnName) ? row[columnName] : null);
		}

		/// <summary>Compares one field; handled false leaves the comparison to the dialog.</summary>
		protected virtual bool IsDifferent(BusinessObject jobObject, BusinessObject libraryObject, string columnName, out bool handled)
		{
			handled = false;
			return false;
		}

		/// <summary>
		/// Asks for the job to copy from; a job that was not open is loaded (isLoaded false: the caller closes it).
		/// </summary>
		public static Job PromptForAndLoadSourceJob(IWin32Window owner, Job currentJob, out bool isLoaded)
		{
			isLoaded = false;
			using (Form prompt = new Form())
			{
				ComboBox cboJob = new ComboBox { Dock = DockStyle.Top };
				foreach (Job job in JobFactory.GetFactory().GetLoadedJobs().Where(j => j != currentJob))
				{
					cboJob.Items.Add(job.Code);
				}
				Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Dock = DockStyle.Bottom };
				prompt.Text = UIContent.CopyBusinessObjectsDialogPromptSourceJob;
				prompt.Controls.Add(cboJob);
				prompt.Controls.Add(ok);
				prompt.AcceptButton = ok;
				prompt.ClientSize = new Size(320, 70);
				if (prompt.ShowDialog(owner) != DialogResult.OK || String.IsNullOrEmpty(cboJob.Text))
				{
					return null;
				}
				isLoaded = JobFactory.GetFactory().IsLoaded(cboJob.Text);
				return (isLoaded ? JobFactory.GetFactory().GetJob(cboJob.Text) : Job.LoadJob(cboJob.Text));
			}
		}
	}
}
