/*
 * Reads a chosen Excel workbook into one grid row per visible worksheet, holding craft, location,
 * start and end dates, owners and plants, and lets the user tick which sheets to include. The two
 * date edits and four checkbox lists each write one filter fragment into mFilterValues;
 * ApplyFilterToGrid joins the fragments with AND into the grid's RowFilter. UpdateFilterControls
 * then rebuilds only the lists after the changed filter, so narrowing cascades in the order dates,
 * craft, location, owners, plants. On a successful close the sheet rows and list check states are
 * saved per job through the ProposalSettings business object, and the constructor reloads them.
 * Success and IncludedSheets expose the outcome once the dialog is closed.
 */
using System;
using System.Collections;
using System.Data;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.ComponentModel;
using System.Globalization;

using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;

using TalvoNix.DataAccess;
using TalvoNix.JobServices;
using TalvoNix.UserInterface;
using TalvoNix.UtilityServices.Configuration;

namespace TalvoNix.ResourceServices.GUI
{
	/// <summary>
	/// Summary description for ImportLaborExcelDialog.
	/// </summary>
	public class ImportLaborExcelDialog : TalvoNix.UserInterface.ImportLaborExcelForm
	{
		/// <summary>
		/// Set true only by the Import button after the file check passes; when the dialog closes
		/// with it true, the dataset is saved for the job.
		/// </summary>
		public bool Success = false;

		public TalvoNix.JobServices.Job mJob;
		public ImportLaborDataSet mDataSet;
		GridColumn mStartDateColumn;
		GridColumn mEndDateColumn;

		/// <summary>
		/// mFilterControlNames, mFilterValues and mColumnNames share one index: 0 start date, 1 end
		/// date, 2 craft, 3 location, 4 owners, 5 plants. A null entry in mFilterValues means that
		/// control adds no restriction.
		/// </summary>
		ArrayList mFilterControlNames = null;
		string[] mFilterValues;
		/// <summary>
		/// Set while this code changes checkboxes itself, so lvw_ItemCheck ignores the ItemCheck
		/// events those changes raise.
		/// </summary>
		bool mItemCheckInProgress = false;

		const string ALL = "[All]";
		/// <summary>
		/// Ordered craft, location, owners, plants to match the views array in SaveListViewStates
		/// and RestoreListViewStates, not the filter index order.
		/// </summary>
		string[] mTableNames = { UIContent.ImportLaborExcelDialogTableNameCrafts,
							   UIContent.ImportLaborExcelDialogTableNameRegions,
							   UIContent.ImportLaborExcelDialogTableNameOwners,
							   UIContent.ImportLaborExcelDialogTableNamePlants
							   };
		 /// <summary>
		 /// Owners and plants filter on the tab-delimited Searchable columns rather than the
		 /// comma-joined display columns.
		 /// </summary>
		 string[] mColumnNames = { "StartDate", "EndDate", "Craft", "Location", "SearchableOwners", "SearchablePlants" };

		/// <summary>
		/// The Init calls must run before the saved dataset is loaded: InitGrid creates and binds
		/// mDataSet and InitFilters allocates mFilterValues, and both are used by
		/// LoadDatasetFromXML and SetDateFilter.
		/// </summary>
		public ImportLaborExcelDialog(Job job)
		{
			Icon = Utility.GetAppIcon();
			
			mJob = job;
			Closing += new System.ComponentModel.CancelEventHandler(ImportLaborExcelDialog_Closing);

			// set initial values for date filters
			if (DataAccessManager.EmptyDateTime != mJob.OptMobilizationStartDate)
			{
				dateStart.EditValue = mJob.OptMobilizationStartDate;
			}
			if (DataAccessManager.EmptyDateTime != mJob.OptDemobilizationEndDate)
			{
				dateEnd.EditValue = mJob.OptDemobilizationEndDate;
			}
			
			// restore remembered states (path)
			UserPreferences.LoadPreferences(Name, this);

			btnBrowse.Click += new EventHandler(btnBrowse_Click);
			btnOpen.Click += new EventHandler(btnOpen_Click);
			btnImport.Click += new EventHandler(btnImport_Click);
			btnCancel.Click += new EventHandler(btnCancel_Click);

			InitGrid();
			InitDates();
			InitListViews();
			InitFilters();

			// restore remembered states (contents of open documents)
			gridSheets.BeginUpdate();
			// The saved rows are read into the mDataSet already bound to the grid, so no rebinding
			// is needed. SetDateFilter builds the lists from the visible rows; setting Checked in
			// RestoreListViewStates then raises ItemCheck, which applies each restored selection
			// through lvw_ItemCheck.
			if (LoadDatasetFromXML(mDataSet))
			{
				SetDateFilter();
				RestoreListViewStates(mDataSet);
				
				gridSheets.PrimaryView.BestFitColumns();
			}
			gridSheets.EndUpdate();
		}

