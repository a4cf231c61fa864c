/*
 * Copies one of ten driver-specific families of production figures into a single shared set of
 * Production* properties, and declares the double-valued total cost columns of a progress item.
 * UpdateProductionColumnValues reads ProductionDriver and picks the matching family of Planned,
 * Average, MostRecent, Forecast, variance and current-budget figures. It copies them across,
 * wrapping the UMPer* families in Quantity and the *PerUM families in UnitQuantity. Current-budget
 * figures are copied only when IsBudgetSupported is true; otherwise they are reset to zero objects
 * and 0.0. All of this, and the two to-date notifications that follow, runs inside a BatchHelper
 * scope built from mJob and mFactory. The cost properties read and write their columns through
 * GetColumnDouble and SetColumnValueDirect, and only the TotalCostActual setter runs follow-up
 * refreshes.
 */
using System;
using System.Data;

using TalvoNix.UserInterface;
using TalvoNix.DataAccess;
using TalvoNix.ResourceServices;
using TalvoNix.SecurityServices;
using TalvoNix.JobServices;
using TalvoNix.JobServices.GUI;
using TalvoNix.PayItemServices;
using TalvoNix.DataFoundationServices;
using TalvoNix.QuoteServices;
using TalvoNix.TimesheetServices;


namespace TalvoNix.JobProgressServices
{
    public partial class ProgressItem : BusinessObject, IComparable<ProgressItem>, ICollapsibleItem, IProductionValues
    {
        #region Production value fields

        /// <summary>
        /// Names the values ProductionDriver can take. The switch below casts each member to int
        /// and compares it with ProductionDriver, so these numbers must stay equal to the values
        /// that property holds. The numbering has gaps: 3, 5, 7 and 9 have no member, and such a
        /// value, like any other unlisted int, matches no case. Members named UMPer* get Quantity
        /// wrappers and members named *PerUM get UnitQuantity wrappers.
        /// </summary>
        internal enum ProductionDriverId
        {
            /// <summary>
            /// Renumbering any member changes which family an existing ProductionDriver value
            /// selects, because the switch compares raw ints rather than enum values.
            /// </summary>
            DaysPerUM = 1,
            UMPerEquipHour = 2,
            EquipHoursPerUM = 4,
            HoursPerUM = 6,
            ManHoursPerUM = 8,
            ShiftsPerUM = 10,
            /// <summary>
            /// UMPerDay through UMPerShift take the consecutive values 11 to 14, while the *PerUM
            /// members and UMPerEquipHour use the lower, gapped values.
            /// </summary>
            UMPerDay = 11,
            UMPerHour = 12,
            UMPerManHour = 13,
            UMPerShift = 14
        }

