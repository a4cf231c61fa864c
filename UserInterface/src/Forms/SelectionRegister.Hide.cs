using System;
using System.Windows.Forms;

namespace TalvoNix.UserInterface
{
	public partial class SelectionRegister
	{
		protected override void OnHandleCreated(EventArgs e)
		{
			base.OnHandleCreated(e);
			Utility.HideAllSelectionRegisters += HandleHideAllSelectionRegisters;
		}

		protected override void OnHandleDestroyed(EventArgs e)
		{
			Utility.HideAllSelectionRegisters -= HandleHideAllSelectionRegisters;
			base.OnHandleDestroyed(e);
		}

		/// <summary>The pick is cancelled and the register closes.</summary>
		private void HandleHideAllSelectionRegisters(object sender, EventArgs e)
		{
			if (InvokeRequired)
			{
				BeginInvoke(new MethodInvoker(() => HandleHideAllSelectionRegisters(sender, e)));
				return;
			}
			if (Visible)
			{
				DialogResult = DialogResult.Cancel;
				Close();
			}
		}
	}
}