		/// <summary>
		/// Cancel leaves Success false, so the sheets and selections from this session are not
		/// saved.
		/// </summary>
		private void ImportLaborExcelDialog_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			if (Success)
			{
				SaveDatasetToXML(mDataSet);
			}
		}

		/// <summary>
		/// The dialog starts at the current Path; only the path text changes here, and the workbook
		/// is read when Open is pressed.
		/// </summary>
		private void btnBrowse_Click(object sender, EventArgs e)
		{
			OpenFileDialog fileDialog = new OpenFileDialog();	
	
			//show the open dialog
			fileDialog.FileName = Path;
			fileDialog.Title = UIContent.PromptSelectFileTitle;
			fileDialog.Filter = string.Format("{0} (*.xls)|*.xls|{1} (*.*)|*.*", UIContent.FileDescriptionExcelSpreadsheets, UIContent.FileDescriptionAllFiles);
			fileDialog.FilterIndex = 1;

			if (fileDialog.ShowDialog() == DialogResult.OK)
			{
				txtPath.Text = fileDialog.FileName;
			}
		}

		/// <summary>
		/// Beyond File.Exists, opening a StreamReader surfaces errors such as a locked file or
		/// missing permission, which are logged and shown. If the constructor throws, st stays null
		/// and the NullReferenceException from Close is swallowed by the empty catch.
		/// </summary>
		private bool CheckFileExists()
		{
			if (!File.Exists(Path))
			{
				Utility.MessageBoxShow(string.Format(UIContent.ErrorCannotOpenDocument, Path));
				return false;
			}

			bool ok = false;
			StreamReader st = null;
			try
			{
				//open a stream reader to trigger a possible exception
				st = new StreamReader(Path);
				ok = true;
			}
			catch (Exception exc)
			{
				LogManager.Log(exc);
				Utility.MessageBoxShow(exc.Message);
			}
			finally
			{
				try { st.Close(); }
				catch {	}
			}

			return ok;
		}

		/// <summary>
		/// The workbook is read into a new dataset first, so a failed read leaves the grid and
		/// filters untouched.
		/// </summary>
		private void btnOpen_Click(object sender, EventArgs e)
		{
			if (!CheckFileExists())
				return;

			ImportLaborDataSet dataset = new ImportLaborDataSet();
			if (this.GetSheetsTable(Path, dataset))
			{
				gridSheets.BeginUpdate();

				// Before the swap, the old dataset's tables receive the current check states; they
				// are restored onto the new lists by item text, so selections carry over for
				// values that still occur. The using block disposes the old dataset afterwards.
				using (ImportLaborDataSet oldDataset = mDataSet)
				{
					SaveListViewStates(oldDataset);

					mDataSet = dataset;
					gridSheets.SetDataSource(mDataSet.Sheets);
					
					// Clearing every fragment drops the previous list filters, so SetDateFilter
					// rebuilds all four lists from rows passing only the date range.
					for (int i = 0; i < mFilterValues.Length; i++)
					{
						mFilterValues[i] = null;
					}

					this.SetDateFilter();

					// With no previous sheets there is nothing to restore and every list stays at
					// [All].
					if (0 < oldDataset.Sheets.Rows.Count)
					{
						RestoreListViewStates(oldDataset);
					}

					gridSheets.PrimaryView.BestFitColumns();
					gridSheets.EndUpdate();
				}
			}
		}


