/*
 * Edits a job's CashFlowOptions in a dialog. The constructor gathers the designer controls into
 * arrays whose positions match the option arrays, attaches handlers and registers with the output
 * settings manager. It then copies the options into the controls with UpdateUIFromOptions, and
 * UpdateOptionsFromUI copies them back on OK or when settings are saved. The resource panel lists
 * resource groups for the field chosen in cmbField. Each group is a list-view row with four
 * owner-drawn colour cells (quantity, cost, as-built quantity, as-built cost) that are recoloured
 * by clicking. Loaded settings replace mOptions outright and refresh every control.
 */
#region Using Directives

using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using TalvoNix.JobServices;
using TalvoNix.ResourceServices;
using TalvoNix.CostItemServices;
using TalvoNix.UserInterface;
using TalvoNix.DataFoundationServices;


#endregion

namespace TalvoNix.CashFlowServices.GUI
{
	public class CashFlowOptionsDialog : CashFlowOptionsForm
	{
		/// <summary>
		/// Series colour buttons; position i reads and writes Options.SeriesColors[i], so the order
		/// here fixes which series each button colours.
		/// </summary>
		private Button[] mColorButtons;
		/// <summary>
		/// Category colour buttons for the plain set; positions match CategoryColors and the labels
		/// and check boxes at the same index.
		/// </summary>
		private Button[] mCategoryColorButtons;
		/// <summary>
		/// The "2" controls map to the as-built category arrays (CategoryOptionsAsBuilt,
		/// CategoryColorsAsBuilt).
		/// </summary>
		private Button[] mCategoryColorButtons2;
		/// <summary>
		/// The "3" controls map to the planned category arrays (CategoryOptionsPlanned,
		/// CategoryColorsPlanned).
		/// </summary>
		private Button[] mCategoryColorButtons3;
		private CheckBox[] mCategoryCheckBoxes;
		private CheckBox[] mCategoryCheckBoxes2;
		private CheckBox[] mCategoryCheckBoxes3;
		private Job mJob;
		/// <summary>
		/// Resource field names, built once in InitResourcePanel; mCaptions and the cmbField items
		/// share its indices.
		/// </summary>
		private string[] mFieldNames;
		private string[] mCaptions;
		/// <summary>
		/// Index into mFieldNames of the field whose groups lvFieldValues currently shows. It is -1
		/// until BuildGroupsList runs, and IsColorAllowed indexes with it directly.
		/// </summary>
		private int mSelectedIndex;
		private CashFlowOptions mOptions;
		/// <summary>
		/// Guards lvFieldValues_ItemCheck against re-entry while it changes the row's cells.
		/// </summary>
		private bool mIsHandlingItemCheck;

		public CashFlowOptions Options
		{
			get { return mOptions; }
		}

