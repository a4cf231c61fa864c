using System;
using TalvoNix.JobServices;
using TalvoNix.JobServices.GUI;
using TalvoNix.SecurityServices;
using System.Reflection;
using TalvoNix.UtilityServices.Configuration;
using DevExpress.XtraGrid.Columns;
using Action = TalvoNix.SecurityServices.Action;

namespace TalvoNix.JobProgressServices.GUI
{
	/// <summary>
	/// Class for managing the UI state of the actions related to this BusinessObject.
	/// </summary>
	public class ProgressItemDetailExpenseFactoryActionConsumer : BusinessObjectFactoryActionConsumer
	{
        private PropertyInfo mCanCreateExpensesProperty;

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="factory"></param>
		public ProgressItemDetailExpenseFactoryActionConsumer( ProgressItemDetailExpenseFactory factory ) : base( factory )
		{
		}

		/// <summary>
		/// Starts from the base rule and can only narrow it; this override never enables an action
		/// the base disabled.
		/// </summary>
		public override bool IsActionEnabled( Action action, ActionEventArgs e )
		{
			bool enabled = base.IsActionEnabled( action, e );

			BusinessObjectActionEventArgs boae = ( BusinessObjectActionEventArgs )e;

			// No adding cost activity outside a cost activity.
		    if( boae.Action.Identifier == "EditNew" )
			{
				if (boae.Grid != null)
				{
					// When the grid shows no new-item row, adding from the grid is disabled as
					// well.
					enabled = enabled && ( boae.Grid.PrimaryView.OptionsView.NewItemRowPosition != DevExpress.XtraGrid.Views.Grid.NewItemRowPosition.None );
				}
				else if ( e.ParentForm is JobProgressDetailRecordDialog )
				{
                    // Use reflection to call a internal method that does not break
                    // the layering scheme.
                    if (this.mCanCreateExpensesProperty == null)
                    {
                        // The property lookup is cached after the first call; if it is not found,
                        // the dialog adds no restriction.
                        this.mCanCreateExpensesProperty = typeof(JobProgressDetailRecordDialog).GetProperty(
                            "CanCreateExpenses", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
                    }
				    if (this.mCanCreateExpensesProperty != null)
				    {
				        // This cast throws if CanCreateExpenses is not a bool property.
				        enabled = enabled && (bool)this.mCanCreateExpensesProperty.GetValue(e.ParentForm, null);
				    }
				}
			}

			return enabled;
		}
	}
}