		private void btnCancel_Click(object sender, EventArgs e)
		{
			Success = false;
			Close();
		}

		/// <summary>
		/// Close raises Closing, which saves the dataset because Success is set first.
		/// </summary>
		private void btnImport_Click(object sender, EventArgs e)
		{
			if (!CheckFileExists())
				return;
			
			// save off the state
			UserPreferences.SavePreferences(Name, this);

			Success = true;
			Close();
		}
		
		/// <summary>
		/// Binds an empty dataset so later steps always have a Sheets table. The Include column is
		/// pinned left and uses the shared check editor.
		/// </summary>
		private void InitGrid()
		{
			// grid appearance
			gridSheets.CheckEditor.EditValueChanged += new EventHandler(CheckEditor_EditValueChanged);
			
			gridSheets.PrimaryView.OptionsCustomization.AllowFilter = false;
			gridSheets.PrimaryView.OptionsCustomization.AllowGroup = false;

			gridSheets.PrimaryView.OptionsView.ShowFilterPanelMode = DevExpress.XtraGrid.Views.Base.ShowFilterPanelMode.Never;
			gridSheets.PrimaryView.OptionsView.ShowAutoFilterRow = false;
			gridSheets.PrimaryView.OptionsView.ShowGroupPanel = false;
			gridSheets.PrimaryView.OptionsView.NewItemRowPosition = NewItemRowPosition.None;
			
			// gridview
			gridSheets.AddColumn(gridSheets.PrimaryView, "Include", UIContent.ColumnCaptionInclude, gridSheets.CheckEditor, false).Fixed = DevExpress.XtraGrid.Columns.FixedStyle.Left;
			gridSheets.AddColumn(gridSheets.PrimaryView, "Label", UIContent.ImportLaborExcelDialogGridColumnLabel, null, true);
			gridSheets.AddColumn(gridSheets.PrimaryView, "Location", UIContent.ImportLaborExcelDialogGridColumnLocation, null, true);
			gridSheets.AddColumn(gridSheets.PrimaryView, "Owners", UIContent.ImportLaborExcelDialogGridColumnOwners, null, true);
			gridSheets.AddColumn(gridSheets.PrimaryView, "Plants", UIContent.ImportLaborExcelDialogGridColumnPlants, null, true);
			gridSheets.AddColumn(gridSheets.PrimaryView, "Craft", UIContent.ImportLaborExcelDialogGridColumnCrafts, null, true);
			mStartDateColumn = gridSheets.AddColumn(gridSheets.PrimaryView, "StartDate", UIContent.ImportLaborExcelDialogGridColumnStartDate, null, true);
			mEndDateColumn = gridSheets.AddColumn(gridSheets.PrimaryView, "EndDate", UIContent.ImportLaborExcelDialogGridColumnEndDate, null, true);

			mDataSet = new ImportLaborDataSet();
			gridSheets.SetDataSource(mDataSet.Sheets);
			
			// initial layout
			gridSheets.PrimaryView.BestFitColumns();
		}

		/// <summary>
		/// Posting at once writes the Include value into the row without the user leaving the cell,
		/// so IncludedSheets sees it.
		/// </summary>
		private void CheckEditor_EditValueChanged(object sender, EventArgs e)
		{
			gridSheets.FocusedView.PostEditor();
		}

		/// <summary>
		/// Filters are reapplied when a date edit loses focus, not on every keystroke, despite the
		/// handler's name.
		/// </summary>
		private void InitDates()
		{
			dateStart.LostFocus += new EventHandler(date_EditValueChanged);
			dateEnd.LostFocus += new EventHandler(date_EditValueChanged);
		}