		/// <summary>
		/// Order matters here. InitResourcePanel must fill mFieldNames and the chart-type combos
		/// before UpdateUIFromOptions sets their SelectedIndex values and looks up the stored field
		/// name. The settings handlers are attached before Init is called.
		/// </summary>
		public CashFlowOptionsDialog(Job job, CashFlowOptions options)
		{
			mJob = job;
			mOptions = options;

			InitPeriodTypeDropdown();

			// Remaining UI elements

			mCategoryCheckBoxes = new CheckBox[]
			{
				cbLabor, cbOwnedEquipment, cbRentedEquipment, cbSupplies, cbMaterial,
				cbSubcontract, cbFees, cbAllowance, cbCustom,  cbUndefined
			};

			mCategoryCheckBoxes2 = new CheckBox[]
			{
				cbLabor2, cbOwnedEquipment2, cbRentedEquipment2, cbSupplies2, cbMaterial2,
				cbSubcontract2, cbFees2, cbAllowance2, cbCustom2, cbUndefined2
			};

			mCategoryCheckBoxes3 = new CheckBox[]
			{
				cbLabor3, cbOwnedEquipment3, cbRentedEquipment3, cbSupplies3, cbMaterial3,
				cbSubcontract3, cbFees3, cbAllowance3, cbCustom3, cbUndefined3
			};

			mColorButtons = new Button[]
			{
				btnEarnedCost, btnEarnedRevenue, btnCashCost, btnCashRevenue,
				btnCashFlow, btnFinanceCost, btnAsBuiltCost, btnPlannedCost
			};

			mCategoryColorButtons = new Button[]
			{
				btnLabor, btnOwnedEquipment, btnRentedEquipment, btnSupplies, btnMaterial,
				btnSubcontract, btnFees, btnAllowance, btnCustom, btnUndefined
			};

			mCategoryColorButtons2 = new Button[]
			{
				btnLabor2, btnOwnedEquipment2, btnRentedEquipment2, btnSupplies2, btnMaterial2,
				btnSubcontract2, btnFees2, btnAllowance2, btnCustom2, btnUndefined2
			};

			mCategoryColorButtons3 = new Button[]
			{
				btnLabor3, btnOwnedEquipment3, btnRentedEquipment3, btnSupplies3, btnMaterial3,
				btnSubcontract3, btnFees3, btnAllowance3, btnCustom3, btnUndefined3
			};

			// The buttons are cleared of text so only their BackColor shows, and every one opens
			// the same colour picker.
			foreach (Button[] buttons in new Button[][] { mColorButtons, mCategoryColorButtons, mCategoryColorButtons2, mCategoryColorButtons3 })
			{
				for (int i = 0; i < buttons.Length; i++)
				{
					buttons[i].Text = "";
					buttons[i].Click += HandleColorButton;
				}
			}

			Label[] categoryLabels = new Label[] {
				lblLabor, lblOwnedEquipment, lblRentedEquipment, lblSupplies, lblMaterial,
				lblSubcontract, lblFees, lblAllowance, lblCustom, lblUndefined };

			// Labels take their captions by position, so GetCostCategories must return at least
			// ten categories in the label order.
			CostCategory[] costCategories = CashFlowCalculator.GetCostCategories();

			for (int i = 0; i < categoryLabels.Length; i++)
			{
				categoryLabels[i].Text = costCategories[i].Caption;
			}

			cbEarnedCost.Text = SeriesNames.GetCaption(SeriesNames.EarnedCost);
			cbEarnedRevenue.Text = SeriesNames.GetCaption(SeriesNames.EarnedRevenue);
			cbCashCost.Text = SeriesNames.GetCaption(SeriesNames.CashCost);
			cbCashRevenue.Text = SeriesNames.GetCaption(SeriesNames.CashRevenue);
			cbCashFlow.Text = SeriesNames.GetCaption(SeriesNames.CashFlow);
			cbFinanceCost.Text = SeriesNames.GetCaption(SeriesNames.FinanceCost);
			cbAsBuiltCost.Text = SeriesNames.GetCaption(SeriesNames.AsBuiltCost);
			cbPlannedCost.Text = SeriesNames.GetCaption(SeriesNames.PlannedCostToDate);

			InitResourcePanel();

			// Output settings initialization

			mOutputSettingsManager.Saving +=
				new OutputSettingsManager.SavingHandler(HandleSettingsSaving);
			mOutputSettingsManager.Loaded +=
				new OutputSettingsManager.LoadedHandler(HandleSettingsLoaded);

			// setup the required custom serialization binder
			mOutputSettingsManager.CustomSerializationBinder = new CashFlowSerializationBinder();

			// Registers the dialog's settings under "Cash Flow" with CashFlowOptions as their
			// type.
			mOutputSettingsManager.Init("Cash Flow", typeof(CashFlowOptions));

			// Main init

			UpdateUIFromOptions();

			btnOk.Click += btnOk_Click;

			cbResources.CheckedChanged += cbResources_CheckedChanged;
			// The check box was already set by UpdateUIFromOptions before this handler was
			// attached, so it is called once directly to set the panel's initial enabled state.
			cbResources_CheckedChanged(null, null);

			cbUseCustomTitle.CheckedChanged += cbUseCustomTitle_CheckedChanged;
			// Same reason as above: syncs txtCustomTitle.Enabled with the value already loaded.
			cbUseCustomTitle_CheckedChanged(null, null);
		}

