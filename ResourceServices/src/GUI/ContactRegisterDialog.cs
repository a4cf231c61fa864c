/*
 * Shows the contact register with a File menu entry that opens an address book import dialog, and
 * with actions that filter contacts by a resource or a quote group or clear those filters. Init
 * builds the RegisterController over the contact factory and the default seller setting factory,
 * listens for grid views being loaded, and applies the view setup at once to the primary view. The
 * two filter columns stay hidden. Picking a value writes a "contains" filter into the matching
 * column and attaches View_FilterFit to the controller's view. View_FilterFit then tests each
 * contact's default seller settings and detaches itself once neither column holds a filter.
 */
using System;
using System.Windows.Forms;
using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using TalvoNix.DataAccess;
using TalvoNix.JobServices;
using TalvoNix.JobServices.GUI;
using TalvoNix.UserInterface;
using TalvoNix.UtilityServices.Configuration;

namespace TalvoNix.ResourceServices.GUI
{
	public class ContactRegisterDialog : StandardRegisterDialog
	{
		private GridControlEx.ViewLoadedHandler mViewLoadedHandler;
		/// <summary>
		/// One delegate instance is kept so that the -= in HandleViewLoaded and View_FilterFit
		/// removes the same delegate that the += calls added.
		/// </summary>
		private FilterFitEventHandler mFilterFitHandler;
		private MenuStrip menuStrip;
		private ToolStripMenuItem menuItemFile;
		private ToolStripMenuItem menuItemOutlookImport;

		public ContactRegisterDialog()
		{
			menuStrip = new MenuStrip();
			menuItemFile = new ToolStripMenuItem();
			menuItemOutlookImport = new ToolStripMenuItem();
			menuStrip.Name = "menuStrip";
			menuStrip.Items.Add(menuItemFile);
			menuItemFile.Name = "menuItemFile";
			menuItemFile.Text = "&File";
			menuItemFile.DropDownItems.Add(menuItemOutlookImport);
			menuItemOutlookImport.Name = "menuItemOutlookImport";
			menuItemOutlookImport.Text = "Import from &Outlook...";
			menuItemOutlookImport.Click += new EventHandler(HandleOutlookImport);
			Controls.Add(menuStrip);
			// The handler casts the arguments with "as", so arguments of another type arrive as
			// null; the filter handlers never read them.
			ActionManager.AddActionHandler("FilterByResource", (sender, e) => menuItemFilterResource_Click(sender, e as BusinessObjectActionEventArgs));
			ActionManager.AddActionHandler("FilterByQuoteGroup", (sender, e) => menuItemFilterQuoteGroup_Click(sender, e as BusinessObjectActionEventArgs));
			ActionManager.AddActionHandler("FilterClear", menuItemFilterClear_Click);
			// Sets the icon once at construction; the override below sets it again whenever the
			// visual style changes.
			HandleVisualStyleChanged();
		}

		protected override void HandleVisualStyleChanged()
		{
			Icon = Utility.GetIcon("AddressBook.svg");
			base.HandleVisualStyleChanged ();
		}

		/// <summary>
		/// Must run before any filter action, because those handlers read mJob and
		/// mRegisterController, which are set only here.
		/// </summary>
		public override void Init(Job job, BusinessObjectFactory factory)
		{
			mJob = job;
			mFactory = factory;

			mRegisterController = new RegisterController(mJob, this,
				new BusinessObjectFactory[] { mFactory, DefaultSellerSettingFactory.GetFactory() },
				gridControl);

			mViewLoadedHandler = new GridControlEx.ViewLoadedHandler(HandleViewLoaded);
			gridControl.ViewLoaded += mViewLoadedHandler;

			// The handler is only created here; it is attached only while a resource or quote
			// group filter is active.
			mFilterFitHandler = new FilterFitEventHandler(View_FilterFit);
			
			// Called directly because the primary view can already be loaded before the ViewLoaded
			// subscription exists, so the event would not fire for it.
			HandleViewLoaded(gridControl.PrimaryView);
		}

		public override void ActivateSelectionMode(bool allowMultiSelect, Filter filter)
		{
			base.ActivateSelectionMode(allowMultiSelect, filter);
		}

		public override bool CanShowMenu
		{
			get { return true; }
		}