		private void InitListViews()
		{
			lvwLocation.Columns.Add(UIContent.ImportLaborExcelDialogGridColumnLocation, lvwLocation.Width-4, HorizontalAlignment.Center);
			lvwOwner.Columns.Add(UIContent.ImportLaborExcelDialogGridColumnOwners, lvwOwner.Width-4, HorizontalAlignment.Center);
			lvwPlant.Columns.Add(UIContent.ImportLaborExcelDialogGridColumnPlants, lvwPlant.Width-4, HorizontalAlignment.Center);
			lvwCraft.Columns.Add(UIContent.ImportLaborExcelDialogGridColumnCrafts, lvwCraft.Width-4, HorizontalAlignment.Center);

			lvwLocation.ItemCheck += new ItemCheckEventHandler(lvw_ItemCheck);
			lvwOwner.ItemCheck += new ItemCheckEventHandler(lvw_ItemCheck);
			lvwPlant.ItemCheck += new ItemCheckEventHandler(lvw_ItemCheck);
			lvwCraft.ItemCheck += new ItemCheckEventHandler(lvw_ItemCheck);
		}

		private void InitFilters()
		{
			this.mFilterControlNames = new ArrayList();
			this.mFilterControlNames.Add(dateStart.Name);
			this.mFilterControlNames.Add(dateEnd.Name);
			this.mFilterControlNames.Add(lvwCraft.Name);
			this.mFilterControlNames.Add(lvwLocation.Name);
			this.mFilterControlNames.Add(lvwOwner.Name);
			this.mFilterControlNames.Add(lvwPlant.Name);

			this.mFilterValues = new string[ this.mFilterControlNames.Count ];
		}
	
		private void date_EditValueChanged(object sender, EventArgs e)
		{
			this.SetDateFilter();
		}

		/// <summary>
		/// Keeps sheets whose date span overlaps the chosen range: a sheet passes when it ends on
		/// or after the start and starts on or before the end. An empty or non-date edit becomes
		/// MinValue or MaxValue, leaving that side open. The #...# form with invariant culture is
		/// the DataView date literal syntax. Index 0 makes UpdateFilterControls rebuild all four
		/// lists.
		/// </summary>
		private void SetDateFilter()
		{
			DateTime startFilter = dateStart.EditValue == null || !(dateStart.EditValue is DateTime) ? DateTime.MinValue : (DateTime)dateStart.EditValue;
			DateTime endFilter = dateEnd.EditValue == null || !(dateEnd.EditValue is DateTime) ? DateTime.MaxValue : (DateTime)dateEnd.EditValue;
			string startDateFilter = "EndDate >= " + startFilter.ToString("#MM/dd/yyyy#", CultureInfo.InvariantCulture);
			string endDateFilter = "StartDate <= " + endFilter.ToString("#MM/dd/yyyy#", CultureInfo.InvariantCulture);

			this.mFilterValues[0] = startDateFilter;
			this.mFilterValues[1] = endDateFilter;
			this.UpdateFilterControls(0);
		}
		