        /// <summary>
        /// Refreshes the shared Production* properties from whichever family ProductionDriver
        /// names. It only transfers figures and recalculates none of them. For example,
        /// ProductionDriver = 11 takes the UMPerDay case and sets ProductionPlanned to a Quantity
        /// built from UMPerDayPlanned. ProductionDriver = 6 takes the HoursPerUM case and uses
        /// UnitQuantity instead. ProductionDriver = 3 matches nothing, so every Production*
        /// property keeps its earlier value and only the two to-date notifications at the end are
        /// raised.
        /// </summary>
        public void UpdateProductionColumnValues()
        {
            // The using block keeps a BatchHelper, created for mJob with this object's mFactory,
            // alive across every assignment and both notifications. It is disposed on the way out
            // even if a property setter throws part-way through a case.
            using (new BatchHelper(mJob, new BusinessObjectFactory[] { mFactory }))
            {
                // ProductionDriver is an int, so each case casts an enum member to int. There is
                // no default branch, so an unmatched value falls straight through to the
                // notifications after the switch.
                switch (ProductionDriver)
                {
                    case (int)ProductionDriverId.UMPerDay:
                        // Each figure in this family is wrapped in a new Quantity bound to this
                        // item before it is assigned. The same Production* property can therefore
                        // hold a Quantity under one driver and a UnitQuantity under another.
                        ProductionPlanned = new Quantity(this, UMPerDayPlanned);
                        ProductionAverage = new Quantity(this, UMPerDayAverage);
                        ProductionAverageVariance = new Quantity(this, UMPerDayAverageVariance);
                        // The MostRecent pair mirrors the Average pair just above, reading the
                        // MostRecent source members of the same family.
                        ProductionMostRecent = new Quantity(this, UMPerDayMostRecent);
                        ProductionMostRecentVariance = new Quantity(this, UMPerDayMostRecentVariance);
                        // Forecast is copied in the same way as Planned, so all six quantity
                        // targets take the driver's family on every call.
                        ProductionForecast = new Quantity(this, UMPerDayForecast);
                        // Variance percentages are plain doubles and are assigned without any
                        // Quantity wrapper, in both the budget and non-budget paths.
                        ProductionAverageVariancePercent = UMPerDayAverageVariancePercent;
                        ProductionMostRecentVariancePercent = UMPerDayMostRecentVariancePercent;

                        // Current-budget figures are read from the UMPerDay*CurrentBudget members
                        // only when IsBudgetSupported is true. The else branch never reads those
                        // members.
                        if (IsBudgetSupported)
                        {
                            // The three budget quantities get the same fresh Quantity wrapping as
                            // the non-budget figures above.
                            ProductionCurrentBudget = new Quantity(this, UMPerDayCurrentBudget);
                            ProductionAverageVarianceCurrentBudget = new Quantity(this, UMPerDayAverageVarianceCurrentBudget);
                            ProductionMostRecentVarianceCurrentBudget = new Quantity(this, UMPerDayMostRecentVarianceCurrentBudget);
                            ProductionAverageVariancePercentCurrentBudget = UMPerDayAverageVariancePercentCurrentBudget;
                            ProductionMostRecentVariancePercentCurrentBudget = UMPerDayMostRecentVariancePercentCurrentBudget;
                        }
                        else
                        {
                            // Without budget support, the three budget quantities are set to
                            // ZeroQuantityObject rather than a newly built Quantity. Readers of
                            // the budget properties then see zero instead of a value left over
                            // from an earlier call or an earlier driver.
                            ProductionCurrentBudget = ZeroQuantityObject;
                            ProductionAverageVarianceCurrentBudget = ZeroQuantityObject;
                            ProductionMostRecentVarianceCurrentBudget = ZeroQuantityObject;
                            // The two budget percentages are reset to 0.0 for the same reason, so
                            // all five budget targets are written on both branches.
                            ProductionAverageVariancePercentCurrentBudget = 0.0;
                            ProductionMostRecentVariancePercentCurrentBudget = 0.0;
                        }
                        break;

                    // The five Quantity cases share this exact layout of eight plain and five
                    // budget assignments. A target added to one case must be added to each of
                    // them, or a driver switch would leave that target stale.
                    case (int)ProductionDriverId.UMPerShift:
                        ProductionPlanned = new Quantity(this, UMPerShiftPlanned);
                        ProductionAverage = new Quantity(this, UMPerShiftAverage);
                        ProductionAverageVariance = new Quantity(this, UMPerShiftAverageVariance);
                        ProductionMostRecent = new Quantity(this, UMPerShiftMostRecent);
                        ProductionMostRecentVariance = new Quantity(this, UMPerShiftMostRecentVariance);
                        ProductionForecast = new Quantity(this, UMPerShiftForecast);
                        ProductionAverageVariancePercent = UMPerShiftAverageVariancePercent;
                        ProductionMostRecentVariancePercent = UMPerShiftMostRecentVariancePercent;

                        // Same budget gate as the UMPerDay case, here reading the
                        // UMPerShift*CurrentBudget members.
                        if (IsBudgetSupported)
                        {
                            ProductionCurrentBudget = new Quantity(this, UMPerShiftCurrentBudget);
                            ProductionAverageVarianceCurrentBudget = new Quantity(this, UMPerShiftAverageVarianceCurrentBudget);
                            ProductionMostRecentVarianceCurrentBudget = new Quantity(this, UMPerShiftMostRecentVarianceCurrentBudget);
                            ProductionAverageVariancePercentCurrentBudget = UMPerShiftAverageVariancePercentCurrentBudget;
                            ProductionMostRecentVariancePercentCurrentBudget = UMPerShiftMostRecentVariancePercentCurrentBudget;
                        }
                        else
                        {
                            // Same zero reset as the UMPerDay case, with ZeroQuantityObject for
                            // the quantities.
                            ProductionCurrentBudget = ZeroQuantityObject;
                            ProductionAverageVarianceCurrentBudget = ZeroQuantityObject;
                            ProductionMostRecentVarianceCurrentBudget = ZeroQuantityObject;
                            ProductionAverageVariancePercentCurrentBudget = 0.0;
                            ProductionMostRecentVariancePercentCurrentBudget = 0.0;
                        }
                        break;

                    // UMPerHour follows the Quantity layout, reading only UMPerHour* members.
                    case (int)ProductionDriverId.UMPerHour:
                        ProductionPlanned = new Quantity(this, UMPerHourPlanned);
                        ProductionAverage = new Quantity(this, UMPerHourAverage);
                        ProductionAverageVariance = new Quantity(this, UMPerHourAverageVariance);
                        ProductionMostRecent = new Quantity(this, UMPerHourMostRecent);
                        ProductionMostRecentVariance = new Quantity(this, UMPerHourMostRecentVariance);
                        ProductionForecast = new Quantity(this, UMPerHourForecast);
                        ProductionAverageVariancePercent = UMPerHourAverageVariancePercent;
                        ProductionMostRecentVariancePercent = UMPerHourMostRecentVariancePercent;

                        // Budget gate for the UMPerHour family; the else branch below uses the
                        // same zero reset.
                        if (IsBudgetSupported)
                        {
                            ProductionCurrentBudget = new Quantity(this, UMPerHourCurrentBudget);
                            ProductionAverageVarianceCurrentBudget = new Quantity(this, UMPerHourAverageVarianceCurrentBudget);
                            ProductionMostRecentVarianceCurrentBudget = new Quantity(this, UMPerHourMostRecentVarianceCurrentBudget);
                            ProductionAverageVariancePercentCurrentBudget = UMPerHourAverageVariancePercentCurrentBudget;
                            ProductionMostRecentVariancePercentCurrentBudget = UMPerHourMostRecentVariancePercentCurrentBudget;
                        }
                        else
                        {
                            ProductionCurrentBudget = ZeroQuantityObject;
                            ProductionAverageVarianceCurrentBudget = ZeroQuantityObject;
                            ProductionMostRecentVarianceCurrentBudget = ZeroQuantityObject;
                            ProductionAverageVariancePercentCurrentBudget = 0.0;
                            ProductionMostRecentVariancePercentCurrentBudget = 0.0;
                        }
                        break;

                    // UMPerManHour follows the Quantity layout, reading only UMPerManHour*
                    // members.
                    case (int)ProductionDriverId.UMPerManHour:
                        ProductionPlanned = new Quantity(this, UMPerManHourPlanned);
                        ProductionAverage = new Quantity(this, UMPerManHourAverage);
                        ProductionAverageVariance = new Quantity(this, UMPerManHourAverageVariance);
                        ProductionMostRecent = new Quantity(this, UMPerManHourMostRecent);
                        ProductionMostRecentVariance = new Quantity(this, UMPerManHourMostRecentVariance);
                        ProductionForecast = new Quantity(this, UMPerManHourForecast);
                        ProductionAverageVariancePercent = UMPerManHourAverageVariancePercent;
                        ProductionMostRecentVariancePercent = UMPerManHourMostRecentVariancePercent;

                        // Budget gate for the UMPerManHour family, with the same zero reset on the
                        // else branch.
                        if (IsBudgetSupported)
                        {
                            ProductionCurrentBudget = new Quantity(this, UMPerManHourCurrentBudget);
                            ProductionAverageVarianceCurrentBudget = new Quantity(this, UMPerManHourAverageVarianceCurrentBudget);
                            ProductionMostRecentVarianceCurrentBudget = new Quantity(this, UMPerManHourMostRecentVarianceCurrentBudget);
                            ProductionAverageVariancePercentCurrentBudget = UMPerManHourAverageVariancePercentCurrentBudget;
                            ProductionMostRecentVariancePercentCurrentBudget = UMPerManHourMostRecentVariancePercentCurrentBudget;
                        }
                        else
                        {
                            ProductionCurrentBudget = ZeroQuantityObject;
                            ProductionAverageVarianceCurrentBudget = ZeroQuantityObject;
                            ProductionMostRecentVarianceCurrentBudget = ZeroQuantityObject;
                            ProductionAverageVariancePercentCurrentBudget = 0.0;
                            ProductionMostRecentVariancePercentCurrentBudget = 0.0;
                        }
                        break;

                    // UMPerEquipHour is the last of the Quantity cases. Its enum value is 2, so
                    // the order of cases here does not follow the numbering; in a C# switch that
                    // order does not affect which case runs.
                    case (int)ProductionDriverId.UMPerEquipHour:
                        ProductionPlanned = new Quantity(this, UMPerEquipHourPlanned);
                        ProductionAverage = new Quantity(this, UMPerEquipHourAverage);
                        ProductionAverageVariance = new Quantity(this, UMPerEquipHourAverageVariance);
                        ProductionMostRecent = new Quantity(this, UMPerEquipHourMostRecent);
                        ProductionMostRecentVariance = new Quantity(this, UMPerEquipHourMostRecentVariance);
                        ProductionForecast = new Quantity(this, UMPerEquipHourForecast);
                        ProductionAverageVariancePercent = UMPerEquipHourAverageVariancePercent;
                        ProductionMostRecentVariancePercent = UMPerEquipHourMostRecentVariancePercent;

                        // Budget gate for the UMPerEquipHour family, with the same zero reset on
                        // the else branch.
                        if (IsBudgetSupported)
                        {
                            ProductionCurrentBudget = new Quantity(this, UMPerEquipHourCurrentBudget);
                            ProductionAverageVarianceCurrentBudget = new Quantity(this, UMPerEquipHourAverageVarianceCurrentBudget);
                            ProductionMostRecentVarianceCurrentBudget = new Quantity(this, UMPerEquipHourMostRecentVarianceCurrentBudget);
                            ProductionAverageVariancePercentCurrentBudget = UMPerEquipHourAverageVariancePercentCurrentBudget;
                            ProductionMostRecentVariancePercentCurrentBudget = UMPerEquipHourMostRecentVariancePercentCurrentBudget;
                        }
                        else
                        {
                            ProductionCurrentBudget = ZeroQuantityObject;
                            ProductionAverageVarianceCurrentBudget = ZeroQuantityObject;
                            ProductionMostRecentVarianceCurrentBudget = ZeroQuantityObject;
                            ProductionAverageVariancePercentCurrentBudget = 0.0;
                            ProductionMostRecentVariancePercentCurrentBudget = 0.0;
                        }
                        break;

                    // DaysPerUM begins the five UnitQuantity cases. The same thirteen Production*
                    // targets are filled, but every quantity figure is wrapped in UnitQuantity
                    // rather than Quantity.
                    case (int)ProductionDriverId.DaysPerUM:
                        // A new UnitQuantity bound to this item is built for each figure, in the
                        // same order as the Quantity cases, so a comparison line by line with
                        // those cases shows any target that was missed.
                        ProductionPlanned = new UnitQuantity(this, DaysPerUMPlanned);
                        ProductionAverage = new UnitQuantity(this, DaysPerUMAverage);
                        ProductionAverageVariance = new UnitQuantity(this, DaysPerUMAverageVariance);
                        ProductionMostRecent = new UnitQuantity(this, DaysPerUMMostRecent);
                        ProductionMostRecentVariance = new UnitQuantity(this, DaysPerUMMostRecentVariance);
                        ProductionForecast = new UnitQuantity(this, DaysPerUMForecast);
                        // Percentages stay plain doubles in the UnitQuantity cases too; only the
                        // quantity wrapper type differs between the two groups.
                        ProductionAverageVariancePercent = DaysPerUMAverageVariancePercent;
                        ProductionMostRecentVariancePercent = DaysPerUMMostRecentVariancePercent;

                        // Budget gate for the DaysPerUM family, reading the
                        // DaysPerUM*CurrentBudget members only when IsBudgetSupported is true.
                        if (IsBudgetSupported)
                        {
                            ProductionCurrentBudget = new UnitQuantity(this, DaysPerUMCurrentBudget);
                            ProductionAverageVarianceCurrentBudget = new UnitQuantity(this, DaysPerUMAverageVarianceCurrentBudget);
                            ProductionMostRecentVarianceCurrentBudget = new UnitQuantity(this, DaysPerUMMostRecentVarianceCurrentBudget);
                            ProductionAverageVariancePercentCurrentBudget = DaysPerUMAverageVariancePercentCurrentBudget;
                            ProductionMostRecentVariancePercentCurrentBudget = DaysPerUMMostRecentVariancePercentCurrentBudget;
                        }
                        else
                        {
                            // The no-budget reset uses ZeroUnitQuantityObject here, matching this
                            // family's UnitQuantity wrapping, instead of the ZeroQuantityObject
                            // used by the UMPer* cases.
                            ProductionCurrentBudget = ZeroUnitQuantityObject;
                            ProductionAverageVarianceCurrentBudget = ZeroUnitQuantityObject;
                            ProductionMostRecentVarianceCurrentBudget = ZeroUnitQuantityObject;
                            ProductionAverageVariancePercentCurrentBudget = 0.0;
                            ProductionMostRecentVariancePercentCurrentBudget = 0.0;
                        }
                        break;

                    // ShiftsPerUM follows the DaysPerUM layout, reading only ShiftsPerUM* members.
                    case (int)ProductionDriverId.ShiftsPerUM:
                        ProductionPlanned = new UnitQuantity(this, ShiftsPerUMPlanned);
                        ProductionAverage = new UnitQuantity(this, ShiftsPerUMAverage);
                        ProductionAverageVariance = new UnitQuantity(this, ShiftsPerUMAverageVariance);
                        ProductionMostRecent = new UnitQuantity(this, ShiftsPerUMMostRecent);
                        ProductionMostRecentVariance = new UnitQuantity(this, ShiftsPerUMMostRecentVariance);
                        ProductionForecast = new UnitQuantity(this, ShiftsPerUMForecast);
                        ProductionAverageVariancePercent = ShiftsPerUMAverageVariancePercent;
                        ProductionMostRecentVariancePercent = ShiftsPerUMMostRecentVariancePercent;

                        // Budget gate for the ShiftsPerUM family; the else branch resets with
                        // ZeroUnitQuantityObject and 0.0.
                        if (IsBudgetSupported)
                        {
                            ProductionCurrentBudget = new UnitQuantity(this, ShiftsPerUMCurrentBudget);
                            ProductionAverageVarianceCurrentBudget = new UnitQuantity(this, ShiftsPerUMAverageVarianceCurrentBudget);
                            ProductionMostRecentVarianceCurrentBudget = new UnitQuantity(this, ShiftsPerUMMostRecentVarianceCurrentBudget);
                            ProductionAverageVariancePercentCurrentBudget = ShiftsPerUMAverageVariancePercentCurrentBudget;
                            ProductionMostRecentVariancePercentCurrentBudget = ShiftsPerUMMostRecentVariancePercentCurrentBudget;
                        }
                        else
                        {
                            ProductionCurrentBudget = ZeroUnitQuantityObject;
                            ProductionAverageVarianceCurrentBudget = ZeroUnitQuantityObject;
                            ProductionMostRecentVarianceCurrentBudget = ZeroUnitQuantityObject;
                            ProductionAverageVariancePercentCurrentBudget = 0.0;
                            ProductionMostRecentVariancePercentCurrentBudget = 0.0;
                        }
                        break;

                    // HoursPerUM follows the DaysPerUM layout, reading only HoursPerUM* members.
                    // This is the case that ProductionDriver = 6 reaches.
                    case (int)ProductionDriverId.HoursPerUM:
                        ProductionPlanned = new UnitQuantity(this, HoursPerUMPlanned);
                        ProductionAverage = new UnitQuantity(this, HoursPerUMAverage);
                        ProductionAverageVariance = new UnitQuantity(this, HoursPerUMAverageVariance);
                        ProductionMostRecent = new UnitQuantity(this, HoursPerUMMostRecent);
                        ProductionMostRecentVariance = new UnitQuantity(this, HoursPerUMMostRecentVariance);
                        ProductionForecast = new UnitQuantity(this, HoursPerUMForecast);
                        ProductionAverageVariancePercent = HoursPerUMAverageVariancePercent;
                        ProductionMostRecentVariancePercent = HoursPerUMMostRecentVariancePercent;

                        // Budget gate for the HoursPerUM family, with the UnitQuantity zero reset
                        // on the else branch.
                        if (IsBudgetSupported)
                        {
                            ProductionCurrentBudget = new UnitQuantity(this, HoursPerUMCurrentBudget);
                            ProductionAverageVarianceCurrentBudget = new UnitQuantity(this, HoursPerUMAverageVarianceCurrentBudget);
                            ProductionMostRecentVarianceCurrentBudget = new UnitQuantity(this, HoursPerUMMostRecentVarianceCurrentBudget);
                            ProductionAverageVariancePercentCurrentBudget = HoursPerUMAverageVariancePercentCurrentBudget;
                            ProductionMostRecentVariancePercentCurrentBudget = HoursPerUMMostRecentVariancePercentCurrentBudget;
                        }
                        else
                        {
                            ProductionCurrentBudget = ZeroUnitQuantityObject;
                            ProductionAverageVarianceCurrentBudget = ZeroUnitQuantityObject;
                            ProductionMostRecentVarianceCurrentBudget = ZeroUnitQuantityObject;
                            ProductionAverageVariancePercentCurrentBudget = 0.0;
                            ProductionMostRecentVariancePercentCurrentBudget = 0.0;
                        }
                        break;

                    // ManHoursPerUM follows the DaysPerUM layout, reading only ManHoursPerUM*
                    // members.
                    case (int)ProductionDriverId.ManHoursPerUM:
                        ProductionPlanned = new UnitQuantity(this, ManHoursPerUMPlanned);
                        ProductionAverage = new UnitQuantity(this, ManHoursPerUMAverage);
                        ProductionAverageVariance = new UnitQuantity(this, ManHoursPerUMAverageVariance);
                        ProductionMostRecent = new UnitQuantity(this, ManHoursPerUMMostRecent);
                        ProductionMostRecentVariance = new UnitQuantity(this, ManHoursPerUMMostRecentVariance);
                        ProductionForecast = new UnitQuantity(this, ManHoursPerUMForecast);
                        ProductionAverageVariancePercent = ManHoursPerUMAverageVariancePercent;
                        ProductionMostRecentVariancePercent = ManHoursPerUMMostRecentVariancePercent;

                        // Budget gate for the ManHoursPerUM family, with the UnitQuantity zero
                        // reset on the else branch.
                        if (IsBudgetSupported)
                        {
                            ProductionCurrentBudget = new UnitQuantity(this, ManHoursPerUMCurrentBudget);
                            ProductionAverageVarianceCurrentBudget = new UnitQuantity(this, ManHoursPerUMAverageVarianceCurrentBudget);
                            ProductionMostRecentVarianceCurrentBudget = new UnitQuantity(this, ManHoursPerUMMostRecentVarianceCurrentBudget);
                            ProductionAverageVariancePercentCurrentBudget = ManHoursPerUMAverageVariancePercentCurrentBudget;
                            ProductionMostRecentVariancePercentCurrentBudget = ManHoursPerUMMostRecentVariancePercentCurrentBudget;
                        }
                        else
                        {
                            ProductionCurrentBudget = ZeroUnitQuantityObject;
                            ProductionAverageVarianceCurrentBudget = ZeroUnitQuantityObject;
                            ProductionMostRecentVarianceCurrentBudget = ZeroUnitQuantityObject;
                            ProductionAverageVariancePercentCurrentBudget = 0.0;
                            ProductionMostRecentVariancePercentCurrentBudget = 0.0;
                        }
                        break;

                    // EquipHoursPerUM is the last UnitQuantity case and the last case of the
                    // switch. A driver value below it that matched nothing has left every
                    // Production* property unchanged.
                    case (int)ProductionDriverId.EquipHoursPerUM:
                        ProductionPlanned = new UnitQuantity(this, EquipHoursPerUMPlanned);
                        ProductionAverage = new UnitQuantity(this, EquipHoursPerUMAverage);
                        ProductionAverageVariance = new UnitQuantity(this, EquipHoursPerUMAverageVariance);
                        ProductionMostRecent = new UnitQuantity(this, EquipHoursPerUMMostRecent);
                        ProductionMostRecentVariance = new UnitQuantity(this, EquipHoursPerUMMostRecentVariance);
                        ProductionForecast = new UnitQuantity(this, EquipHoursPerUMForecast);
                        ProductionAverageVariancePercent = EquipHoursPerUMAverageVariancePercent;
                        ProductionMostRecentVariancePercent = EquipHoursPerUMMostRecentVariancePercent;

                        // Budget gate for the EquipHoursPerUM family, with the UnitQuantity zero
                        // reset on the else branch.
                        if (IsBudgetSupported)
                        {
                            ProductionCurrentBudget = new UnitQuantity(this, EquipHoursPerUMCurrentBudget);
                            ProductionAverageVarianceCurrentBudget = new UnitQuantity(this, EquipHoursPerUMAverageVarianceCurrentBudget);
                            ProductionMostRecentVarianceCurrentBudget = new UnitQuantity(this, EquipHoursPerUMMostRecentVarianceCurrentBudget);
                            ProductionAverageVariancePercentCurrentBudget = EquipHoursPerUMAverageVariancePercentCurrentBudget;
                            ProductionMostRecentVariancePercentCurrentBudget = EquipHoursPerUMMostRecentVariancePercentCurrentBudget;
                        }
                        else
                        {
                            ProductionCurrentBudget = ZeroUnitQuantityObject;
                            ProductionAverageVarianceCurrentBudget = ZeroUnitQuantityObject;
                            ProductionMostRecentVarianceCurrentBudget = ZeroUnitQuantityObject;
                            ProductionAverageVariancePercentCurrentBudget = 0.0;
                            ProductionMostRecentVariancePercentCurrentBudget = 0.0;
                        }
                        break;
                }

                // These two notifications run after the switch for every ProductionDriver value,
                // including one that matched no case. They pass the current
                // ProductionPlannedToDate and ProductionCurrentBudgetToDate values and are raised
                // inside the BatchHelper scope, after all Production* assignments.
                OnBusinessObjectUpdated("ProductionPlannedToDate", ProductionPlannedToDate);
                OnBusinessObjectUpdated("ProductionCurrentBudgetToDate", ProductionCurrentBudgetToDate);
            }
        }