		private void HandleOutlookImport(object sender, EventArgs e)
		{
			using (AddressBookImportDialog dialog = new AddressBookImportDialog())
			{
				dialog.ShowDialog(this);
			}
		}

		/// <summary>
		/// Only the primary view is set up; other loaded views are left as they are.
		/// </summary>
		private void HandleViewLoaded(GridViewEx gridView)
		{
			if (gridView == gridControl.PrimaryView)
			{
				Filter hiddenFilter = new Filter();
				// The hidden filter keeps inactive contacts out of the register whatever the user
				// filters.
				hiddenFilter.AddCondition("IsActive", Condition.OperatorType.eq, true);
				gridView.HiddenFilter = hiddenFilter;

				bool hasUserFilter = false;

				// Both filter columns are hidden from the user. A restored layout can still carry
				// a filter on either one, and in that case the FilterFit check has to be attached
				// again.
				string[] columnNames = new string[] { "FilterByResource", "FilterByQuoteGroup" };
				foreach (string columnName in columnNames)
				{
					GridColumn column = gridView.Columns[columnName];
					if (column != null)
					{
						gridView.HideColumn(columnName);

						ColumnFilterInfoEx info = column.FilterInfo as ColumnFilterInfoEx;
						hasUserFilter |= (info != null && info.Filter != null);
					}
				}

				BusinessObjectView bov = (BusinessObjectView)gridView.DataSource;
		
				if (hasUserFilter)
				{
					mRegisterController.View.FilterFit += mFilterFitHandler;
					// ResetItems re-runs the filtering over the items so that the re-attached
					// View_FilterFit is applied to rows that are already loaded.
					mRegisterController.View.ResetItems();
				}
				else
				{
					mRegisterController.View.FilterFit -= mFilterFitHandler;
				}
			}
		}

		private void menuItemFilterResource_Click(object sender, BusinessObjectActionEventArgs e)
		{
			GridColumn column = gridControl.PrimaryView.Columns["FilterByResource"];
			ColumnFilterInfoEx filterInfoEx = column == null ? null : column.FilterInfo as ColumnFilterInfoEx;
			// Pre-fills the picker with the column's current filter value, or with an empty string
			// when the column has no filter.
			string initialFilterValue = (filterInfoEx == null ? "" : Convert.ToString(filterInfoEx.GetFirstFilterValue()));

			Resource selectedResource = null;

			string title = UIContent.ContactRegisterDialogPromptFilterByResources;

			using (FilterByResourceDialog dialog = new FilterByResourceDialog(mJob, initialFilterValue, title))
			{
				// Restricts the choices to resources returned by the factory's QuoteableFilter.
				dialog.SetFilter(ResourceFactory.GetFactory().QuoteableFilter);
				if (dialog.ShowDialog() == DialogResult.OK)
				{
					selectedResource = dialog.SelectedResource;
				}
			}

			if (selectedResource != null)
			{
				try
				{
					// Attached before the column filter is assigned, so the resource check is
					// already in place when the new filter is applied.
					mRegisterController.View.FilterFit += mFilterFitHandler;

					Filter filter = new Filter();
					// Stores the resource code; View_FilterFit compares it, ignoring case, with
					// the resource code of each default seller setting.
					filter.AddCondition("FilterByResource", Condition.OperatorType.contains, selectedResource.Code);
					column.FilterInfo = new ColumnFilterInfoEx(filter);
				}
				catch (Exception ex) { LogManager.Log(ex); }
			}
		}

