using TalvoNix.JobServices;
using TalvoNix.JobServices.GUI;

namespace TalvoNix.UserInterface
{
	/// <summary>
	/// The register the user picks objects of a factory from when the factory names no register
	/// (DialogManager.ShowSelectionRegisterDialog): OK or a double-click on a row ends the pick;
	/// Cancel or closing the form cancels it.
	/// </summary>
	public partial class SelectionRegister : StandardRegisterDialog
	{
		public SelectionRegister()
		{
			gridControl.DoubleClick += (s, e) => FinishSelection();
		}

		/// <summary>Shows the objects the filter lets through; allowMultiSelect allows picking several.</summary>
		public override void ActivateSelectionMode(bool allowMultiSelect, Filter filter)
		{
			base.ActivateSelectionMode(allowMultiSelect, filter);
			gridControl.PrimaryView.OptionsSelection.MultiSelect = allowMultiSelect;
		}
	}
}