		private void InitPeriodTypeDropdown()
		{
			cmbPeriodType.DropDownStyle = ComboBoxStyle.DropDownList;

			foreach (CashFlowPeriodType periodType in GetAllowedPeriodTypes(mJob))
			{
				cmbPeriodType.Items.Add(new ComboBoxCaptionInfo<CashFlowPeriodType>(
					periodType,
					JobFactory.GetFactory().MapLocalizedValue("CashFlowPeriod", periodType.ToString("G"), false)));
			}
		}

		/// <summary>
		/// Enum.GetValues yields values in ascending numeric order, so the result keeps that order
		/// and drops those below the job's CashFlowPeriodID. For example, with an ID of 2, values 0
		/// and 1 are left out.
		/// </summary>
		public static List<CashFlowPeriodType> GetAllowedPeriodTypes(Job job)
		{
			List<CashFlowPeriodType> periodTypes = new List<CashFlowPeriodType>();

			foreach (CashFlowPeriodType periodType in Enum.GetValues(typeof(CashFlowPeriodType)))
			{
				if ((int)periodType >= job.CashFlowPeriodID)
				{
					periodTypes.Add(periodType);
				}
			}

			return periodTypes;
		}

		/// <summary>
		/// The getter falls back to Day when nothing is selected. The setter selects the matching
		/// item, or the first item when the value is not offered, such as a stored period finer
		/// than the job now allows.
		/// </summary>
		private CashFlowPeriodType SelectedPeriodType
		{
			get
			{
				return (cmbPeriodType.SelectedItem != null) ?
					((ComboBoxCaptionInfo<CashFlowPeriodType>)cmbPeriodType.SelectedItem).Item :
					CashFlowPeriodType.Day;
			}
			set
			{
				bool found = false;

				foreach (ComboBoxCaptionInfo<CashFlowPeriodType> periodType in cmbPeriodType.Items)
				{
					if (periodType.Item == value)
					{
						cmbPeriodType.SelectedItem = periodType;
						found = true;
						break;
					}
				}

				if (!found)
				{
					cmbPeriodType.SelectedIndex = 0;
				}
			}
		}

		private void cbUseCustomTitle_CheckedChanged(object sender, EventArgs e)
		{
			txtCustomTitle.Enabled = cbUseCustomTitle.Checked;
		}

		#region Resource

		private void cbResources_CheckedChanged(object sender, EventArgs e)
		{
			panel2.Enabled = cbResources.Checked;
		}

		private static readonly string ChartTypeNone =
			UIContent.CashFlowOptionsChartTypeNone;
		private static readonly string ChartTypeLine =
			UIContent.CashFlowOptionsChartTypeLine;
		private static readonly string ChartTypeColumn =
			UIContent.CashFlowOptionsChartTypeColumn;
		private static readonly string ChartTypeStackedArea =
			UIContent.CashFlowOptionsChartTypeStackedArea;
		private static readonly string ChartTypeStackedColumn =
			UIContent.CashFlowOptionsChartTypeStackedColumn;

		/// <summary>
		/// Collects the checked groups first, because validation depends on them.
		/// </summary>
		private void btnOk_Click(object sender, EventArgs e)
		{
			List<ResourceGroupInfo> selectedResourceGroups = new List<ResourceGroupInfo>();

			foreach (ListViewItem item in lvFieldValues.CheckedItems)
			{
				selectedResourceGroups.Add((ResourceGroupInfo)item.Tag);
			}

			bool cancel = false;

			// A quantity chart over the selected groups is refused when GetGroupUM returns null
			// for them; no message is shown for this case here.
			if (selectedResourceGroups.Count > 0 && cbResources.Checked)
			{
				// Chart types are compared by displayed text against the same caption strings that
				// InitResourcePanel added to these combos.
				if (cmbResourceQuantity.Text != ChartTypeNone ||
					cmbResourceAsBuiltQuantity.Text != ChartTypeNone)
				{
					cancel = ResourceGroupInfo.GetGroupUM(selectedResourceGroups) == null;
				}
			}

			// Stacked area for both resource quantity and cost is refused with a message.
			if (!cancel && cbResources.Checked &&
				cmbResourceQuantity.Text == ChartTypeStackedArea &&
				cmbResourceCost.Text == ChartTypeStackedArea)
			{
				Utility.MessageBoxShow(UIContent.CashFlowOptionsStackedAreaError);
				cancel = true;
			}

			if (cancel)
			{
				// DialogResult stays None, which keeps the form from closing; the button has none,
				// as under Mono a button's DialogResult closes the form before this handler runs.
				DialogResult = DialogResult.None;
				return;
			}

			// Options are written only after validation passes. SavePrevious then runs with the
			// updated values.
			UpdateOptionsFromUI();

			mOutputSettingsManager.SavePrevious();
			DialogResult = DialogResult.OK;
		}