		/// <summary>
		/// ItemCheck fires before the item's Checked property changes, so the toggled item's state
		/// is read from e.NewValue and every other item's from Checked. Item 0 is always [All], as
		/// placed by RefreshItems.
		/// </summary>
		private void lvw_ItemCheck(object sender, ItemCheckEventArgs e)
		{
			if (mItemCheckInProgress || mFilterControlNames == null)
			{
				return;
			}
				
			try
			{
				mItemCheckInProgress = true;
				ListView lv = (ListView)sender;
				int lvFilterControlIndex = this.mFilterControlNames.IndexOf(lv.Name);

				if (CheckState.Checked == e.NewValue)
				{
					// [All] and specific items exclude each other: checking [All] unchecks the
					// rest, and checking any specific item unchecks [All].
					if (0 == e.Index)
					{
						for (int i = 1; i < lv.Items.Count; i++)
						{
							if (null != lv.Items[i])
							{
								lv.Items[i].Checked = false;
							}
						}
					}
					else
					{
						lv.Items[0].Checked = false;
					}
				}

				string columnName = this.mColumnNames[lvFilterControlIndex];
				string filterValue = null;
				
				// True when [All] is being checked, or when another item changes while [All] stays
				// checked; either way the list adds no filter.
				bool allItemsSelected = ( (0 == e.Index && CheckState.Checked == e.NewValue) || ( 0 != e.Index && lv.Items[0].Checked) );
				bool anyItemsSelected = allItemsSelected;

				if (allItemsSelected)
				{
					filterValue = null;
				}
				else if (sender == this.lvwPlant || sender == this.lvwOwner)
				{
					// Owners and plants combine with OR as LIKE '%\tname\t%' against the
					// tab-wrapped Searchable column, so only whole names match. For example,
					// "\tAB\tC\t" matches the item C but not the item B.
					StringBuilder sb = new StringBuilder("(");

					for (int i = 1; i < lv.Items.Count; i++)
					{
						if ((e.Index == i && CheckState.Checked == e.NewValue) || (e.Index != i && lv.Items[i].Checked))
						{
							if (1 < sb.Length)
							{
								sb.Append(" OR ");
							}

							sb.Append(columnName).Append(" LIKE '%\t").Append(CleanSql(lv.Items[i].Text)).Append("\t%'");;
							anyItemsSelected = true;
						}
					}

					sb.Append(")");
					filterValue = sb.ToString();
				}
				else
				{
					// Craft and location need exact equality, built as, for example, Craft IN
					// ('X', 'Y').
					StringBuilder sb = new StringBuilder(columnName);
					sb.Append(" IN (");
					int initialLength = sb.Length;

					for (int i = 1; i < lv.Items.Count; i++)
					{
						if ((e.Index == i && CheckState.Checked == e.NewValue) || (e.Index != i && lv.Items[i].Checked))
						{
							if (initialLength < sb.Length)
							{
								sb.Append(", ");
							}

							sb.Append("'").Append(CleanSql(lv.Items[i].Text)).Append("'");
							anyItemsSelected = true;
						}
					}

					sb.Append(")");
					filterValue = sb.ToString();
				}

				// check and see if at least one item is still being filtered, otherwise automatically select the ALL
				if (!anyItemsSelected || null == filterValue || filterValue.EndsWith("()"))
				{
					lv.Items[0].Checked = true;
					filterValue = null;
				}

				// The string comparison skips a refilter when the fragment did not change. Passing
				// this control's index rebuilds only the lists after it.
				if (filterValue != mFilterValues[lvFilterControlIndex])
				{
					mFilterValues[lvFilterControlIndex] = filterValue;
					this.UpdateFilterControls(lvFilterControlIndex);
				}
			}
			finally
			{
				mItemCheckInProgress = false;
			}
		}

		/// <summary>
		/// Null becomes empty, and single quotes are doubled so the text stays inside a RowFilter
		/// string literal.
		/// </summary>
		private string CleanSql(string val)
		{
			if ( null == val )
				return string.Empty;

			return val.Trim().Replace("'", "''");
		}

		/// <summary>
		/// Joins the non-null fragments in index order with AND; with none, the filter is set to
		/// null and every row shows. An expression the DataView rejects is logged and passed to the
		/// error handler.
		/// </summary>
		private void ApplyFilterToGrid()
		{
			StringBuilder filterString = new StringBuilder();

			for (int i = 0; i < this.mFilterControlNames.Count; i++)
			{
				if (null != mFilterValues[i])
				{
					if (0 < filterString.Length) filterString.Append(" AND ");
					filterString.Append(mFilterValues[i]);
				}
			}

			DataView dv = (DataView)gridSheets.PrimaryView.DataSource;
			string filter = (0 == filterString.Length) ? null : filterString.ToString();
			try
			{
				dv.RowFilter = filter;
			}
			catch (Exception exception)
			{
				LogManager.Log(exception);
				ErrorHandler.Instance.HandleException(exception);
			}
		}

