/*
 * Adapts the generic copy dialog to resources copied between a job and a library job, and adds an
 * options box with a check box for using awarded quoted costs. The check box value is passed to
 * the copy under "UseAwardedQuotedCosts". It also decides which unit cost is shown for awarded
 * resources and how the UnitCost difference is worked out. Toggling it refreshes the helper so
 * that shown values and differences are computed again. UnitCost and the three BillingRate columns
 * get custom comparisons, and every other listed field is left to the base class.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using TalvoNix.JobServices;
using TalvoNix.UserInterface;
using TalvoNix.JobServices.GUI;
using DevExpress.XtraGrid.Columns;

namespace TalvoNix.ResourceServices.GUI
{
	public class CopyResourcesDialog : CopyBusinessObjectsDialog
	{
		private static readonly string[] mFieldsToAutoCompareAndDisplay = new string[]
			{ "ResourceTypeString","Code", "Description", "ResourceFileUID", "UnitOfMeasureUID", "UnitCost",
			  "OrganizationalCategoryUID", "GeographicAreaUID", "WageZoneUID",
			  "Tag1UID", "Tag2UID", "Tag3UID", "UserField1", "UserField2", "UserField3", "UserField4",
			  "UserField5", "UserField6", "UserField7", "UserField8", "UserField9", "UserField10",
			  "QuoteGroupUID", "MinorityGoalAllowance", 
			  "DefaultQuantity", "WastePercent", "BillingRate1", "BillingRate2", "BillingRate3",
			  "AwardProportionately", "AccountUID", "CostDriverUID", "CostCurveUID", "CurrencyUID",
				"Notes"};

		/// <summary>
		/// These controls are created only in AddOptionalUI. GetUserResponses, GetCellValue and
		/// IsCostCompositionDifferent all read chkQuotePrices, so AddOptionalUI must have run
		/// before them.
		/// </summary>
		private System.Windows.Forms.CheckBox chkQuotePrices;
		private System.Windows.Forms.GroupBox grpOptions;
		private System.Windows.Forms.Label lblQuoteOption;

		public CopyResourcesDialog(Job job, Job libraryJob)
			: base( job,
					libraryJob,
					new BusinessObjectFactory[] { ResourceFactory.GetFactory() })
		{
		}

		protected override Hashtable GetUserResponses(CopyBusinessObjectsDialog.CopyBusinessObjectsHelper helper)
		{
			return new Hashtable { { "UseAwardedQuotedCosts", chkQuotePrices.Checked } };
		}

		protected override void AddOptionalUI(CopyBusinessObjectsDialog.CopyBusinessObjectsHelper helper)
		{
			// Position the select objects group box.
			helper.mControl.grpSelectedObjects.Anchor = (AnchorStyles.Bottom | AnchorStyles.Left);
			// Shrinks the selected-objects box to end 8 pixels past the lblSelectedNew label,
			// which frees the space to its right for the options box.
			helper.mControl.grpSelectedObjects.Size = new System.Drawing.Size(
				helper.mControl.lblSelectedNew.Right + 8, // A bit to the right of SelectedNew label
				helper.mControl.grpSelectedObjects.Height);

			// Create the option group box.
			chkQuotePrices = new System.Windows.Forms.CheckBox();
			grpOptions = new System.Windows.Forms.GroupBox();
			lblQuoteOption = new System.Windows.Forms.Label();

			grpOptions.Anchor = (AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right);
			// The options box starts 8 pixels right of the selected-objects box and fills the
			// width left over, minus 12. Example: client width 600 and a box ending at 300 give x
			// = 308 and width 288, which leaves 4 pixels on the right.
			grpOptions.Location = new System.Drawing.Point(helper.mControl.grpSelectedObjects.Right + 8, helper.mControl.grpSelectedObjects.Top);
			grpOptions.Name = "grpOptions";
			grpOptions.Size = new System.Drawing.Size(helper.mControl.ClientSize.Width - helper.mControl.grpSelectedObjects.Right - 12, helper.mControl.grpSelectedObjects.Height);
			grpOptions.TabIndex = 9;
			grpOptions.TabStop = false;
			grpOptions.Text = UserInterface.UIContent.CopyResourcesDialogGroupOptions;

			chkQuotePrices.Location = new System.Drawing.Point(16, 20);
			chkQuotePrices.Name = "chkQuotePrices";
			chkQuotePrices.AutoSize = true;
			chkQuotePrices.TabIndex = 7;
			chkQuotePrices.Text = UserInterface.UIContent.CopyResourcesDialogCheckboxUseQuotedValues;
			chkQuotePrices.CheckedChanged += new System.EventHandler(HandleQuotePricesCheckedChanged);

			lblQuoteOption.Anchor = (AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right);
			lblQuoteOption.Location = new System.Drawing.Point(32, 38);
			lblQuoteOption.Name = "lblQuoteOption";
			// The label starts at x 32, so a width of group width minus 36 leaves a 4 pixel margin
			// on the right.
			lblQuoteOption.Size = new System.Drawing.Size(grpOptions.Width - 36, 48);
			lblQuoteOption.TabIndex = 5;
			lblQuoteOption.Text = UserInterface.UIContent.CopyResourcesDialogLabelQuoteOption;
			lblQuoteOption.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;

			grpOptions.Controls.Add(chkQuotePrices);
			grpOptions.Controls.Add(lblQuoteOption);
			helper.mControl.Controls.Add(grpOptions);
		}

		protected override string[] GetFieldsToAutoCompareAndDisplay(BusinessObjectFactory factory)
		{
			return mFieldsToAutoCompareAndDisplay;
		}

		protected override string GetNonHumanReadableColumnCaption(BusinessObjectFactory factory, string columnName)
		{
			// All columns handled by auto-get/compare.
			return null; 
		}

		protected override object GetCellValue(BusinessObject businessObject, ColumnInfo info)
		{
			Resource resource = (Resource)businessObject;

			// For an awarded resource with the check box off, the shown unit cost is the
			// resource's own cost from GetUnitCost(1, 0) rather than the base value.
			if (info.mColumnName == "UnitCost" && !chkQuotePrices.Checked && resource.IsAwarded)
			{
				// Use the unit cost of the resource always
				// when chkQuotePrices is NOT checked and this resource is awarded.
				return ((Quantity)resource.GetUnitCost(1, 0)).Value;
			}
			else if (info.mColumnName == "AwardProportionately" && !resource.IsQuoteable)
			{
				// Return null if user can't quote this resource.
				return null;
			}
			
			// Every other column, and the other cases of these two, use the base class's auto-get.
			return base.GetCellValue(businessObject, info);
		}

		/// <summary>
		/// Returns false with handled false for columns it does not recognise, so that the base
		/// comparison applies to them.
		/// </summary>
		protected override bool IsDifferent(BusinessObject jobObject, BusinessObject libraryObject, string columnName, out bool handled)
		{
			handled = false;
			bool different = false;

			if (columnName == "UnitCost")
			{
				handled = true;
				different = IsCostCompositionDifferent((Resource)jobObject, (Resource)libraryObject);
			}
			else 
			{
				// Call custom code to determine if BillingRateX should be 
				// automatically compared.
				if (columnName.StartsWith("BillingRate"))
				{
					handled = true;
					// The scale is the last character of the column name: "BillingRate2" gives 2.
					// The listed columns are BillingRate1 to BillingRate3, so a single digit is
					// enough.
					int scale = int.Parse(columnName[columnName.Length - 1].ToString());
					different = IsBillingInfoDifferent((Resource)jobObject, (Resource)libraryObject, scale);
				}		
			}

			return different;
		}

		/// <summary>
		/// First compares which driver sets billing for this scale. Only when both resources use
		/// the same driver is the one field that driver uses compared. Example: both use Markup for
		/// scale 2, so only BillingRateMarkup2 is compared. With None, or with an unlisted driver,
		/// the values are not compared at all.
		/// </summary>
		private bool IsBillingInfoDifferent(Resource jobResource, Resource libraryResource, int scale)
		{
			string driverFieldName = "BillingInfoDriver" + scale.ToString();
			BillingInfoDrivers jobDriver = (BillingInfoDrivers) jobResource.GetColumnValue(driverFieldName);
			BillingInfoDrivers libraryDriver = (BillingInfoDrivers) libraryResource.GetColumnValue(driverFieldName);

			if (!jobDriver.Equals(libraryDriver))
			{
				return true;
			}
			else
			{
				switch(jobDriver)
				{
					case BillingInfoDrivers.None:
					{
						return false;
					}
					case BillingInfoDrivers.Rate:
					{
						return IsDifferentInternal(jobResource, libraryResource,
							"BillingRate" + scale.ToString());
					}
					case BillingInfoDrivers.Markup:
					{
						return IsDifferentInternal(jobResource, libraryResource,
							"BillingRateMarkup" + scale.ToString());
					}
					case BillingInfoDrivers.MarkupPercent:
					{
						return IsDifferentInternal(jobResource, libraryResource,
							"BillingRateMarkupPercent" + scale.ToString());
					}
					default:
					{
						return false;
					}
				}
			}
		}

		private bool IsCostCompositionDifferent(Resource jobResource, Resource libraryResource)
		{
			if (jobResource.ResourceType != libraryResource.ResourceType)
			{
				// An equipment resource can't have the same 
				// cost categories as a labor resource.
				return false;
			}

			// With quoted prices on and an awarded job resource, composite unit costs from
			// GetCompositeUnitCosts are compared in place of the stored cost fields. The arguments
			// passed are the same for both resources.
			if (chkQuotePrices.Checked && jobResource.IsAwarded)
			{
				// Get quote prices and then compare to see if they differ.
				double[] jobCompositeUnitCosts = jobResource.GetCompositeUnitCosts(new double[] { 100 }, false);
				double[] libraryCompositeUnitCosts = libraryResource.GetCompositeUnitCosts(new double[] { 100 }, false);

				foreach (CostCategory costCategory in jobResource.GetCostCategoriesContributedTo())
				{
					// Only leaf categories are compared. BusinessObject.IsZero on the difference
					// absorbs rounding noise.
					if (!costCategory.HasChildren 
						&& !BusinessObject.IsZero(jobCompositeUnitCosts[costCategory.Index] - libraryCompositeUnitCosts[costCategory.Index]))
					{
						// AT LEAST ONE is DIFFERENT; we want to know about this
						// resource so we display its information in the dialog.
						return true;
					}
				}

				return false;
			}
			
			// The two Costs arrays are walked in parallel by index, so the library array must have
			// at least as many entries as the job array.
			ResourceCost[] jobCosts = jobResource.Costs;
			ResourceCost[] libraryCosts = libraryResource.Costs;

			for (int i = 0; i < jobCosts.Length; i++)
			{
				bool hasSalesTaxes = (jobResource is TaxedResource);
				bool hasFuelConsumption = (jobResource is IEquipmentResource);

				ResourceCost jobCost = jobCosts[i];
				ResourceCost libraryCost = libraryCosts[i];

				foreach (CostCategory costCategory in jobResource.GetCostCategoriesContributedTo())
				{
					if (!costCategory.HasChildren)
					{
						// One cost category.
						double jobCostField = jobCost.UnitCost[costCategory.Index];
						double libraryCostField = libraryCost.UnitCost[costCategory.Index];
						
						// Fuel category: if only one resource has fuel consumption enabled, they
						// differ. If neither does, the stored cost values are compared. If both
						// do, the fuel resource has to match, then the consumption quantities have
						// to be unit compatible and equal within IsZero.
						if (hasFuelConsumption && costCategory.Name == jobResource.CostDataFuelFieldName)
						{
							if (jobResource.IsFuelConsumptionEnabled != libraryResource.IsFuelConsumptionEnabled)
							{
								// Diferent because one is custom fuel and other is standard; they are definitely different.
								return true;
							}
							else
							{
								// Resources have the same fuel type (custom or standard), 
								// so compare the consumption.

								if (!jobResource.IsFuelConsumptionEnabled)
								{
									if (BusinessObject.IsZero(jobCostField - libraryCostField))
									{
										continue;
									}
									else
									{
										return true;
									}
								}
								else
								{
									// GetLikeInstance looks up the counterpart of the job's fuel
									// resource in the library resource's job, so the two fuel
									// resources can be compared within the same job.
									if (jobResource.FuelCost.GetLikeInstance(libraryResource.JobAttachedTo) != libraryResource.FuelCost)
									{
										// The fuel resources are different.
										return true;
									}
									else
									{
										// The fuel resources are the same.
										Quantity jobFuelConsumption = jobResource.FuelConsumption;
										Quantity libraryFuelConsumption = libraryResource.FuelConsumption;

										if (!jobFuelConsumption.IsCompatible(libraryFuelConsumption))
										{
											return true;
										}
										else
										{
											if (BusinessObject.IsZero(jobFuelConsumption.StoredValue - libraryFuelConsumption.StoredValue))
											{
												continue;
											}
											else
											{
												return true;
											}
										}
									}
								}
							}
						}
						else if (hasSalesTaxes && costCategory.Name == "Sales Taxes")
						{
							// Sales taxes: the same tax mode on both sides is needed. Standard
							// taxes always count as equal, and custom taxes are compared by stored
							// cost.
							TaxedResource jobTaxedResource = (TaxedResource)jobResource;
							TaxedResource libraryTaxedResource = (TaxedResource)libraryResource;

							if (jobTaxedResource.IsTaxStandard != libraryTaxedResource.IsTaxStandard)
							{
								// Diferent because one is custom taxes and other is standard; they are definitely different.
								return true;
							}
							else if (jobTaxedResource.IsTaxStandard || BusinessObject.IsZero(jobCostField - libraryCostField))
							{
								// Resources have the same sales tax type (custom or standard), 
								// so compare taxes.
								continue;
							}
							else
							{
								return true;
							}
						}
						else if (!BusinessObject.IsZero(jobCostField - libraryCostField))
						{
							return true;
						}
						else
						{
							// Labor resources with equal cost values are also compared on four
							// determinants named after the category: " Percent", " Is Percent", "
							// Is Insured" and " Is Taxed". A determinant that the manager does not
							// return is skipped.
							if (jobResource is LaborResource)
							{
								Determinant amountDeterminant = CostCategoryManager.GetAmountDeterminant(costCategory.Name + " Percent");
								Determinant percentDeterminant = CostCategoryManager.GetBoolDeterminant(costCategory.Name + " Is Percent");
								Determinant insuredDeterminant = CostCategoryManager.GetBoolDeterminant(costCategory.Name + " Is Insured");
								Determinant taxDeterminant = CostCategoryManager.GetBoolDeterminant(costCategory.Name + " Is Taxed");

								if (amountDeterminant != null
									&& !BusinessObject.IsZero(jobCost.DeterminantAmount[amountDeterminant.Index] - 
									libraryCost.DeterminantAmount[amountDeterminant.Index]))
								{
									return true;
								}
								if (percentDeterminant != null
									&& jobCost.DeterminantBool[percentDeterminant.Index] != libraryCost.DeterminantBool[percentDeterminant.Index])
								{
									return true;
								}
								if (insuredDeterminant != null
									&& jobCost.DeterminantBool[insuredDeterminant.Index] != libraryCost.DeterminantBool[insuredDeterminant.Index])
								{
									return true;
								}
								if (taxDeterminant != null
									&& jobCost.DeterminantBool[taxDeterminant.Index] != libraryCost.DeterminantBool[taxDeterminant.Index])
								{
									return true;
								}
							}
						}
					}
					else
					{
						// Information in a cost category with children is held by its child; just continue.
					}
				}
			}
		
			// No leaf category of any cost entry showed a difference.
			return false;
		}
		
		private void HandleQuotePricesCheckedChanged(object sender, EventArgs e)
		{
			// Both the shown unit cost and the UnitCost comparison depend on the check box, so the
			// helper's data is refreshed to recompute them.
			GetHelper(ResourceFactory.GetFactory()).RefreshData();
		}
	}
}