        #endregion

        #region Cost columns

        /// <summary>
        /// Total Cost Planned
        /// </summary>
        [DatabaseColumn(
            "TotalCostPlanned",
            SqlDbType.Float,
            8,
            HumanReadableIndex = 70.0f,
            DecimalPrecision = DecimalPrecision.Accounting,
            FieldFormat = FieldFormat.CommaDecimal,
            SummaryFormat = "{0:C}",
            IsCustomSummary = true, // Since Total CostPlanned is not calculated, its summary needs to be calculated custom
            IsDisplayedInLookUpEdit = false)]
        [ViewDependentColumn("TotalCostPlanned", ViewDependency.NonClaimView)]
        public double TotalCostPlanned
        {
            // Plain column read. The setter below writes through SetColumnValueDirect, ignores its
            // result and, unlike TotalCostActual, triggers no follow-up refresh.
            get { return GetColumnDouble("TotalCostPlanned"); }
            // Assigning here changes only this column; nothing else in the item is recalculated
            // from it.
            set { SetColumnValueDirect("TotalCostPlanned", value); }
        }

        /// <summary>
        /// Total Cost Planned To Date
        /// </summary>
        [DatabaseColumn(
            "TotalCostPlannedToDate",
            SqlDbType.Float,
            8,
            HumanReadableIndex = 70.2f,
            DecimalPrecision = DecimalPrecision.Accounting,
            FieldFormat = FieldFormat.CommaDecimal,
            SummaryFormat = "{0:C}",
            IsCustomSummary = true,
            IsDisplayedInLookUpEdit = false)]
        [ViewDependentColumn("TotalCostPlannedToDate", ViewDependency.NonClaimView)]
        public double TotalCostPlannedToDate
        {
            // Reads the column with no side effects. The attributes give it the same custom
            // currency summary as TotalCostPlanned.
            get { return GetColumnDouble("TotalCostPlannedToDate"); }
            // Direct write with the result discarded, the same as TotalCostPlanned.
            set { SetColumnValueDirect("TotalCostPlannedToDate", value); }
        }

