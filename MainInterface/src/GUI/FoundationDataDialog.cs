using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using TalvoNix.JobServices;
using TalvoNix.JobServices.GUI;
using TalvoNix.UserInterface;

namespace TalvoNix.MainInterface.GUI
{
	/// <summary>
	/// The foundation data of a job: one tab per factory whose editing register is this dialog
	/// (accounts, quantity roll-ups, ...), each holding that factory's register dialog; it opens on
	/// the tab of the factory it was asked for.
	/// </summary>
	public class FoundationDataDialog : HDForm, IRegisterDialog
	{
		private TabControl tabFactories;

		public FoundationDataDialog()
		{
			tabFactories = new TabControl();
			tabFactories.Dock = DockStyle.Fill;
			Controls.Add(tabFactories);
			ClientSize = new Size(760, 480);
			StartPosition = FormStartPosition.CenterScreen;
		}

		public void Init(Job job, BusinessObjectFactory factory)
		{
			Text = "Foundation Data - " + job.Code;
			foreach (BusinessObjectFactory tabFactory in Startup.Factories.Where(f => f.GetRegisterDialogTypeForEditing() == GetType()))
			{
				Form register = DialogManager.CreateRegisterDialog(job, tabFactory, tabFactory.GetRegisterDialogType());
				register.TopLevel = false;
				register.FormBorderStyle = FormBorderStyle.None;
				register.Dock = DockStyle.Fill;
				TabPage page = new TabPage(tabFactory.TableName);
				page.Controls.Add(register);
				tabFactories.TabPages.Add(page);
				register.Show();
				if (tabFactory == factory)
				{
					tabFactories.SelectedTab = page;
				}
			}
		}
	}
}