		/// <summary>
		/// After filtering, walks the visible rows and collects distinct values for the lists that
		/// follow filterIndex: dates (0, 1) rebuild all four lists, craft (2) location onward,
		/// location (3) owners and plants, owners (4) plants only, and plants (5) none. Rebuilt
		/// lists reset to [All] checked.
		/// </summary>
		private void UpdateFilterControls(int filterIndex)
		{
			ApplyFilterToGrid();

			ArrayList locationStrings = new ArrayList();
			ArrayList ownerStrings = new ArrayList();
			ArrayList plantStrings = new ArrayList();
			ArrayList craftStrings = new ArrayList();

			// RefreshItems checks [All], and the flag keeps that from re-entering lvw_ItemCheck.
			mItemCheckInProgress = true;

			int rowHandle;
			int i = 0;
			
			// GetVisibleRowHandle returns Int32.MinValue past the last visible row, so only rows
			// passing the current filter are read.
			while (Int32.MinValue != (rowHandle = gridSheets.PrimaryView.GetVisibleRowHandle(i++)))
			{
				ImportLaborDataSet.SheetsRow row = (ImportLaborDataSet.SheetsRow)gridSheets.PrimaryView.GetDataRow(rowHandle);
				
				if (filterIndex < 2 && !row.IsCraftNull() && -1 == craftStrings.IndexOf(row.Craft))
				{
					craftStrings.Add(row.Craft);
				}
				if (filterIndex < 3 && !row.IsLocationNull() && -1 == locationStrings.IndexOf(row.Location))
				{
					locationStrings.Add(row.Location);
				}
				// Splitting the tab-wrapped string yields empty pieces from the leading and
				// trailing tabs; the length check drops them.
				if (filterIndex < 4 && !row.IsOwnersNull())
				{
					foreach (string val in row.SearchableOwners.Split('\t'))
					{
						if (0 < val.Length && -1 == ownerStrings.IndexOf(val))
						{
							ownerStrings.Add(val);
						}
					}
				}
				if (filterIndex < 5 && !row.IsPlantsNull())
				{
					foreach (string val in row.SearchablePlants.Split('\t'))
					{
						if (0 < val.Length && -1 == plantStrings.IndexOf(val))
						{
							plantStrings.Add(val);
						}
					}
				}
			}

			if (filterIndex < 2)
			{
				this.RefreshItems(this.lvwCraft, craftStrings);
			}
			if (filterIndex < 3)
			{
				this.RefreshItems(this.lvwLocation, locationStrings);
			}
			if (filterIndex < 4)
			{
				this.RefreshItems(this.lvwOwner, ownerStrings);
			}
			if (filterIndex < 5)
			{
				this.RefreshItems(this.lvwPlant, plantStrings);
			}

			mItemCheckInProgress = false;
		}

		/// <summary>
		/// Values are sorted and [All] is put first, because lvw_ItemCheck treats index 0 as [All].
		/// The check is set after EndUpdate, while the caller's flag suppresses its ItemCheck
		/// handling.
		/// </summary>
		private void RefreshItems(ListView lv, ArrayList strings)
		{
			strings.Sort();
			lv.BeginUpdate();
			lv.Items.Clear();
			lv.Items.Add(new ListViewItem(ImportLaborExcelDialog.ALL));
			foreach (string s in strings)
			{
				lv.Items.Add(new ListViewItem(s));
			}
			lv.EndUpdate();
			lv.Items[0].Checked = true;
		}

		/// <summary>
		/// Replaces each list's table in the dataset with one row per item holding its text and
		/// checked state, [All] included.
		/// </summary>
		private void SaveListViewStates(ImportLaborDataSet dataset)
		{
			ListView[] views = new ListView[]{ lvwCraft, lvwLocation, lvwOwner, lvwPlant };
			for (int i = 0; i < views.Length; i++)
			{
				ListView lv = views[i];
				DataTable dt = dataset.Tables[ mTableNames[i] ];
				
				dt.Clear();
				foreach (ListViewItem item in lv.Items)
				{
					DataRow dr = dt.NewRow();
					dr["Text"] = item.Text;
					dr["Checked"] = item.Checked;
					dt.Rows.Add(dr);
				}
			}
		}

		/// <summary>
		/// Matches items by text; an item with no saved row is unchecked. Because [All] comes
		/// first, a saved checked [All] ends the loop at once and leaves the freshly built specific
		/// items unchecked.
		/// </summary>
		private void RestoreListViewStates(ImportLaborDataSet dataset)
		{
			ListView[] views = new ListView[]{ lvwCraft, lvwLocation, lvwOwner, lvwPlant };
			for (int i = 0; i < views.Length; i++)
			{
				ListView lv = views[i];
				DataTable dt = dataset.Tables[ mTableNames[i] ];
				
				foreach (ListViewItem item in lv.Items)
				{
					bool val = false;
					DataRow[] matches = dt.Select("Text = '" + item.Text.Replace("'", "''") + "'");
					if (0 < matches.Length)
					{
						val = Convert.ToBoolean(matches[0]["Checked"]);
					}
					item.Checked = val;
					if (val && item.Text == ImportLaborExcelDialog.ALL)
					{
						break;
					}
				}
			}
		}