		/// <summary>
		/// Shared by every colour button. The picker starts from the button's colour and the saved
		/// custom palette.
		/// </summary>
		private void HandleColorButton(object sender, EventArgs e)
		{
			Button btn = (Button)sender;

			using (ColorDialog dlg = new ColorDialog())
			{
				dlg.FullOpen = true;
				dlg.Color = btn.BackColor;

				if (Options.CustomColors != null && Options.CustomColors.Length > 0)
				{
					dlg.CustomColors = Options.CustomColors;
				}

				if (dlg.ShowDialog() == DialogResult.OK)
				{
					btn.BackColor = dlg.Color;
				}

				// The palette is written back even when the picker is cancelled, so custom colours
				// edited in it are kept.
				Options.CustomColors = dlg.CustomColors;
			}
		}

		/// <summary>
		/// Every option array is read by the same index as the control arrays, so each must hold at
		/// least as many entries as its controls.
		/// </summary>
		private void UpdateUIFromOptions()
		{
			cbUseCustomTitle.Checked = Options.UseCustomTitle;
			txtCustomTitle.Text = Options.CustomTitle ?? "";

			SelectedPeriodType = (CashFlowPeriodType)Options.PeriodType;

			cbEarnedRevenue.Checked = Options.EarnedRevenue;
			cbEarnedCost.Checked = Options.EarnedCost;
			cbCashRevenue.Checked = Options.CashRevenue;
			cbCashCost.Checked = Options.CashCost;
			cbCashFlow.Checked = Options.CashFlow;
			cbFinanceCost.Checked = Options.FinanceCost;
			cbAsBuiltCost.Checked = Options.AsBuiltCost;
			cbPlannedCost.Checked = Options.PlannedCostToDate;

			for (int i = 0; i < mCategoryCheckBoxes.Length; i++)
			{
				mCategoryCheckBoxes[i].Checked = Options.CategoryOptions[i];
				mCategoryCheckBoxes2[i].Checked = Options.CategoryOptionsAsBuilt[i];
				mCategoryCheckBoxes3[i].Checked = Options.CategoryOptionsPlanned[i];
			}

			rbResourcesFromLibrary.Checked = Options.ResourcesFromLibrary;

			for (int i = 0; i < mColorButtons.Length; i++)
			{
				mColorButtons[i].BackColor = Options.SeriesColors[i];
			}

			for (int i = 0; i < mCategoryColorButtons.Length; i++)
			{
				mCategoryColorButtons[i].BackColor = Options.CategoryColors[i];
				mCategoryColorButtons2[i].BackColor = Options.CategoryColorsAsBuilt[i];
				mCategoryColorButtons3[i].BackColor = Options.CategoryColorsPlanned[i];
			}

			cbResources.Checked = Options.Resources;

			// Chart types are stored as combo positions, which is why the item order in
			// InitResourcePanel must not change.
			cmbResourceQuantity.SelectedIndex = Options.ChartTypeResourceQuantity;
			cmbResourceCost.SelectedIndex = Options.ChartTypeResourceCost;
			cmbResourceAsBuiltQuantity.SelectedIndex = Options.ChartTypeResourceAsBuiltQuantity;
			cmbResourceAsBuiltCost.SelectedIndex = Options.ChartTypeResourceAsBuiltCost;

			// With no stored field the first field (ResourceType) is used. A stored name that is
			// no longer in mFieldNames gives -1, and the resource list is then left as it is.
			int index = Options.ResourceGroupFieldName == null
				? 0
				: Array.IndexOf(mFieldNames, Options.ResourceGroupFieldName);

			if (index >= 0)
			{
				// Changing the index fires cmbField_SelectedIndexChanged, which rebuilds the rows
				// that the loop below walks.
				cmbField.SelectedIndex = index;
				Application.DoEvents();

				lvFieldValues.BeginUpdate();

				foreach (ListViewItem item in lvFieldValues.Items)
				{
					// A row matches when List.IndexOf finds its ResourceGroupInfo, so
					// ResourceGroupInfo's equality decides which saved groups are re-checked.
					int prevIndex = Options.SelectedResourceGroups.IndexOf(
						(ResourceGroupInfo)item.Tag);

					if (prevIndex >= 0)
					{
						// Checking fires lvFieldValues_ItemCheck, which may paint default colours;
						// the saved colours below then overwrite them.
						item.Checked = true;
						item.SubItems[1].BackColor = Options.SelectedResourceGroups[prevIndex].QuantityColor;
						item.SubItems[2].BackColor = Options.SelectedResourceGroups[prevIndex].CostColor;
						if (IsColorAllowed(3))
						{
							item.SubItems[3].BackColor = Options.SelectedResourceGroups[prevIndex].AsBuiltQuantityColor;
						}
						if (IsColorAllowed(4))
						{
							item.SubItems[4].BackColor = Options.SelectedResourceGroups[prevIndex].AsBuiltCostColor;
						}
					}
					else
					{
						item.Checked = false;
						// Unchecked rows are reset to Color.Empty in all four cells.
						for (int i = 1; i < 5; i++) item.SubItems[i].BackColor = Color.Empty;
					}
				}

				lvFieldValues.EndUpdate();
			}
		}

