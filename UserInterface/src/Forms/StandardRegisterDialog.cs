using System.Drawing;
using System.Windows.Forms;
using TalvoNix.DataAccess;
using TalvoNix.JobServices;
using TalvoNix.UserInterface;

namespace TalvoNix.JobServices.GUI
{
	/// <summary>
	/// The register of a factory's objects in a job: a grid of the objects with the commands of
	/// its RegisterController.
	/// </summary>
	public class StandardRegisterDialog : HDForm, IRegisterDialog
	{
		public GridControlEx gridControl;
		protected Job mJob;
		protected BusinessObjectFactory mFactory;
		protected RegisterController mRegisterController;
		protected DecimalPrecisionController mDpController = new DecimalPrecisionController();

		public StandardRegisterDialog()
		{
			gridControl = new GridControlEx();
			gridControl.Name = "gridControl";
			gridControl.Dock = DockStyle.Fill;
			Controls.Add(gridControl);
			ClientSize = new Size(640, 420);
			StartPosition = FormStartPosition.CenterScreen;
		}

		public RegisterController RegisterController
		{
			get { return mRegisterController; }
		}

		/// <summary>True for a register whose objects are only looked at (no new, edit or delete).</summary>
		protected virtual bool IsRegisterReadOnly
		{
			get { return false; }
		}

		/// <summary>
		/// Shows the factory's objects of the job (those the filter's first condition names, when a
		/// filter is set).
		/// </summary>
		public virtual void Init(Job job, BusinessObjectFactory factory)
		{
			mJob = job;
			mFactory = factory;
			if (mFilter == null)
			{
				mFilter = new Filter();
			}
			Condition condition = (mFilter.Conditions.Count > 0 ? (Condition)mFilter.Conditions[0] : null);
			mRegisterController = new RegisterController(job, this, factory, gridControl, null, IsRegisterReadOnly,
				(condition == null ? null : condition.FieldName), (condition == null ? null : condition.FilterValue));
			SetGridView(gridControl.PrimaryView);
			Text = factory.TableName + " - " + job.Code;
		}
	}

	/// <summary>
	/// The record dialog of objects known by a description only.
	/// </summary>
	public class BareDescriptionRecordDialog : RecordForm, IRecordDialog
	{
		public TextBox txtDescription;
		private RecordDialogController mDialogController;

		public BareDescriptionRecordDialog()
		{
			txtDescription = new TextBox();
			txtDescription.Name = "txtDescription";
			txtDescription.Width = 260;
			AddField(NewLabel("Description:"), txtDescription);
			ClientSize = new Size(420, 140);
		}

		public virtual void Init(RecordDialogController controller)
		{
			if (mDialogController == null)
			{
				controller.BindControlToProperty(txtDescription, "Description");
			}
			mDialogController = controller;
			Text = controller.Factory.TableName;
		}
	}
}