		/// <summary>
		/// Stores the list states in the dataset first, so the XML holds both the sheet rows and
		/// the selections under the job's "ImportLaborExcel"/"dataset" setting.
		/// </summary>
		private void SaveDatasetToXML(ImportLaborDataSet dataset)
		{
			this.SaveListViewStates(dataset);
			
			MemoryStream stream = new MemoryStream();			
			dataset.WriteXml(stream);

			BusinessObjectFactory bof = BusinessObjectManager.Instance.GetFactory("ProposalSettings");
			BusinessObjectFactory.RequestWork(
				new Job[]{mJob},
				bof,
				"SaveSetting",
				true,
				false,
				new object[]{mJob, "ImportLaborExcel", "dataset", "", stream.ToArray()});
		}

		/// <summary>
		/// Reads the same setting as SaveDatasetToXML. A null or empty result returns false and
		/// leaves the dataset empty; any exception is logged and also returns false.
		/// </summary>
		private bool LoadDatasetFromXML(ImportLaborDataSet dataset)
		{
			bool success = false;
			
			try
			{
				BusinessObjectFactory bof = BusinessObjectManager.Instance.GetFactory("ProposalSettings");
				byte[] img = (byte[])BusinessObjectFactory.RequestWork(
									new Job[]{mJob},
									bof,
									"GetImage",
									true,
									false,
									new object[]{mJob, "ImportLaborExcel", "dataset"});
				if (null != img && 0 != img.Length)
				{
					MemoryStream stream = new MemoryStream(img);
					dataset.ReadXml(stream);
					
					// set an appropriate initial state.
					ArrayList unmatchableRows = new ArrayList(dataset.Sheets.Rows);
					foreach (ImportLaborDataSet.SheetsRow row in unmatchableRows)
					{
						if (row.IsStartDateNull() || row.IsEndDateNull())
						{
							row.Delete();
						}
					}
					success = true;
				}
			}
			catch (Exception e)
			{
				LogManager.Log(e);
				success = false;
			}

			return success;
		}