		/// <summary>
		/// Reverse of UpdateUIFromOptions. SeriesColors gets a new array, while the category arrays
		/// are written in place and must already be large enough.
		/// </summary>
		private void UpdateOptionsFromUI()
		{
			Options.UseCustomTitle = cbUseCustomTitle.Checked;
			Options.CustomTitle = txtCustomTitle.Text;

			Options.PeriodType = (int)SelectedPeriodType;
			Options.EarnedRevenue = cbEarnedRevenue.Checked;
			Options.EarnedCost = cbEarnedCost.Checked;
			Options.CashRevenue = cbCashRevenue.Checked;
			Options.CashCost = cbCashCost.Checked;
			Options.CashFlow = cbCashFlow.Checked;
			Options.FinanceCost = cbFinanceCost.Checked;
			Options.AsBuiltCost = cbAsBuiltCost.Checked;
			Options.PlannedCostToDate = cbPlannedCost.Checked;

			for (int i = 0; i < mCategoryCheckBoxes.Length; i++)
			{
				Options.CategoryOptions[i] = mCategoryCheckBoxes[i].Checked;
				Options.CategoryOptionsAsBuilt[i] = mCategoryCheckBoxes2[i].Checked;
				Options.CategoryOptionsPlanned[i] = mCategoryCheckBoxes3[i].Checked;
			}

			Options.ResourcesFromLibrary = rbResourcesFromLibrary.Checked;

			Options.SeriesColors = new Color[mColorButtons.Length];

			for (int i = 0; i < mColorButtons.Length; i++)
			{
				Options.SeriesColors[i] = mColorButtons[i].BackColor;
			}

			for (int i = 0; i < mCategoryColorButtons.Length; i++)
			{
				Options.CategoryColors[i] = mCategoryColorButtons[i].BackColor;
				Options.CategoryColorsAsBuilt[i] = mCategoryColorButtons2[i].BackColor;
				Options.CategoryColorsPlanned[i] = mCategoryColorButtons3[i].BackColor;
			}

			Options.Resources = cbResources.Checked;
			Options.ChartTypeResourceQuantity = cmbResourceQuantity.SelectedIndex;
			Options.ChartTypeResourceCost = cmbResourceCost.SelectedIndex;
			Options.ChartTypeResourceAsBuiltQuantity = cmbResourceAsBuiltQuantity.SelectedIndex;
			Options.ChartTypeResourceAsBuiltCost = cmbResourceAsBuiltCost.SelectedIndex;

			// The stored field name is left unchanged when no field has been chosen.
			if (mSelectedIndex >= 0)
			{
				Options.ResourceGroupFieldName = mFieldNames[mSelectedIndex];
			}

			Options.SelectedResourceGroups.Clear();

			for (int i = 0; i < lvFieldValues.CheckedItems.Count; i++)
			{
				// The colours are written into the row's ResourceGroupInfo object itself, which is
				// then stored in the options list.
				ListViewItem item = lvFieldValues.CheckedItems[i];
				ResourceGroupInfo info = (ResourceGroupInfo)item.Tag;
				info.QuantityColor = item.SubItems[1].BackColor;
				info.CostColor = item.SubItems[2].BackColor;
				if (IsColorAllowed(3))
				{
					info.AsBuiltQuantityColor = item.SubItems[3].BackColor;
				}
				if (IsColorAllowed(4))
				{
					info.AsBuiltCostColor = item.SubItems[4].BackColor;
				}

				Options.SelectedResourceGroups.Add(info);
			}

			// Sorting uses ResourceGroupInfo's comparison, so the saved order does not depend on
			// list-view order.
			Options.SelectedResourceGroups.Sort();
		}