        /// <summary>
        /// Total Cost Actual
        /// </summary>
        [DatabaseColumn(
            "TotalCostActual",
            SqlDbType.Float,
            8,
            HumanReadableIndex = 70.4f,
            DecimalPrecision = DecimalPrecision.Accounting,
            FieldFormat = FieldFormat.CommaDecimal,
            SummaryFormat = "{0:C}",
            IsCustomSummary = true,
            IsDisplayedInLookUpEdit = false)]
        [ViewDependentColumn("TotalCostActual", ViewDependency.NonClaimView)]
        public double TotalCostActual
        {
            // Reads like the other cost columns; only the setter differs.
            get { return GetColumnDouble("TotalCostActual"); }
            set
            {
                // The BatchHelper scope covers the write and both follow-up refreshes, so all
                // three happen while the helper built from mJob and mFactory is alive.
                using (new BatchHelper(mJob, new BusinessObjectFactory[] { mFactory }))
                {
                    // The follow-ups run only when SetColumnValueDirect returns true. A false
                    // result leaves the profit values and the commitment columns untouched.
                    if (SetColumnValueDirect("TotalCostActual", value))
                    {
                        // OnProfitValuesUpdated is always called before
                        // RefreshCommitmentVirtualColumns, and neither runs outside the true
                        // branch above.
                        OnProfitValuesUpdated();

                        // Commitments depends on TotalCostActual
                        RefreshCommitmentVirtualColumns();
                    }
                }
            }
        }