		private void menuItemFilterQuoteGroup_Click(object sender, BusinessObjectActionEventArgs e)
		{
			GridColumn column = gridControl.PrimaryView.Columns["FilterByQuoteGroup"];
			ColumnFilterInfoEx filterInfoEx = column == null ? null : column.FilterInfo as ColumnFilterInfoEx;
			// Same pre-fill as the resource filter: the first filter value of the column, or an
			// empty string.
			string initialFilterValue = (filterInfoEx == null ? "" : Convert.ToString(filterInfoEx.GetFirstFilterValue()));

			QuoteGroupTag selectedQuoteGroup = null;

			using (FilterByQuoteGroupDialog dialog = new FilterByQuoteGroupDialog(mJob, initialFilterValue))
			{
				if (dialog.ShowDialog() == DialogResult.OK)
				{
					selectedQuoteGroup = dialog.SelectedQuoteGroup;
				}
			}

			if (selectedQuoteGroup != null)
			{
				try
				{
					mRegisterController.View.FilterFit += mFilterFitHandler;

					Filter filter = new Filter();
					// Stores the quote group description. View_FilterFit matches it against a
					// setting's own quote group or against the quote group of the setting's
					// resource.
					filter.AddCondition("FilterByQuoteGroup", Condition.OperatorType.contains, selectedQuoteGroup.Description);
					column.FilterInfo = new ColumnFilterInfoEx(filter);
				}
				catch (Exception ex) { LogManager.Log(ex); }
			}
		}

		/// <summary>
		/// Clears the user filters on the primary view. On its next call View_FilterFit finds both
		/// columns empty and unsubscribes itself.
		/// </summary>
		private void menuItemFilterClear_Click(object sender, EventArgs e)
		{
			using (new WaitCursor())
			{
				mRegisterController.GridControl.ClearUserFilter(mRegisterController.GridControl.PrimaryView);
			}
		}

		/// <summary>
		/// Runs for each business object being filtered. It only narrows the result: a column is
		/// checked only when e.IsFilterFit is still true. For example, a resource filter "ABC"
		/// keeps a contact that has a setting whose resource code is "abc". If a quote group filter
		/// is also set, one of the contact's settings must match the quote group too.
		/// </summary>
		public void View_FilterFit(object sender, FilterFitEventArgs e)
		{
			Contact contact = e.BusinessObject as Contact;

			GridColumn resourceFilterColumn = gridControl.PrimaryView.Columns["FilterByResource"];
			ColumnFilterInfoEx resourceFilterInfoEx = resourceFilterColumn == null ? null : resourceFilterColumn.FilterInfo as ColumnFilterInfoEx;
			bool hasResourceFilter = (resourceFilterInfoEx != null && resourceFilterInfoEx.Filter != null);

			if (hasResourceFilter && e.IsFilterFit)
			{
				string filterValue = Convert.ToString(resourceFilterInfoEx.GetFirstFilterValue());
				bool filterFit = false;

				foreach (DefaultSellerSetting setting in contact.DefaultSellerSettings)
				{
					if (setting.Resource != null
						&& String.Compare(setting.Resource.Code, filterValue, true) == 0)
					{
						filterFit = true;
						break;
					}
				}

				e.IsFilterFit = filterFit;
			}

			// A contact rejected by the resource test is not tested against the quote group. The
			// unsubscribe below is also skipped, which is correct because a resource filter is
			// still present.
			if (hasResourceFilter && !e.IsFilterFit)
			{
				return;
			}

			GridColumn quoteGroupFilterColumn = gridControl.PrimaryView.Columns["FilterByQuoteGroup"];
			ColumnFilterInfoEx quoteGroupFilterInfoEx = quoteGroupFilterColumn == null ? null : quoteGroupFilterColumn.FilterInfo as ColumnFilterInfoEx;
			bool hasQuoteGroupFilter = (quoteGroupFilterInfoEx != null && quoteGroupFilterInfoEx.Filter != null);

			if (hasQuoteGroupFilter && e.IsFilterFit)
			{
				string filterValue = Convert.ToString(quoteGroupFilterInfoEx.GetFirstFilterValue());
				bool filterFit = false;

				foreach (DefaultSellerSetting setting in contact.DefaultSellerSettings)
				{
					if ((setting.QuoteGroup != null
						&& String.Compare(setting.QuoteGroup.Description, filterValue, true) == 0)
						|| (setting.Resource != null && setting.Resource.QuoteGroup != null
						&& String.Compare(setting.Resource.QuoteGroup.Description, filterValue, true) == 0))
					{
						filterFit = true;
						break;
					}
				}

				e.IsFilterFit = filterFit;
			}

			// With no filter on either column the check has nothing to do, so the handler detaches
			// itself from the view.
			if (!hasResourceFilter && !hasQuoteGroupFilter)
			{
				mRegisterController.View.FilterFit -= mFilterFitHandler;
			}
		}
	}
}