		/// <summary>
		/// Replaces mOptions, so Options returns the loaded object from now on. A caller holding
		/// the earlier reference does not see later edits.
		/// </summary>
		private void HandleSettingsLoaded(object setting)
		{
			mOptions = (CashFlowOptions)setting;
			UpdateUIFromOptions();
		}

		/// <summary>
		/// The controls are copied into mOptions first, so the saved object reflects what is on
		/// screen.
		/// </summary>
		private void HandleSettingsSaving(OutputSettingsManager.SavingEventArgs e)
		{
			UpdateOptionsFromUI();
			e.Settings = mOptions;
		}

		private void InitResourcePanel()
		{
			// -1 makes the first cmbField selection always build the group list.
			mSelectedIndex = -1;

			if (mFieldNames == null)
			{
				mFieldNames = new string[]
				{
					"ResourceType", "Code", "Description", "OrganizationalCategoryUID",
					"Tag1UID", "Tag2UID", "Tag3UID", "QuoteGroupUID", "AccountUID",
                    "DefaultAccountUID", "FuelCostUID"
				};

				mCaptions = new string[mFieldNames.Length];

				mCaptions[0] = UIContent.CashFlowOptionsResourceType;

				for (int i = 1; i < mFieldNames.Length; i++)
				{
					string caption;

					// DefaultAccountUID takes its caption from the cost item columns, prefixed
					// with ReadableNameCostItem. Other fields use the resource column caption, or
					// the raw field name when no column info exists.
					if (mFieldNames[i] == "DefaultAccountUID")
					{
						caption = UIContent.ReadableNameCostItem + " " + CostItemFactory.GetFactory().GetColumnInfo(mFieldNames[i]).mCaption;
					}
					else
					{
						ColumnInfo info = ResourceFactory.GetFactory().GetColumnInfo(mFieldNames[i]);
						caption = info != null ? info.mCaption : mFieldNames[i];
					}

					// Line breaks are removed so each caption fits one combo line.
					mCaptions[i] = Utility.RemoveLineFeedCarriageReturn(caption);
				}
			}

			cmbField.Items.Clear();

			foreach (string caption in mCaptions)
			{
				cmbField.Items.Add(caption);
			}

			foreach (ComboBox combo in new ComboBox[]
			{
				cmbResourceQuantity, cmbResourceCost, cmbResourceAsBuiltQuantity, cmbResourceAsBuiltCost
			})
			{
				// DO NOT CHANGE ORDER - SEE ENUM UNDER CASH FLOW OPTIONS CLASS
				// FOR CORRESPONDING CHART TYPES

				combo.Items.Add(ChartTypeNone);
				combo.Items.Add(ChartTypeLine);
				combo.Items.Add(ChartTypeColumn);
				combo.Items.Add(ChartTypeStackedArea);
				combo.Items.Add(ChartTypeStackedColumn);
			}

			rbResourcesFromLibrary.CheckedChanged += rbResourcesFromLibrary_CheckedChanged;
			cmbField.SelectedIndexChanged += cmbField_SelectedIndexChanged;

			lvFieldValues.MouseClick += lvFieldValues_MouseClick;
			lvFieldValues.ItemCheck += lvFieldValues_ItemCheck;

			lvFieldValues.FullRowSelect = true;
			lvFieldValues.Columns[0].Width = 150;
			lvFieldValues.Columns[1].Width = 50;
			lvFieldValues.Columns[2].Width = 50;
			lvFieldValues.Columns[3].Width = 50;
			lvFieldValues.Columns[4].Width = 50;
			lvFieldValues.DrawSubItem += lvFieldValues_DrawSubItem;
			lvFieldValues.DrawColumnHeader += new DrawListViewColumnHeaderEventHandler(lvFieldValues_DrawColumnHeader);
			// Owner drawing lets cells 1–4 show as colour swatches; see lvFieldValues_DrawSubItem.
			lvFieldValues.OwnerDraw = true;

			// Resource Column Headers
			columnHeader2.Text = UIContent.CashFlowOptionsResourceQuantity;
			columnHeader3.Text = UIContent.CashFlowOptionsResourceCost;
			// The as-built columns reuse the quantity and cost captions with an "AB " prefix.
			columnHeader4.Text = "AB " + columnHeader2.Text;
			columnHeader5.Text = "AB " + columnHeader3.Text;
		}