        /// <summary>
        /// Total Cost Variance
        /// </summary>
        [DatabaseColumn(
            "TotalCostVariance",
            SqlDbType.Float,
            8,
            HumanReadableIndex = 70.6f,
            DecimalPrecision = DecimalPrecision.Accounting,
            FieldFormat = FieldFormat.CommaDecimal,
            IsDisplayedInLookUpEdit = false)]
        [ViewDependentColumn("TotalCostVariance", ViewDependency.NonClaimView)]
        public double TotalCostVariance
        {
            // The variance is stored, not computed here. The getter reads the column and the
            // setter writes whatever value the caller supplies, with no check against
            // TotalCostPlanned or TotalCostActual.
            get { return GetColumnDouble("TotalCostVariance"); }
            // Direct write; no notification or refresh is triggered from this setter.
            set { SetColumnValueDirect("TotalCostVariance", value); }
        }

        /// <summary>
        /// CurrentBudget TotalCost Variance
        /// </summary>
        [DatabaseColumn(
            "CurrentBudgetTotalCostVariance",
            SqlDbType.Float,
            8,
            IsDatabaseColumn = false,
            HumanReadableIndex = 70.61f,
            DecimalPrecision = DecimalPrecision.Accounting,
            FieldFormat = FieldFormat.CommaDecimal,
            IsDisplayedInLookUpEdit = false)]
        [ViewDependentColumn("CurrentBudgetTotalCostVariance", ViewDependency.NonClaimView)]
        public double CurrentBudgetTotalCostVariance
        {
            // The attribute marks this column IsDatabaseColumn = false, yet it is read and written
            // through the same GetColumnDouble and SetColumnValueDirect calls used for the stored
            // columns.
            get { return GetColumnDouble("CurrentBudgetTotalCostVariance"); }
            // The caller must supply the value; nothing in this property derives it from the other
            // cost columns.
            set { SetColumnValueDirect("CurrentBudgetTotalCostVariance", value); }
        }

