using System;
using TalvoNix.UserInterface;
using TalvoNix.JobServices;

namespace TalvoNix.JobProgressServices.GUI
{
	/// <summary>
	///  Dialog for getting a Production Driver name.
	///  RQ.JCM.4
	/// </summary>
	public class ProductionDriverSelectionDialog : ProductionDriverSelectionForm
	{
		/// <summary>
		///  initializes a new instance of the ProductionDriverSelectionDialog class
		///  with the specified state for the displayed controls.
		/// </summary>
		/// <param name="onlySelected">if true, hide the controls fro targeting target
		///  (Task Resource Codes) to try and stay on-topic with the Production Driver
		///  use (Commands Tab)</param>
		public ProductionDriverSelectionDialog( bool onlySelected )
		{
			grpMain.Text = onlySelected ?
				UIContent.ProductionDriverSelectionFormTitleSelectedItems :
				UIContent.ProductionDriverSelectionFormTitleAllItems;

			// RQ.JCM.23666
			Utility.ConfigureComboBox( null, cmbProductionDriver.Properties,
				ProgressItemFactory.GetFactory().GetPredefinedValues( "DisplayedProductionDriver" ),
				false,
				false );

			// Starting with no item selected makes SelectedProductionDriver return null until the
			// user picks one, so callers must treat null as "nothing chosen".
			cmbProductionDriver.SelectedIndex = -1;
		}

		#region Methods and Properties
		/// <summary>
		///  Returns the Production Driver name for the Progress Item
		/// </summary>
		public string SelectedProductionDriver
		{
			get
			{
				// The "as" cast yields null when nothing is selected or the item is not a string.
				return cmbProductionDriver.SelectedItem as string;
			}
		}
		#endregion
	}
}