		private void lvFieldValues_DrawColumnHeader(object sender, DrawListViewColumnHeaderEventArgs e)
		{
			e.DrawDefault = true;
		}

		/// <summary>
		/// Cells at index 1 and above are painted as a filled swatch of their BackColor with a
		/// border, which turns grey when the list is disabled. The name cell is drawn normally.
		/// </summary>
		private void lvFieldValues_DrawSubItem(object sender, DrawListViewSubItemEventArgs e)
		{
			if (e.Item.SubItems.IndexOf(e.SubItem) >= 1)
			{
				e.Graphics.FillRectangle(new SolidBrush(e.SubItem.BackColor), e.SubItem.Bounds);

				e.Graphics.DrawRectangle(lvFieldValues.Enabled ?
						Pens.Black :
						SystemPens.InactiveBorder, e.SubItem.Bounds);
			}
			else
			{
				e.DrawDefault = true;
			}
		}

		/// <summary>
		/// ItemCheck runs before the check state changes, so NewValue is the state being entered.
		/// Unchecking stores each cell's colour in its Tag and paints it Window. Checking gives any
		/// allowed cell still painted Window its stored Tag colour, or DefaultResourceColor when
		/// none is stored. For example, a red quantity cell unchecked and re-checked comes back
		/// red.
		/// </summary>
		private void lvFieldValues_ItemCheck(object sender, ItemCheckEventArgs e)
		{
			if (!mIsHandlingItemCheck)
			{
				mIsHandlingItemCheck = true;

				ListViewItem item = lvFieldValues.Items[e.Index];

				if (e.NewValue == CheckState.Checked)
				{
					for (int i = 1; i < 5; i++)
					{
						if (item.SubItems[i].BackColor == SystemColors.Window && IsColorAllowed(i))
						{
							item.SubItems[i].BackColor = item.SubItems[i].Tag is Color ?
								(Color)item.SubItems[i].Tag :
								DefaultResourceColor;
						}
					}
				}
				else
				{
					for (int i = 1; i < 5; i++)
					{
						item.SubItems[i].Tag = item.SubItems[i].BackColor;
						item.SubItems[i].BackColor = SystemColors.Window;
					}
				}

				mIsHandlingItemCheck = false;
			}
		}

		private static Color DefaultResourceColor = Color.FromArgb(128, 128, 128);

