using System.Drawing;
using System.Windows.Forms;

namespace TalvoNix.UserInterface
{
	/// <summary>
	/// The layout of the resource register dialog: the register control filling the window.
	/// </summary>
	public partial class ResourceRegisterForm : HDForm
	{
		public ResourceRegisterControl resourceRegisterControl;

		public ResourceRegisterForm()
		{
			resourceRegisterControl = new ResourceRegisterControl();
			resourceRegisterControl.Name = "resourceRegisterControl";
			resourceRegisterControl.Dock = DockStyle.Fill;
			Controls.Add(resourceRegisterControl);
			ClientSize = new Size(900, 560);
		}
	}
}
