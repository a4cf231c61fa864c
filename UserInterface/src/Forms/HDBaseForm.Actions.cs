namespace TalvoNix.UserInterface
{
	public partial class HDBaseForm
	{
		private JobServices.ActionManager mActionManager;

		/// <summary>The window's commands (made on first ask).</summary>
		public JobServices.ActionManager ActionManager
		{
			get
			{
				if (mActionManager == null)
				{
					mActionManager = new JobServices.ActionManager(this);
				}
				return mActionManager;
			}
		}

		/// <summary>The window's commands are made as it is first shown, once its Init has joined its actions.</summary>
		protected override void OnLoad(System.EventArgs e)
		{
			base.OnLoad(e);
			ActionManager.CreateInterface();
		}
	}
}

namespace TalvoNix.JobServices.GUI
{
	public partial class BusinessObjectActionEventArgs
	{
		/// <summary>The commands of the window the action was asked about in; null outside the product's windows.</summary>
		public JobServices.ActionManager ActionManager
		{
			get
			{
				TalvoNix.UserInterface.HDBaseForm form = ParentForm as TalvoNix.UserInterface.HDBaseForm;
				return (form == null ? null : form.ActionManager);
			}
		}
	}
}