        /// <summary>
        /// Total Cost Variance Percent
        /// </summary>
        [DatabaseColumn(
            "TotalCostVariancePercent",
            SqlDbType.Float,
            8,
            HumanReadableIndex = 70.8f,
            DecimalPrecision = DecimalPrecision.Index,
            FieldFormat = FieldFormat.UnitData,
            IsDisplayedInLookUpEdit = false)]
        public double TotalCostVariancePercent
        {
            // Unlike the amount columns, this percentage uses DecimalPrecision.Index and
            // FieldFormat.UnitData and carries no ViewDependentColumn attribute. Access is the
            // same direct get and set.
            get { return GetColumnDouble("TotalCostVariancePercent"); }
            set { SetColumnValueDirect("TotalCostVariancePercent", value); }
        }

        /// <summary>
        /// CurrentBudget TotalCost Variance Percent
        /// </summary>
        [DatabaseColumn(
            "CurrentBudgetTotalCostVariancePercent",
            SqlDbType.Float,
            8,
            IsDatabaseColumn = false,
            HumanReadableIndex = 70.81f,
            DecimalPrecision = DecimalPrecision.Index,
            FieldFormat = FieldFormat.UnitData,
            IsDisplayedInLookUpEdit = false)]
        public double CurrentBudgetTotalCostVariancePercent
        {
            // Counterpart of TotalCostVariancePercent flagged IsDatabaseColumn = false, with the
            // same formatting attributes and likewise no ViewDependentColumn attribute.
            get { return GetColumnDouble("CurrentBudgetTotalCostVariancePercent"); }
            // Direct write with no follow-up, like the other variance columns.
            set { SetColumnValueDirect("CurrentBudgetTotalCostVariancePercent", value); }
        }