		/// <summary>
		/// Reads every visible worksheet into a new Sheets row. Craft comes from cell (2, 1),
		/// location from (3, 1), start and end dates from (4, 1) and (5, 1). Owners start at (100,
		/// 5), with each owner's plants listed below it. The tool is closed and quit and the cursor
		/// restored on every path, including the early return.
		/// </summary>
		private bool GetSheetsTable(string path, ImportLaborDataSet dataset)
		{
			bool success = false;

			Cursor cur = Cursor.Current;
			ExcelTool tool = null;
			try
			{
				Cursor.Current = Cursors.WaitCursor;

				// create our ExcelTool
				tool = new ExcelTool();
				if (!tool.Success)
				{
					return false;
				}

				tool.Open(path);

				// multiple sheets
				int nSheets = tool.CurrentWorkbook.Worksheets.Count;
				for (int i = 1; i <= nSheets; i++)
				{
					tool.SelectSheet(i);

					// ignore hidden sheets
					if ((int)tool.CurrentWorksheet.Visible != -1) 
						continue;

					ImportLaborDataSet.SheetsRow row = dataset.Sheets.NewSheetsRow();

					bool skipSheet = false;
					try
					{
						// A date that cannot be read or cast skips the whole sheet. A MinValue
						// result leaves the column null, and the row is still added.
						DateTime startDate = (DateTime)tool.GetDateValue(4, 1);
						if (DateTime.MinValue != startDate)
						{
							row.StartDate = startDate;
						}
					}
					catch
					{
						skipSheet = true;
					}
					
					try
					{
						DateTime endDate = (DateTime)tool.GetDateValue(5, 1);
						if (DateTime.MinValue != endDate)
						{
							row.EndDate = endDate;
						}
					}
					catch
					{
						skipSheet = true;
					}

					if (!skipSheet)
					{
						row.SheetNumber = i;
						row.Include = true;
						row.Label = tool.CurrentWorksheet.Name;
						string craft = tool.GetValue(2, 1);
						if (null != craft)
							row.Craft = craft.Trim();
						string location = tool.GetValue(3, 1);
						if (null != location)
							row.Location = location.Trim();

						ArrayList owners = new ArrayList();
						ArrayList plants = new ArrayList();
						int startRow = 100;
						int col = 5;

						// Owners are read across row 100 every second column until a blank or
						// missing cell. Under each owner, plants are read downward until a blank,
						// so an owner at column 5 with plants in rows 101 and 102 is followed by
						// the next owner at column 7.
						while (true)
						{
							string owner = tool.GetValue(startRow, col);
							if (null == owner) 
								break;
							if (0 == (owner = owner.Trim()).Length) 
								break;

							owners.Add(owner);
						
							int plantRow = startRow + 1;
							while (true)
							{
								string plant = tool.GetValue(plantRow, col);
								if (null == plant)
									break;
								if (0 == (plant = plant.Trim()).Length)
									break;

								plants.Add(plant);
								plantRow++;
							}
							col += 2;
						}

						// Builds two forms of each list: owners A and B give "A, B" for display
						// and "\tA\tB\t" for the LIKE filter and list building. With no owners the
						// strings are "" and "\t", so the columns are never null.
						StringBuilder ownerSearchable = new StringBuilder("\t");
						StringBuilder ownerVisible = new StringBuilder();
						foreach (string val in owners)
						{
							ownerSearchable.Append(val).Append("\t");
							if (0 < ownerVisible.Length)
								ownerVisible.Append(", ");
							ownerVisible.Append(val);
						}
						row.Owners = ownerVisible.ToString();
						row.SearchableOwners = ownerSearchable.ToString();
						
						StringBuilder plantSearchable = new StringBuilder("\t");
						StringBuilder plantVisible = new StringBuilder();
						foreach (string val in plants)
						{
							plantSearchable.Append(val).Append("\t");
							if (0 < plantVisible.Length)
								plantVisible.Append(", ");
							plantVisible.Append(val);
						}
						row.Plants = plantVisible.ToString();
						row.SearchablePlants = plantSearchable.ToString();

						dataset.Sheets.AddSheetsRow(row);
					}
				}

				success = true;
			}
			catch (Exception exc)
			{
				success = false;
				ErrorHandler.Instance.HandleException(exc);
			}
			finally
			{
				// tool may be null if the ExcelTool constructor threw; the empty catches absorb
				// that and any shutdown error.
				try { tool.Close(); }
				catch { /* don't care */ }
				try { tool.Quit(); }
				catch { /* don't care */ }

				Cursor.Current = cur;
			}

			return success;
		}



		public string Path
		{
			get 
			{
				return txtPath.Text.Trim();
			}
		}

		/// <summary>
		/// Returns only rows that pass the current filters and have Include checked, in the grid's
		/// display order, so a ticked sheet that the filters hide is left out.
		/// </summary>
		public ImportLaborDataSet.SheetsRow[] IncludedSheets
		{
			get
			{
				ArrayList rows = new ArrayList();

				int rowHandle;
				int i = 0;
				while (Int32.MinValue != (rowHandle = gridSheets.PrimaryView.GetVisibleRowHandle(i++)))
				{
					ImportLaborDataSet.SheetsRow row = (ImportLaborDataSet.SheetsRow)gridSheets.PrimaryView.GetDataRow(rowHandle);

					if (row.Include)
					{
						rows.Add(row);
					}
				}
				return (ImportLaborDataSet.SheetsRow[])rows.ToArray(typeof(ImportLaborDataSet.SheetsRow));
			}
		}

		#region DEBUG

		/// <summary>
		/// Shows any data source in a plain DataGrid inside a modal window for inspection.
		/// </summary>
		private static void DebugGrid(object dataSource)
		{
			DataGrid dg = new DataGrid();
			dg.DataSource = dataSource;
			
			Form frmDebug = new Form();			
			dg.Dock = DockStyle.Fill;
			frmDebug.Controls.Add(dg);
			frmDebug.ShowDialog();			
		}

		#endregion

	}
}