		/// <summary>
		/// Works only on checked rows. It finds which of cells 1–4 holds the click point; a click
		/// on the name cell or on a disallowed cell opens nothing.
		/// </summary>
		private void lvFieldValues_MouseClick(object sender, MouseEventArgs e)
		{
			ListViewItem item = lvFieldValues.GetItemAt(e.X, e.Y);
			if (item != null && item.Checked)
			{
				int subIndex = 0;

				for (int i = 1; i < 5; i++)
				{
					if (item.SubItems[i].Bounds.Contains(e.Location))
					{
						subIndex = i;
						break;
					}
				}

				if (subIndex > 0 && IsColorAllowed(subIndex))
				{
					using (ColorDialog dlg = new ColorDialog())
					{
						dlg.FullOpen = true;
						dlg.Color = item.SubItems[subIndex].BackColor;

						if (Options.CustomColors != null && Options.CustomColors.Length > 0)
						{
							dlg.CustomColors = Options.CustomColors;
						}

						if (dlg.ShowDialog() == DialogResult.OK)
						{
							item.SubItems[subIndex].BackColor = dlg.Color;
						}

						// As in HandleColorButton, palette edits persist even when the picker is
						// cancelled.
						Options.CustomColors = dlg.CustomColors;
					}
				}
			}
		}

		/// <summary>
		/// Cells 1 and 2 are always allowed. Cells 3 and 4 depend on whether the selected field
		/// name can carry as-built quantity or cost. This requires mSelectedIndex to be a valid
		/// index.
		/// </summary>
		bool IsColorAllowed(int index)
		{
			string resourceType = mFieldNames[mSelectedIndex];

			if (index >= 3)
			{
				if (index == 3 && !ResourceGroupInfo.CanHaveAsBuiltQuantity(resourceType))
					return false;
				else if (index == 4 && !ResourceGroupInfo.CanHaveAsBuiltCost(resourceType))
					return false;
			}

			return true;
		}

		private void rbResourcesFromLibrary_CheckedChanged(object sender, EventArgs e)
		{
			BuildGroupsList();
		}

		private void cmbField_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Skips the rebuild when the index did not change, which would otherwise discard the
			// rows' checks and colours.
			if (mSelectedIndex != cmbField.SelectedIndex)
			{
				BuildGroupsList();
			}
		}

		/// <summary>
		/// Rebuilding clears every row, so checks and colours are lost unless UpdateUIFromOptions
		/// applies them again. Groups come from the library or from the job, depending on
		/// rbResourcesFromLibrary. With no field selected the list stays empty.
		/// </summary>
		private void BuildGroupsList()
		{
			mSelectedIndex = cmbField.SelectedIndex;

			lvFieldValues.BeginUpdate();
			lvFieldValues.Items.Clear();

			if (mSelectedIndex >= 0)
			{
				string resourceType = mFieldNames[mSelectedIndex];

				List<ResourceGroupInfo> groups = ResourceGroupInfo.GetResourceGroupList(
					mJob, resourceType, rbResourcesFromLibrary.Checked);

				ArrayList items = new ArrayList();

				foreach (ResourceGroupInfo info in groups)
				{
					ListViewItem item = new ListViewItem();
					item.Text = info.DisplayValue;
					item.Tag = info;
					// This must be false, or the cells would use the row's style instead of their
					// own BackColor.
					item.UseItemStyleForSubItems = false;

					// Adds four empty cells per row for the colour columns at indices 1–4.
					for (int i = 1; i < 5; i++)
					{
						item.SubItems.Add(new ListViewItem.ListViewSubItem());
					}

					items.Add(item);
				}

				lvFieldValues.Items.AddRange((ListViewItem[])items.ToArray(typeof(ListViewItem)));
			}

			lvFieldValues.EndUpdate();
		}
		#endregion
	}

	/// <summary>
	/// Pairs a value with the caption a combo box displays, since the combo shows ToString().
	/// </summary>
	public class ComboBoxCaptionInfo<T>
	{
		private T mItem;
		private string mCaption;

		public ComboBoxCaptionInfo(T item, string caption)
		{
			mItem = item;
			mCaption = caption;
		}

		public override string ToString()
		{
			return mCaption;
		}

		public T Item { get { return mItem; } }
	}
}