        /// <summary>
        /// Total Cost Remaining
        /// </summary>
        [DatabaseColumn(
            "TotalCostRemaining",
            SqlDbType.Float,
            8,
            HumanReadableIndex = 80.0f,
            DecimalPrecision = DecimalPrecision.Accounting,
            FieldFormat = FieldFormat.CommaDecimal,
            SummaryFormat = "{0:C}",
            IsCustomSummary = true,
            IsDisplayedInLookUpEdit = false)]
        [ViewDependentColumn("TotalCostRemaining", ViewDependency.NonClaimView)]
        public double TotalCostRemaining
        {
            // The remaining amount has a custom currency summary. The setter writes it directly
            // without recalculating it from the planned or actual totals.
            get { return GetColumnDouble("TotalCostRemaining"); }
            set { SetColumnValueDirect("TotalCostRemaining", value); }
        }

        /// <summary>
        /// CurrentBudget TotalCost Remaining
        /// </summary>
        [DatabaseColumn(
            "CurrentBudgetTotalCostRemaining",
            SqlDbType.Float,
            8,
            IsDatabaseColumn = false,
            HumanReadableIndex = 80.01f,
            DecimalPrecision = DecimalPrecision.Accounting,
            FieldFormat = FieldFormat.CommaDecimal,
            SummaryFormat = "{0:C}",
            IsCustomSummary = true,
            IsDisplayedInLookUpEdit = false)]
        [ViewDependentColumn("CurrentBudgetTotalCostRemaining", ViewDependency.NonClaimView)]
        public double CurrentBudgetTotalCostRemaining
        {
            // Like the other CurrentBudget columns, it is flagged IsDatabaseColumn = false but
            // uses the same direct column access. Its HumanReadableIndex of 80.01 sits just above
            // TotalCostRemaining's 80.0, following the 70.6/70.61 and 70.8/70.81 pairs used for
            // the other CurrentBudget columns.
            get { return GetColumnDouble("CurrentBudgetTotalCostRemaining"); }
            // Direct write with the result discarded; no profit or commitment refresh follows.
            set { SetColumnValueDirect("CurrentBudgetTotalCostRemaining", value); }
        }
        #endregion
    }
}
