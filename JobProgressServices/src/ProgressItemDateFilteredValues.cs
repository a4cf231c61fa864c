/*
 * Holds one progress item's production, hours, cost and profit figures for a date-filtered view
 * and lets callers read any of them by name. The static constructor reflects over the class once
 * and builds two maps: one from public instance property names to compiled getters, and one from
 * public Get methods that take a single int to compiled callers. GetValue and GetCategoryValue
 * look names up in those maps. Refresh must run before any member that goes through the
 * ProgressItem: it stores the item that the private pass-throughs and the variance and good-value
 * helpers call into, and it snapshots the zero objects and the planned and current-budget rates.
 * The other settable properties and cost arrays are assigned by callers, and the computed
 * properties derive cost, unit cost, variance, percentage and profit figures from them on every
 * read, with the parameterless forms reading index 0 of each cost array.
 */
using System;
using System.Collections.Generic;
using TalvoNix.JobServices;
using TalvoNix.PayItemServices;
namespace TalvoNix.JobProgressServices
{
    /// <summary>
    /// Members that go through the ProgressItem work only between Refresh, which attaches the item,
    /// and Dispose, which detaches it. While the item is null, the pass-throughs and helpers
    /// dereference it and throw NullReferenceException. Plain auto-properties can be read and
    /// written at any time.
    /// </summary>
    public class ProgressItemDateFilteredValues : IProductionValues, IDisposable
    {
        #region Implementation

        /// <summary>
        /// Turns reflected MethodInfo objects into strongly typed delegates wrapped as
        /// object-returning funcs, so that the lookup maps call a delegate on each read rather than
        /// MethodInfo.Invoke.
        /// </summary>
        private static class ReflectionDelegateHelper
        {
            /// <summary>
            /// Builds a getter for a parameterless instance method. The return type is known only
            /// at run time, so this closes the private GetObjectWrapperNone over T and
            /// method.ReturnType and invokes it reflectively once. The resulting delegate is then
            /// cast back to Func&lt;T, object&gt;.
            /// </summary>
            public static Func<T, object> GetFunc<T>(System.Reflection.MethodInfo method) where T : class
            {
                // GetObjectWrapperNone is found by its string name with the Static and NonPublic
                // flags. If it is renamed or made public, GetMethod returns null and this line
                // throws.
                return (Func<T, object>)typeof(ReflectionDelegateHelper).GetMethod("GetObjectWrapperNone", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic).MakeGenericMethod(typeof(T), method.ReturnType).Invoke(null, new object[] { method });
            }

            /// <summary>
            /// Creates an open instance delegate, where the first Func argument becomes the target
            /// the method runs on. The method must be an instance method callable on TTarget, take
            /// no parameters and return exactly TReturn, or CreateDelegate throws.
            /// </summary>
            private static Func<TTarget, object> GetObjectWrapperNone<TTarget, TReturn>(System.Reflection.MethodInfo method) where TTarget : class
            {
                var callTarget = (Func<TTarget, TReturn>)Delegate.CreateDelegate(typeof(Func<TTarget, TReturn>), method);
                // The lambda widens TReturn to object, so value-type results such as double or
                // DateTime are boxed on each call.
                return (target) => callTarget(target);
            }

            /// <summary>
            /// Same scheme for one-parameter methods. The parameter's generic argument is taken
            /// from the method, not from TParam, so the final cast succeeds only when the two match
            /// exactly. A method with no parameters fails at GetParameters()[0]. Init passes only
            /// methods with a single int parameter.
            /// </summary>
            public static Func<TTarget, TParam, object> GetFunc<TTarget, TParam>(System.Reflection.MethodInfo method) where TTarget : class
            {
                return (Func<TTarget, TParam, object>)typeof(ReflectionDelegateHelper).GetMethod("GetObjectWrapperOne", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic).MakeGenericMethod(typeof(TTarget), method.GetParameters()[0].ParameterType, method.ReturnType).Invoke(null, new object[] { method });
            }

            /// <summary>
            /// Open instance delegate over a one-parameter method. The wrapper passes the parameter
            /// straight through and boxes value-type results.
            /// </summary>
            private static Func<TTarget, TParam, object> GetObjectWrapperOne<TTarget, TParam, TReturn>(System.Reflection.MethodInfo method) where TTarget : class
            {
                var callTarget = (Func<TTarget, TParam, TReturn>)Delegate.CreateDelegate(typeof(Func<TTarget, TParam, TReturn>), method);
                return (target, param) => callTarget(target, param);
            }
        }

        /// <summary>
        /// Maps each public instance property name to its compiled getter. Keys use the default
        /// string comparer, so lookups are ordinal and case-sensitive.
        /// </summary>
        private static Dictionary<string, Func<ProgressItemDateFilteredValues, object>> mPropertyFunctions;
        /// <summary>
        /// Maps each public instance method that starts with Get and takes one int to a compiled
        /// caller; that int is the index supplied to GetCategoryValue.
        /// </summary>
        private static Dictionary<string, Func<ProgressItemDateFilteredValues, int, object>> mMethodFunctions;
        /// <summary>
        /// The static constructor runs before the first static member access or instance creation,
        /// so both maps exist before FieldExists, GetValue or their method counterparts can touch
        /// them.
        /// </summary>
        static ProgressItemDateFilteredValues()
        {
            Init();
        }
        /// <summary>
        /// Rebuilds both maps from scratch, replacing the earlier dictionaries rather than adding
        /// to them. Only public instance members are picked up, so the private pass-throughs such
        /// as TotalCostPlanned and QuantityPlanned, and the internal HideForecastVariance, cannot
        /// be read by name. Any new public property or public Get method taking one int becomes
        /// readable by name automatically.
        /// </summary>
        public static void Init()
        {
            mPropertyFunctions = new Dictionary<string, Func<ProgressItemDateFilteredValues, object>>();
            // The method filter leaves out GetValue (string parameter), GetCategoryValue (two
            // parameters) and parameterless inherited methods such as GetType. Keys cannot
            // collide, because two methods with the same name and a single int parameter cannot
            // coexist.
            mMethodFunctions = new Dictionary<string, Func<ProgressItemDateFilteredValues, int, object>>();
            // Iterate each property
            foreach (var propInfo in typeof(ProgressItemDateFilteredValues).GetProperties(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public))
            {
                // Make read function for property
                mPropertyFunctions[propInfo.Name] = ReflectionDelegateHelper.GetFunc<ProgressItemDateFilteredValues>(propInfo.GetGetMethod());
            }
            // Iterate each method
            foreach (var methodInfo in typeof(ProgressItemDateFilteredValues).GetMethods(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public))
            {
                // Make read function for method
                if (methodInfo.Name.StartsWith("Get") && methodInfo.GetParameters().Length == 1 && methodInfo.GetParameters()[0].ParameterType == typeof(int))
                    mMethodFunctions[methodInfo.Name] = ReflectionDelegateHelper.GetFunc<ProgressItemDateFilteredValues, int>(methodInfo);
            }
        }

        /// <summary>
        /// Checks only the property map. A name that exists only as a category method returns false
        /// here and must be tested with CategoryMethodExists.
        /// </summary>
        public static bool FieldExists(string fieldName)
        {
            return mPropertyFunctions.ContainsKey(fieldName);
        }
        /// <summary>
        /// Finds the compiled getter and runs it against this instance. Computed properties are
        /// evaluated at call time, so the result reflects the current values and the attached
        /// ProgressItem. An exception thrown inside a getter surfaces as it is, not wrapped in
        /// TargetInvocationException, because the call goes through a delegate.
        /// </summary>
        public object GetValue(string fieldName)
        {
            Func<ProgressItemDateFilteredValues, object> func;
            // An unknown name, including one that differs only in case, raises a plain Exception
            // instead of returning null.
            if (!mPropertyFunctions.TryGetValue(fieldName, out func))
            {
                throw new Exception("ProgressItemDisplayValues field nor found: " + fieldName);
            }
            return func(this);
        }
        /// <summary>
        /// Checks only the method map built from Get methods that take one int; property names
        /// return false here.
        /// </summary>
        public static bool CategoryMethodExists(string methodName)
        {
            return mMethodFunctions.ContainsKey(methodName);
        }
        /// <summary>
        /// Runs the named method with the given index, which is not checked here. Array-backed
        /// methods throw IndexOutOfRangeException for an index outside a set array. The profit
        /// methods return 0 for any index other than 0.
        /// </summary>
        public object GetCategoryValue(string methodName, int index)
        {
            Func<ProgressItemDateFilteredValues, int, object> func;
            if (!mMethodFunctions.TryGetValue(methodName, out func))
            {
                throw new Exception("ProgressItemDisplayValues method nor found: " + methodName);
            }
            return func(this, index);
        }
        /// <summary>
        /// Attaches the ProgressItem and snapshots its zero objects and its planned and
        /// current-budget rate figures into this instance. Cost arrays, quantities, hours, averages
        /// and forecasts are left as they are. A null progressItem is stored and then throws
        /// NullReferenceException on the next line.
        /// </summary>
        public void Refresh(ProgressItem progressItem)
        {
            this.mProgressItem = progressItem;
            // The zero objects are what ProductionPlannedToDate, ProductionCurrentBudgetToDate and
            // the hidden-forecast unit-cost variances return in their zero branches, so those
            // properties need Refresh to have run.
            this.ZeroQuantityObject = progressItem.ZeroQuantityObject;
            this.ZeroUnitQuantityObject = progressItem.ZeroUnitQuantityObject;
            this.DaysPerUMPlanned = progressItem.DaysPerUMPlanned;
            this.UMPerDayPlanned = progressItem.UMPerDayPlanned;
            this.ShiftsPerUMPlanned = progressItem.ShiftsPerUMPlanned;
            this.UMPerShiftPlanned = progressItem.UMPerShiftPlanned;
            this.HoursPerUMPlanned = progressItem.HoursPerUMPlanned;
            this.UMPerHourPlanned = progressItem.UMPerHourPlanned;
            this.ManHoursPerUMPlanned = progressItem.ManHoursPerUMPlanned;
            this.UMPerManHourPlanned = progressItem.UMPerManHourPlanned;
            this.EquipHoursPerUMPlanned = progressItem.EquipHoursPerUMPlanned;
            this.UMPerEquipHourPlanned = progressItem.UMPerEquipHourPlanned;
            this.DaysPerUMCurrentBudget = progressItem.DaysPerUMCurrentBudget;
            this.UMPerDayCurrentBudget = progressItem.UMPerDayCurrentBudget;
            this.ShiftsPerUMCurrentBudget = progressItem.ShiftsPerUMCurrentBudget;
            this.UMPerShiftCurrentBudget = progressItem.UMPerShiftCurrentBudget;
            this.HoursPerUMCurrentBudget = progressItem.HoursPerUMCurrentBudget;
            this.UMPerHourCurrentBudget = progressItem.UMPerHourCurrentBudget;
            this.ManHoursPerUMCurrentBudget = progressItem.ManHoursPerUMCurrentBudget;
            this.UMPerManHourCurrentBudget = progressItem.UMPerManHourCurrentBudget;
            this.EquipHoursPerUMCurrentBudget = progressItem.EquipHoursPerUMCurrentBudget;
            this.UMPerEquipHourCurrentBudget = progressItem.UMPerEquipHourCurrentBudget;
        }

        /// <summary>
        /// Cost arrays are indexed by cost category, and the parameterless Total properties read
        /// index 0. While an array is null, the getters that read it return 0.0.
        /// </summary>
        public double[] ActualTotalCosts { get; set; }
        public double[] IgnoreAccrualTotalCosts { get; set; }
        public double[] ForecastTotalCosts { get; set; }
        public double[] PlannedToDateTotalCosts { get; set; }
        public double[] ActualTotalCostsRange { get; set; }
        public Quantity QuantityCompleteRange { get; set; }
        /// <summary>
        /// Pass-throughs like this read mProgressItem on every call, so they give the item's
        /// current value rather than a snapshot taken at Refresh.
        /// </summary>
        private Quantity SecondaryQuantity
        {
            get
            {
                return mProgressItem.SecondaryQuantity;
            }
        }
        /// <summary>
        /// Scales the item's secondary quantity by QuantityCompletePercent divided by 100: a
        /// secondary quantity of 80 at 25 percent gives 80 × 0.25 = 20.
        /// </summary>
        public Quantity SecondaryQuantityComplete
        {
            get
            {
                return SecondaryQuantity * (QuantityCompletePercent / 100.0);
            }
        }
        /// <summary>
        /// What is left of the secondary quantity: 80 − 20 = 60. Both parts come from the same
        /// percentage, so the result goes below zero once QuantityCompletePercent passes 100.
        /// </summary>
        public Quantity SecondaryQuantityRemaining
        {
            get
            {
                return SecondaryQuantity - SecondaryQuantityComplete;
            }
        }
        private Quantity QuantityPlanned
        {
            get
            {
                return mProgressItem.QuantityPlanned;
            }
        }
        public Quantity QuantityComplete { get; set; }
        public Quantity QuantityRemaining { get; set; }
        public Quantity CurrentBudgetQuantityRemaining { get; set; }
        /// <summary>
        /// Held as a percentage (25 means a quarter), not a fraction. The secondary-quantity,
        /// earned-to-date and profit-to-date figures all divide it by 100.
        /// </summary>
        public double QuantityCompletePercent { get; set; }
        public double CurrentBudgetQuantityCompletePercent { get; set; }
        public double QuantityForecastCompletePercent { get; set; }

        public DateTime MostRecentDetailDate { get; set; }

        public DateTime StartActual { get; set; }
        public DateTime FinishActual { get; set; }

        public double DaysPlannedToDate { get; set; }
        public double DaysComplete { get; set; }
        public double DaysRemaining { get; set; }
        public double DaysCompletePercent { get; set; }
        public double DaysVariance { get; set; }
        public double DaysVariancePercent { get; set; }

        public double HoursComplete { get; set; }

        public double ShiftsComplete { get; set; }

        public double ManHoursPlannedToDate { get; set; }
        public double CurrentBudgetManHoursToDate { get; set; }
        public double ManHoursComplete { get; set; }
        public double ManHoursCompleteNode { get; set; }
        public double ManHoursRemaining { get; set; }
        public double CurrentBudgetManHoursRemaining { get; set; }
        public double ManHoursCompletePercent { get; set; }
        public double CurrentBudgetManHoursCompletePercent { get; set; }
        public double ManHoursVarianceToDate { get; set; }
        public double CurrentBudgetManHoursVarianceToDate { get; set; }
        public double ManHoursVarianceToDatePercent { get; set; }
        public double CurrentBudgetManHoursVarianceToDatePercent { get; set; }
        public double PerformanceFactor { get; set; }
        public double CurrentBudgetPerformanceFactor { get; set; }
        public double ManHoursForecast { get; set; }
        public double ManHoursForecastVariance { get; set; }
        public double CurrentBudgetManHoursForecastVariance { get; set; }
        public double ManHoursForecastVariancePercent { get; set; }
        public double CurrentBudgetManHoursForecastVariancePercent { get; set; }

        public double EquipHoursPlannedToDate { get; set; }
        public double EquipHoursComplete { get; set; }
        public double EquipHoursCompleteNode { get; set; }
        public double EquipHoursRemaining { get; set; }
        public double EquipHoursCompletePercent { get; set; }
        public double EquipHoursVarianceToDate { get; set; }
        public double EquipHoursVarianceToDatePercent { get; set; }
        public double EquipHoursForecast { get; set; }
        public double EquipHoursForecastVariance { get; set; }
        public double EquipHoursForecastVariancePercent { get; set; }

        /// <summary>
        /// In each rate block below, the Planned and CurrentBudget entries are snapshotted by
        /// Refresh. The Average, Range, MostRecent, Variance and Forecast entries are set by
        /// assignment.
        /// </summary>
        public UnitQuantity DaysPerUMPlanned { get; set; }
        public UnitQuantity DaysPerUMCurrentBudget { get; set; }
        public UnitQuantity DaysPerUMAverage { get; set; }
        public UnitQuantity DaysPerUMAverageRange { get; set; }
        public UnitQuantity DaysPerUMAverageVariance { get; set; }
        public double DaysPerUMAverageVariancePercent { get; set; }
        public UnitQuantity DaysPerUMAverageVarianceCurrentBudget { get; set; }
        public double DaysPerUMAverageVariancePercentCurrentBudget { get; set; }
        public UnitQuantity DaysPerUMMostRecent { get; set; }
        public UnitQuantity DaysPerUMMostRecentVariance { get; set; }
        public double DaysPerUMMostRecentVariancePercent { get; set; }
        public UnitQuantity DaysPerUMMostRecentVarianceCurrentBudget { get; set; }
        public double DaysPerUMMostRecentVariancePercentCurrentBudget { get; set; }
        public UnitQuantity DaysPerUMForecast { get; set; }


        public Quantity UMPerDayPlanned { get; set; }
        public Quantity UMPerDayCurrentBudget { get; set; }
        public Quantity UMPerDayAverage { get; set; }
        public Quantity UMPerDayAverageRange { get; set; }
        public Quantity UMPerDayAverageVariance { get; set; }
        public double UMPerDayAverageVariancePercent { get; set; }
        public Quantity UMPerDayAverageVarianceCurrentBudget { get; set; }
        public double UMPerDayAverageVariancePercentCurrentBudget { get; set; }
        public Quantity UMPerDayMostRecent { get; set; }
        public Quantity UMPerDayMostRecentVariance { get; set; }
        public double UMPerDayMostRecentVariancePercent { get; set; }
        public Quantity UMPerDayMostRecentVarianceCurrentBudget { get; set; }
        public double UMPerDayMostRecentVariancePercentCurrentBudget { get; set; }
        public Quantity UMPerDayForecast { get; set; }

        public UnitQuantity ShiftsPerUMPlanned { get; set; }
        public UnitQuantity ShiftsPerUMCurrentBudget { get; set; }
        public UnitQuantity ShiftsPerUMAverage { get; set; }
        public UnitQuantity ShiftsPerUMAverageRange { get; set; }
        public UnitQuantity ShiftsPerUMAverageVariance { get; set; }
        public double ShiftsPerUMAverageVariancePercent { get; set; }
        public UnitQuantity ShiftsPerUMAverageVarianceCurrentBudget { get; set; }
        public double ShiftsPerUMAverageVariancePercentCurrentBudget { get; set; }
        public UnitQuantity ShiftsPerUMMostRecent { get; set; }
        public UnitQuantity ShiftsPerUMMostRecentVariance { get; set; }
        public double ShiftsPerUMMostRecentVariancePercent { get; set; }
        public UnitQuantity ShiftsPerUMMostRecentVarianceCurrentBudget { get; set; }
        public double ShiftsPerUMMostRecentVariancePercentCurrentBudget { get; set; }
        public UnitQuantity ShiftsPerUMForecast { get; set; }
        
        public Quantity UMPerShiftPlanned { get; set; }
        public Quantity UMPerShiftCurrentBudget { get; set; }
        public Quantity UMPerShiftAverage { get; set; }
        public Quantity UMPerShiftAverageRange { get; set; }
        public Quantity UMPerShiftAverageVariance { get; set; }
        public double UMPerShiftAverageVariancePercent { get; set; }
        public Quantity UMPerShiftAverageVarianceCurrentBudget { get; set; }
        public double UMPerShiftAverageVariancePercentCurrentBudget { get; set; }
        public Quantity UMPerShiftMostRecent { get; set; }
        public Quantity UMPerShiftMostRecentVariance { get; set; }
        public double UMPerShiftMostRecentVariancePercent { get; set; }
        public Quantity UMPerShiftMostRecentVarianceCurrentBudget { get; set; }
        public double UMPerShiftMostRecentVariancePercentCurrentBudget { get; set; }
        public Quantity UMPerShiftForecast { get; set; }
        
        public UnitQuantity HoursPerUMPlanned { get; set; }
        public UnitQuantity HoursPerUMCurrentBudget { get; set; }
        public UnitQuantity HoursPerUMAverage { get; set; }
        public UnitQuantity HoursPerUMAverageRange { get; set; }
        public UnitQuantity HoursPerUMAverageVariance { get; set; }
        public double HoursPerUMAverageVariancePercent { get; set; }
        public UnitQuantity HoursPerUMAverageVarianceCurrentBudget { get; set; }
        public double HoursPerUMAverageVariancePercentCurrentBudget { get; set; }
        public UnitQuantity HoursPerUMMostRecent { get; set; }
        public UnitQuantity HoursPerUMMostRecentVariance { get; set; }
        public double HoursPerUMMostRecentVariancePercent { get; set; }
        public UnitQuantity HoursPerUMMostRecentVarianceCurrentBudget { get; set; }
        public double HoursPerUMMostRecentVariancePercentCurrentBudget { get; set; }
        public UnitQuantity HoursPerUMForecast { get; set; }
        
        public Quantity UMPerHourPlanned { get; set; }
        public Quantity UMPerHourCurrentBudget { get; set; }
        public Quantity UMPerHourAverage { get; set; }
        public Quantity UMPerHourAverageRange { get; set; }
        public Quantity UMPerHourAverageVariance { get; set; }
        public double UMPerHourAverageVariancePercent { get; set; }
        public Quantity UMPerHourAverageVarianceCurrentBudget { get; set; }
        public double UMPerHourAverageVariancePercentCurrentBudget { get; set; }
        public Quantity UMPerHourMostRecent { get; set; }
        public Quantity UMPerHourMostRecentVariance { get; set; }
        public double UMPerHourMostRecentVariancePercent { get; set; }
        public Quantity UMPerHourMostRecentVarianceCurrentBudget { get; set; }
        public double UMPerHourMostRecentVariancePercentCurrentBudget { get; set; }
        public Quantity UMPerHourForecast { get; set; }
        
        public UnitQuantity ManHoursPerUMPlanned { get; set; }
        public UnitQuantity ManHoursPerUMCurrentBudget { get; set; }
        public UnitQuantity ManHoursPerUMAverage { get; set; }
        public UnitQuantity ManHoursPerUMAverageRange { get; set; }
        public UnitQuantity ManHoursPerUMAverageVariance { get; set; }
        public double ManHoursPerUMAverageVariancePercent { get; set; }
        public UnitQuantity ManHoursPerUMAverageVarianceCurrentBudget { get; set; }
        public double ManHoursPerUMAverageVariancePercentCurrentBudget { get; set; }
        public UnitQuantity ManHoursPerUMMostRecent { get; set; }
        public UnitQuantity ManHoursPerUMMostRecentVariance { get; set; }
        public double ManHoursPerUMMostRecentVariancePercent { get; set; }
        public UnitQuantity ManHoursPerUMMostRecentVarianceCurrentBudget { get; set; }
        public double ManHoursPerUMMostRecentVariancePercentCurrentBudget { get; set; }
        public UnitQuantity ManHoursPerUMForecast { get; set; }
        
        public Quantity UMPerManHourPlanned { get; set; }
        public Quantity UMPerManHourCurrentBudget { get; set; }
        public Quantity UMPerManHourAverage { get; set; }
        public Quantity UMPerManHourAverageRange { get; set; }
        public Quantity UMPerManHourAverageVariance { get; set; }
        public double UMPerManHourAverageVariancePercent { get; set; }
        public Quantity UMPerManHourAverageVarianceCurrentBudget { get; set; }
        public double UMPerManHourAverageVariancePercentCurrentBudget { get; set; }
        public Quantity UMPerManHourMostRecent { get; set; }
        public Quantity UMPerManHourMostRecentVariance { get; set; }
        public double UMPerManHourMostRecentVariancePercent { get; set; }
        public Quantity UMPerManHourMostRecentVarianceCurrentBudget { get; set; }
        public double UMPerManHourMostRecentVariancePercentCurrentBudget { get; set; }
        public Quantity UMPerManHourForecast { get; set; }
        public UnitQuantity EquipHoursPerUMPlanned { get; set; }
        public UnitQuantity EquipHoursPerUMCurrentBudget { get; set; }
        public UnitQuantity EquipHoursPerUMAverage { get; set; }
        public UnitQuantity EquipHoursPerUMAverageRange { get; set; }
        public UnitQuantity EquipHoursPerUMAverageVariance { get; set; }
        public double EquipHoursPerUMAverageVariancePercent { get; set; }
        public UnitQuantity EquipHoursPerUMAverageVarianceCurrentBudget { get; set; }
        public double EquipHoursPerUMAverageVariancePercentCurrentBudget { get; set; }
        public UnitQuantity EquipHoursPerUMMostRecent { get; set; }
        public UnitQuantity EquipHoursPerUMMostRecentVariance { get; set; }
        public double EquipHoursPerUMMostRecentVariancePercent { get; set; }
        public UnitQuantity EquipHoursPerUMMostRecentVarianceCurrentBudget { get; set; }
        public double EquipHoursPerUMMostRecentVariancePercentCurrentBudget { get; set; }
        public UnitQuantity EquipHoursPerUMForecast { get; set; }
        
        public Quantity UMPerEquipHourPlanned { get; set; }
        public Quantity UMPerEquipHourCurrentBudget { get; set; }
        public Quantity UMPerEquipHourAverage { get; set; }
        public Quantity UMPerEquipHourAverageRange { get; set; }
        public Quantity UMPerEquipHourAverageVariance { get; set; }
        public double UMPerEquipHourAverageVariancePercent { get; set; }
        public Quantity UMPerEquipHourAverageVarianceCurrentBudget { get; set; }
        public double UMPerEquipHourAverageVariancePercentCurrentBudget { get; set; }
        public Quantity UMPerEquipHourMostRecent { get; set; }
        public Quantity UMPerEquipHourMostRecentVariance { get; set; }
        public double UMPerEquipHourMostRecentVariancePercent { get; set; }
        public Quantity UMPerEquipHourMostRecentVarianceCurrentBudget { get; set; }
        public double UMPerEquipHourMostRecentVariancePercentCurrentBudget { get; set; }
        public Quantity UMPerEquipHourForecast { get; set; }


        /// <summary>
        /// Private, so it is not in the property map; only ProductionPlannedToDate exposes it.
        /// </summary>
        private Quantity ProductionPlanned
        {
            get
            {
                return mProgressItem.ProductionPlanned;
            }
        }
        /// <summary>
        /// Reports the planned production rate only once some quantity is complete. With
        /// QuantityComplete at zero it returns the zero quantity copied by Refresh.
        /// </summary>
        public Quantity ProductionPlannedToDate
        {
            get
            {
                return !IsZero(this.QuantityComplete) ? ProductionPlanned : ZeroQuantityObject;
            }
        }
        public Quantity ProductionCurrentBudget { get; set; }
        /// <summary>
        /// Same gate as ProductionPlannedToDate, applied to the settable current-budget production.
        /// </summary>
        public Quantity ProductionCurrentBudgetToDate
        {
            get
            {
                return !IsZero(this.QuantityComplete) ? ProductionCurrentBudget : ZeroQuantityObject;
            }
        }
        public Quantity ProductionAverage { get; set; }
        public Quantity ProductionAverageVariance { get; set; }
        public double ProductionAverageVariancePercent { get; set; }
        public Quantity ProductionAverageVarianceCurrentBudget { get; set; }
        public double ProductionAverageVariancePercentCurrentBudget { get; set; }

        public Quantity ProductionMostRecent { get; set; }
        public Quantity ProductionMostRecentVariance { get; set; }
        public double ProductionMostRecentVariancePercent { get; set; }
        public Quantity ProductionMostRecentVarianceCurrentBudget { get; set; }
        public double ProductionMostRecentVariancePercentCurrentBudget { get; set; }

        public Quantity ProductionForecast { get; set; }

        /// <summary>
        /// Internal, so it is not in the reflection maps. When true, the parameterless
        /// forecast-variance properties return zero; the per-index forecast-variance methods do not
        /// check it.
        /// </summary>
        internal bool HideForecastVariance { get; set; }

        /// <summary>
        /// The planned-cost pass-throughs are private, so they stay out of GetValue and
        /// GetCategoryValue even though their names fit the patterns.
        /// </summary>
        private double TotalCostPlanned
        {
            get
            {
                return mProgressItem.TotalCostPlanned;
            }
        }
        /// <summary>
        /// Per-category planned total, read fresh from the ProgressItem.
        /// </summary>
        private double GetTotalCostPlanned(int index)
        {
            return mProgressItem.GetTotalCostPlanned(index);
        }
        public double TotalCostPlannedToDate
        {
            get
            {
                return GetTotalCostPlannedToDate(0);
            }
        }
        /// <summary>
        /// Returns 0.0 while PlannedToDateTotalCosts is unset. Once it is set, index must lie
        /// within its length.
        /// </summary>
        public double GetTotalCostPlannedToDate(int index)
        {
            if (PlannedToDateTotalCosts != null)
                return PlannedToDateTotalCosts[index];
            else
                return 0.0;
        }

        public double TotalCostActual
        {
            get
            {
                return GetTotalCostActual(0);
            }
        }
        /// <summary>
        /// Same null rule as the planned-to-date lookup, applied to ActualTotalCosts.
        /// </summary>
        public double GetTotalCostActual(int index)
        {
            if (ActualTotalCosts != null)
                return ActualTotalCosts[index];
            else
                return 0.0;
        }
        /// <summary>
        /// Maps the caller's index through CostCategoryManager.TopLevelCategoryIndices before
        /// reading ActualTotalCosts, so index counts positions in that list. While the array is
        /// null the list is not consulted and 0.0 comes back.
        /// </summary>
        public double GetTopLevelTotalCostActual(int index)
        {
            if (ActualTotalCosts != null)
                return ActualTotalCosts[CostCategoryManager.TopLevelCategoryIndices[index]];
            else
                return 0.0;
        }
        /// <summary>
        /// Goes through ProgressItem.GetVariance with plannedMinusActual true.
        /// GetTotalCostVariance(index) subtracts directly: 500 planned to date and 400 actual give
        /// 100.
        /// </summary>
        public double TotalCostVariance
        {
            get
            {
                return GetVariance(TotalCostPlannedToDate, TotalCostActual, true);
            }
        }
        /// <summary>
        /// Direct planned-to-date minus actual for one category, without GetVariance.
        /// </summary>
        public double GetTotalCostVariance(int index)
        {
            return GetTotalCostPlannedToDate(index) - GetTotalCostActual(index);
        }
        public double TotalCostVariancePercent
        {
            get
            {
                return GetVariancePercent(TotalCostVariance, TotalCostPlannedToDate);
            }
        }
        /// <summary>
        /// Variance relative to planned to date, both taken for the same category.
        /// </summary>
        public double GetTotalCostVariancePercent(int index)
        {
            return GetVariancePercent(GetTotalCostVariance(index), GetTotalCostPlannedToDate(index));
        }

        /// <summary>
        /// Planned total minus actual total: 1000 planned and 400 spent leave 600. The result is
        /// negative once actual passes planned.
        /// </summary>
        public double TotalCostRemaining
        {
            get
            {
                return TotalCostPlanned - TotalCostActual;
            }
        }
        public double GetTotalCostRemaining(int index)
        {
            return GetTotalCostPlanned(index) - GetTotalCostActual(index);
        }
        /// <summary>
        /// Divides first, runs the ratio through GetGoodValue, then multiplies by 100: 600 / 1000 =
        /// 0.6, giving 60.
        /// </summary>
        public double TotalCostRemainingPercent
        {
            get
            {
                return GetGoodValue(TotalCostRemaining / TotalCostPlanned) * 100.0;
            }
        }
        /// <summary>
        /// Uses ProgressItem.GetVariancePercent with the remaining cost as numerator, instead of
        /// the GetGoodValue ratio the total property uses.
        /// </summary>
        public double GetTotalCostRemainingPercent(int index)
        {
            return GetVariancePercent(GetTotalCostRemaining(index), GetTotalCostPlanned(index));
        }
        public double TotalCostCompletePercent
        {
            get
            {
                return GetGoodValue(TotalCostActual / TotalCostPlanned) * 100.0;
            }
        }
        /// <summary>
        /// Actual against planned for one category, computed through GetVariancePercent rather than
        /// a GetGoodValue ratio.
        /// </summary>
        public double GetTotalCostCompletePercent(int index)
        {
            return GetVariancePercent(GetTotalCostActual(index), GetTotalCostPlanned(index));
        }
        /// <summary>
        /// Planned to date over actual: 500 / 400 = 1.25, above 1 while less has been spent than
        /// planned so far.
        /// </summary>
        public double CostPerformanceIndex
        {
            get
            {
                return GetGoodValue(TotalCostPlannedToDate / TotalCostActual);
            }
        }
        /// <summary>
        /// Reciprocal of CostPerformanceIndex: 400 / 500 = 0.8.
        /// </summary>
        public double BurnRate
        {
            get
            {
                return GetGoodValue(TotalCostActual / TotalCostPlannedToDate);
            }
        }
        private double CurrentBudgetTotalCost
        {
            get
            {
                return GetCurrentBudgetTotalCost(0);
            }
        }
        private double GetCurrentBudgetTotalCost(int index)
        {
            return mProgressItem.GetCurrentBudgetTotalCost(index);
        }
        /// <summary>
        /// Earned value from the current budget is the budget times percent complete over 100: 2000
        /// × 25 / 100 = 500. A zero percentage returns 0.0 before the budget is read.
        /// </summary>
        public double CurrentBudgetTotalCostEarnedToDate
        {
            get
            {
                if (IsZero(QuantityCompletePercent))
                    return 0.0;
                else
                    return CurrentBudgetTotalCost * QuantityCompletePercent / 100.0;
            }
        }
        /// <summary>
        /// Same rule per category, using that category's current budget from the ProgressItem.
        /// </summary>
        public double GetCurrentBudgetTotalCostEarnedToDate(int index)
        {
            if (IsZero(QuantityCompletePercent))
                return 0.0;
            else
                return GetCurrentBudgetTotalCost(index) * QuantityCompletePercent / 100.0;
        }
        /// <summary>
        /// Earned to date minus actual, through ProgressItem.GetVariance: with 500 earned and 400
        /// spent, the per-index form gives 100.
        /// </summary>
        public double CurrentBudgetTotalCostVariance
        {
            get
            {
                return GetVariance(CurrentBudgetTotalCostEarnedToDate, TotalCostActual, true);
            }
        }
        /// <summary>
        /// Direct subtraction per category, without GetVariance.
        /// </summary>
        public double GetCurrentBudgetTotalCostVariance(int index)
        {
            return GetCurrentBudgetTotalCostEarnedToDate(index) - GetTotalCostActual(index);
        }
        public double CurrentBudgetTotalCostVariancePercent
        {
            get
            {
                return GetVariancePercent(CurrentBudgetTotalCostVariance, CurrentBudgetTotalCostEarnedToDate);
            }
        }
        public double GetCurrentBudgetTotalCostVariancePercent(int index)
        {
            return GetVariancePercent(GetCurrentBudgetTotalCostVariance(index), GetCurrentBudgetTotalCostEarnedToDate(index));
        }
        /// <summary>
        /// Current budget minus actual. Unlike the earned figures, it does not depend on percent
        /// complete.
        /// </summary>
        public double CurrentBudgetTotalCostRemaining
        {
            get
            {
                return CurrentBudgetTotalCost - TotalCostActual;
            }
        }
        public double GetCurrentBudgetTotalCostRemaining(int index)
        {
            return GetCurrentBudgetTotalCost(index) - GetTotalCostActual(index);
        }
        /// <summary>
        /// Remaining over budget, as a percentage: 1600 left of 2000 gives 80.
        /// </summary>
        public double CurrentBudgetTotalCostRemainingPercent
        {
            get
            {
                return GetGoodValue(CurrentBudgetTotalCostRemaining / CurrentBudgetTotalCost) * 100.0;
            }
        }
        public double GetCurrentBudgetTotalCostRemainingPercent(int index)
        {
            return GetVariancePercent(GetCurrentBudgetTotalCostRemaining(index), GetCurrentBudgetTotalCost(index));
        }
        public double CurrentBudgetTotalCostCompletePercent
        {
            get
            {
                return GetGoodValue(TotalCostActual / CurrentBudgetTotalCost) * 100.0;
            }
        }
        public double GetCurrentBudgetTotalCostCompletePercent(int index)
        {
            return GetVariancePercent(GetTotalCostActual(index), GetCurrentBudgetTotalCost(index));
        }

        /// <summary>
        /// Planned to date as a share of the planned total for one category: 500 of 1000 gives 50.
        /// </summary>
        public double GetPercentOfPlanned(int index)
        {
            return GetGoodValue(GetTotalCostPlannedToDate(index) / GetTotalCostPlanned(index)) * 100.0;
        }

        /// <summary>
        /// Earned over budget times 100. Because earned is budget × percent / 100, this works out
        /// to QuantityCompletePercent when the budget is non-zero: 500 / 2000 × 100 = 25.
        /// </summary>
        public double GetCurrentBudgetPercentOfPlanned(int index)
        {
            return GetGoodValue(GetCurrentBudgetTotalCostEarnedToDate(index) / GetCurrentBudgetTotalCost(index)) * 100.0;
        }

        public double TotalCostForecast
        {
            get
            {
                return GetTotalCostForecast(0);
            }
        }
        /// <summary>
        /// Returns 0.0 while ForecastTotalCosts is unset; index 0 feeds TotalCostForecast.
        /// </summary>
        public double GetTotalCostForecast(int index)
        {
            if (ForecastTotalCosts != null)
                return ForecastTotalCosts[index];
            else
                return 0.0;
        }
        /// <summary>
        /// Same index translation through TopLevelCategoryIndices as GetTopLevelTotalCostActual,
        /// applied to forecasts.
        /// </summary>
        public double GetTopLevelTotalCostForecast(int index)
        {
            if (ForecastTotalCosts != null)
                return ForecastTotalCosts[CostCategoryManager.TopLevelCategoryIndices[index]];
            else
                return 0.0;
        }
        /// <summary>
        /// Planned minus forecast through ProgressItem.GetVariance, or 0.0 while
        /// HideForecastVariance is set. With 1000 planned against a 1200 forecast, the per-index
        /// form gives −200.
        /// </summary>
        public double TotalCostForecastVariance
        {
            get
            {
                if (!HideForecastVariance)
                    return GetVariance(TotalCostPlanned, TotalCostForecast, true);
                else
                    return 0.0;
            }
        }
        /// <summary>
        /// Direct planned minus forecast per category; HideForecastVariance is not checked.
        /// </summary>
        public double GetTotalCostForecastVariance(int index)
        {
            return GetTotalCostPlanned(index) - GetTotalCostForecast(index);
        }
        public double TotalCostForecastVariancePercent
        {
            get
            {
                if (!HideForecastVariance)
                    return GetVariancePercent(TotalCostForecastVariance, TotalCostPlanned);
                else
                    return 0.0;
            }
        }
        public double GetTotalCostForecastVariancePercent(int index)
        {
            return GetVariancePercent(GetTotalCostForecastVariance(index), GetTotalCostPlanned(index));
        }
        /// <summary>
        /// Straight-line remaining cost: the actual cost per completed unit projected over the
        /// remaining quantity.
        /// </summary>
        public double TotalCostForecastSLRemaining
        {
            get
            {
                return GetTotalCostForecastSLRemaining(0);
            }
        }
        /// <summary>
        /// With 400 spent over 100 complete, the unit cost is 4; times 150 remaining this gives
        /// 600.
        /// </summary>
        public double GetTotalCostForecastSLRemaining(int index)
        {
            return GetUnitCostActual(index) * QuantityRemaining;
        }
        /// <summary>
        /// Forecast minus actual: 1200 − 400 = 800 still to spend.
        /// </summary>
        public double TotalCostEstimateToComplete
        {
            get
            {
                return TotalCostForecast - TotalCostActual;
            }
        }
        public double GetTotalCostEstimateToComplete(int index)
        {
            return GetTotalCostForecast(index) - GetTotalCostActual(index);
        }
        public double TotalCostForecastAdjustment
        {
            get
            {
                return GetTotalCostForecastAdjustment(0);
            }
        }
        /// <summary>
        /// The part of the forecast that straight-line projection does not explain: 1200 − 400 −
        /// 600 = 200. It is zero when the forecast equals actual plus the straight-line remainder.
        /// </summary>
        public double GetTotalCostForecastAdjustment(int index)
        {
            return GetTotalCostForecast(index) - GetTotalCostActual(index) - GetTotalCostForecastSLRemaining(index);
        }
        /// <summary>
        /// Estimate to complete over the straight-line remainder: 800 / 600 ≈ 1.33. A value above 1
        /// means the forecast expects the remaining units to cost more each than those already
        /// done.
        /// </summary>
        public double ImprovementFactor
        {
            get
            {
                return GetGoodValue((TotalCostForecast - TotalCostActual) / TotalCostForecastSLRemaining);
            }
        }
        /// <summary>
        /// Reaches the same ratio in two steps, each through GetGoodValue: 800 / 150 remaining ≈
        /// 5.33 per unit, then divided by the actual unit cost of 4 ≈ 1.33.
        /// </summary>
        public double GetImprovementFactor(int index)
        {
            return GetGoodValue(GetGoodValue((GetTotalCostForecast(index) - GetTotalCostActual(index)) / QuantityRemaining) / GetUnitCostActual(index));
        }
        /// <summary>
        /// Current budget minus forecast through ProgressItem.GetVariance; returns 0 while
        /// HideForecastVariance is set.
        /// </summary>
        public double CurrentBudgetTotalCostForecastVariance
        {
            get
            {
                return HideForecastVariance ? 0 : (
                    HideForecastVariance ? 0 : 
                    GetVariance(CurrentBudgetTotalCost, TotalCostForecast, true));
            }
        }
        /// <summary>
        /// Direct budget minus forecast per category; HideForecastVariance is not checked.
        /// </summary>
        public double GetCurrentBudgetTotalCostForecastVariance(int index)
        {
            return GetCurrentBudgetTotalCost(index) - GetTotalCostForecast(index);
        }
        public double CurrentBudgetTotalCostForecastVariancePercent
        {
            get
            {
                return HideForecastVariance ? 0 : 
                    GetVariancePercent(CurrentBudgetTotalCostForecastVariance, CurrentBudgetTotalCost);
            }
        }
        public double GetCurrentBudgetTotalCostForecastVariancePercent(int index)
        {
            return GetVariancePercent(GetCurrentBudgetTotalCostForecastVariance(index), GetCurrentBudgetTotalCost(index));
        }
        /// <summary>
        /// Earned to date over actual: 500 / 400 = 1.25. CurrentBudgetBurnRate is the reciprocal,
        /// 0.8.
        /// </summary>
        public double CurrentBudgetCostPerformanceIndex
        {
            get
            {
                return GetGoodValue(CurrentBudgetTotalCostEarnedToDate / TotalCostActual);
            }
        }
        public double CurrentBudgetBurnRate
        {
            get
            {
                return GetGoodValue(TotalCostActual / CurrentBudgetTotalCostEarnedToDate);
            }
        }
        private UnitQuantity UnitCostPlanned
        {
            get
            {
                return mProgressItem.UnitCostPlanned;
            }
        }
        private UnitQuantity GetUnitCostPlanned(int index)
        {
            return mProgressItem.GetUnitCostPlanned(index);
        }
        /// <summary>
        /// Planned-to-date cost per completed unit: 500 over 100 complete gives 5.
        /// </summary>
        public UnitQuantity UnitCostPlannedToDate
        {
            get
            {
                return GetGoodValue(TotalCostPlannedToDate / QuantityComplete);
            }
        }
        public UnitQuantity GetUnitCostPlannedToDate(int index)
        {
            return GetGoodValue(GetTotalCostPlannedToDate(index) / QuantityComplete);
        }
        public UnitQuantity UnitCostActual
        {
            get
            {
                return GetUnitCostActual(0);
            }
        }
        /// <summary>
        /// Actual cost per completed unit: 400 / 100 = 4. This feeds the straight-line remainder
        /// and the improvement factor.
        /// </summary>
        public UnitQuantity GetUnitCostActual(int index)
        {
            return GetGoodValue(GetTotalCostActual(index) / QuantityComplete);
        }
        /// <summary>
        /// Planned-to-date unit cost minus actual unit cost through ProgressItem.GetVariance: 5 − 4
        /// = 1 in the per-index form.
        /// </summary>
        public UnitQuantity UnitCostVariance
        {
            get
            {
                return GetVariance(UnitCostPlannedToDate, UnitCostActual, true);
            }
        }
        public UnitQuantity GetUnitCostVariance(int index)
        {
            return GetUnitCostPlannedToDate(index) - GetUnitCostActual(index);
        }
        public double UnitCostVariancePercent
        {
            get
            {
                return GetVariancePercent(UnitCostVariance, UnitCostPlannedToDate);
            }
        }
        public double GetUnitCostVariancePercent(int index)
        {
            return GetVariancePercent(GetUnitCostVariance(index), GetUnitCostPlannedToDate(index));
        }
        /// <summary>
        /// Remaining planned cost spread over the remaining quantity: 600 / 150 = 4.
        /// </summary>
        public UnitQuantity UnitCostRemaining
        {
            get
            {
                return GetGoodValue(TotalCostRemaining / QuantityRemaining);
            }
        }
        public UnitQuantity GetUnitCostRemaining(int index)
        {
            return GetGoodValue(GetTotalCostRemaining(index) / QuantityRemaining);
        }
        /// <summary>
        /// Actual unit cost against the item's planned unit cost, not the planned-to-date figure: 4
        /// against 5 gives 80.
        /// </summary>
        public double UnitCostCompletePercent
        {
            get
            {
                return GetGoodValue(UnitCostActual / UnitCostPlanned) * 100.0;
            }
        }
        public double GetUnitCostCompletePercent(int index)
        {
            return GetVariancePercent(GetUnitCostActual(index), GetUnitCostPlanned(index));
        }
        private UnitQuantity CurrentBudgetUnitCost
        {
            get
            {
                return mProgressItem.CurrentBudgetUnitCost;
            }
        }
        private UnitQuantity GetCurrentBudgetUnitCost(int index)
        {
            return mProgressItem.GetCurrentBudgetUnitCost(index);
        }
        /// <summary>
        /// Returns the zero unit quantity from Refresh while nothing is complete; otherwise earned
        /// to date over completed quantity: 500 / 100 = 5.
        /// </summary>
        public UnitQuantity CurrentBudgetUnitCostEarnedToDate
        {
            get
            {
                return IsZero(QuantityComplete) ? ZeroUnitQuantityObject : CurrentBudgetTotalCostEarnedToDate / QuantityComplete;
            }
        }
        public UnitQuantity GetCurrentBudgetUnitCostEarnedToDate(int index)
        {
            return IsZero(QuantityComplete) ? ZeroUnitQuantityObject : GetCurrentBudgetTotalCostEarnedToDate(index) / QuantityComplete;
        }
        public UnitQuantity CurrentBudgetUnitCostVariance
        {
            get
            {
                return GetVariance(CurrentBudgetUnitCostEarnedToDate, UnitCostActual, true);
            }
        }
        public UnitQuantity GetCurrentBudgetUnitCostVariance(int index)
        {
            return GetCurrentBudgetUnitCostEarnedToDate(index) - GetUnitCostActual(index);
        }
        public double CurrentBudgetUnitCostVariancePercent
        {
            get
            {
                return GetVariancePercent(CurrentBudgetUnitCostVariance, CurrentBudgetUnitCostEarnedToDate);
            }
        }
        public double GetCurrentBudgetUnitCostVariancePercent(int index)
        {
            return GetVariancePercent(GetCurrentBudgetUnitCostVariance(index), GetCurrentBudgetUnitCostEarnedToDate(index));
        }
        /// <summary>
        /// Divides by the settable CurrentBudgetQuantityRemaining rather than QuantityRemaining, so
        /// the two remaining unit costs can differ when those quantities differ.
        /// </summary>
        public UnitQuantity CurrentBudgetUnitCostRemaining
        {
            get
            {
                return GetGoodValue(CurrentBudgetTotalCostRemaining / CurrentBudgetQuantityRemaining);
            }
        }
        public UnitQuantity GetCurrentBudgetUnitCostRemaining(int index)
        {
            return GetGoodValue(GetCurrentBudgetTotalCostRemaining(index) / CurrentBudgetQuantityRemaining);
        }
        public double CurrentBudgetUnitCostCompletePercent
        {
            get
            {
                return GetGoodValue(UnitCostActual / CurrentBudgetUnitCost) * 100.0;
            }
        }
        public double GetCurrentBudgetUnitCostCompletePercent(int index)
        {
            return GetVariancePercent(GetUnitCostActual(index), GetCurrentBudgetUnitCost(index));
        }

        public UnitQuantity UnitCostForecast
        {
            get
            {
                return GetUnitCostForecast(0);
            }
        }
        /// <summary>
        /// Forecast total over the item's planned quantity, not over completed or remaining
        /// quantity: 1200 / 250 = 4.8.
        /// </summary>
        public UnitQuantity GetUnitCostForecast(int index)
        {
            return GetGoodValue(GetTotalCostForecast(index) / QuantityPlanned);
        }
        /// <summary>
        /// Planned unit cost minus forecast unit cost through ProgressItem.GetVariance. While
        /// HideForecastVariance is set, it returns the zero unit quantity from Refresh and the
        /// percentage below returns 0.
        /// </summary>
        public UnitQuantity UnitCostForecastVariance
        {
            get
            {
                return HideForecastVariance ? ZeroUnitQuantityObject : GetVariance(UnitCostPlanned, UnitCostForecast, true);
            }
        }
        public UnitQuantity GetUnitCostForecastVariance(int index)
        {
            return GetUnitCostPlanned(index) - GetUnitCostForecast(index);
        }
        public double UnitCostForecastVariancePercent
        {
            get
            {
                return HideForecastVariance ? 0 : GetVariancePercent(UnitCostForecastVariance, UnitCostPlanned);
            }
        }
        public double GetUnitCostForecastVariancePercent(int index)
        {
            return GetVariancePercent(GetUnitCostForecastVariance(index), GetUnitCostPlanned(index));
        }
        /// <summary>
        /// Estimate to complete per remaining unit: 800 / 150 ≈ 5.33, the same intermediate value
        /// GetImprovementFactor computes.
        /// </summary>
        public UnitQuantity UnitCostEstimateToComplete
        {
            get
            {
                return GetGoodValue(TotalCostEstimateToComplete / QuantityRemaining);
            }
        }
        public UnitQuantity GetUnitCostEstimateToComplete(int index)
        {
            return GetGoodValue(GetTotalCostEstimateToComplete(index) / QuantityRemaining);
        }
        /// <summary>
        /// Same hide rule as UnitCostForecastVariance, measured against the current-budget unit
        /// cost.
        /// </summary>
        public UnitQuantity CurrentBudgetUnitCostForecastVariance
        {
            get
            {
                return HideForecastVariance ? ZeroUnitQuantityObject : GetVariance(CurrentBudgetUnitCost, UnitCostForecast, true);
            }
        }
        public UnitQuantity GetCurrentBudgetUnitCostForecastVariance(int index)
        {
            return GetCurrentBudgetUnitCost(index) - GetUnitCostForecast(index);
        }
        public double CurrentBudgetUnitCostForecastVariancePercent
        {
            get
            {
                return HideForecastVariance ? 0 : GetVariancePercent(CurrentBudgetUnitCostForecastVariance, CurrentBudgetUnitCost);
            }
        }
        public double GetCurrentBudgetUnitCostForecastVariancePercent(int index)
        {
            return GetVariancePercent(GetCurrentBudgetUnitCostForecastVariance(index), GetCurrentBudgetUnitCost(index));
        }


        public double TotalForecastRevenue { get; set; }

        public double TotalActualRevenue { get; set; }

        public double TotalProfitPlanned { get; set; }

        /// <summary>
        /// Planned profit per planned unit: 3000 over 250 gives 12.
        /// </summary>
        public UnitQuantity UnitProfitPlanned
        {
            get { return GetGoodValue(TotalProfitPlanned / QuantityPlanned); }
        }

        public double TotalProfitActual { get; set; }

        public UnitQuantity UnitProfitActual
        {
            // Actual profit per completed unit: 1000 over 100 gives 10.
            get { return GetGoodValue(TotalProfitActual / QuantityComplete); }
        }

        /// <summary>
        /// Computed as planned minus actual, the same order as the cost "remaining" figures,
        /// which take actual away from planned.
        /// </summary>
        public double TotalProfitRemaining
        {
            // With 3000 planned and 1000 made so far, 2000 remains; the difference passes through
            // GetGoodValue.
            get { return GetGoodValue(TotalProfitPlanned - TotalProfitActual); }
        }

        public UnitQuantity UnitProfitRemaining
        {
            // Remaining profit per remaining unit: 2000 / 150 ≈ 13.33.
            get { return GetGoodValue(TotalProfitRemaining / QuantityRemaining); }
        }

        public double TotalProfitCompletePercent
        {
            // Actual over planned profit, scaled: 1000 / 3000 ≈ 33.3.
            get { return GetGoodValue(TotalProfitActual / TotalProfitPlanned) * 100.0; }
        }

        public double UnitProfitCompletePercent
        {
            get { return GetGoodValue(UnitProfitActual / UnitProfitPlanned) * 100.0; }
        }

        public double TotalProfitPlannedToDate
        {
            // The product goes through GetGoodValue before the division by 100: 3000 at 40 percent
            // gives 120000, then 1200.
            get { return GetGoodValue(TotalProfitPlanned * QuantityCompletePercent) / 100; }
        }

        public UnitQuantity UnitProfitPlannedToDate
        {
            get { return GetGoodValue(TotalProfitPlannedToDate / QuantityComplete); }
        }

        public double TotalProfitVariance
        {
            // Passes false for plannedMinusActual, whereas every cost variance in this class
            // passes true.
            get { return GetVariance(TotalProfitPlannedToDate, TotalProfitActual, false); }
        }

        public UnitQuantity UnitProfitVariance
        {
            get { return GetVariance(UnitProfitPlannedToDate, UnitProfitActual, false); }
        }

        public double TotalProfitVariancePercent
        {
            get { return GetVariancePercent(TotalProfitVariance, TotalProfitPlannedToDate); }
        }

        public double UnitProfitVariancePercent
        {
            get { return GetVariancePercent(UnitProfitVariance, UnitProfitPlannedToDate); }
        }

        public double TotalProfitForecast { get; set; }

        /// <summary>
        /// Profit has no per-category split. Index 0 returns the forecast and every other index
        /// returns 0, so category views show profit only in the first slot.
        /// </summary>
        public double GetTotalProfitForecast(int index)
        {
            return index == 0 ? TotalProfitForecast : 0;
        }

        public double TotalProfitForecastVariance
        {
            // Planned against forecast profit with the same false flag as the other profit
            // variances.
            get { return GetVariance(TotalProfitPlanned, TotalProfitForecast, false); }
        }

        public double GetTotalProfitForecastVariance(int index)
        {
            return index == 0 ? TotalProfitForecastVariance : 0;
        }

        public double TotalProfitForecastVariancePercent
        {
            get { return GetVariancePercent(TotalProfitForecastVariance, TotalProfitPlanned); }
        }
        public double GetTotalProfitForecastVariancePercent(int index)
        {
            return index == 0 ? TotalProfitForecastVariancePercent : 0;
        }

        /// <summary>
        /// Returns PerformanceFactor under a second name, so both appear as separate entries in the
        /// property map.
        /// </summary>
        public double ProductivityToDate
        {
            get { return PerformanceFactor; }
        }

        public double ManHoursBurnRate { get; set; }

        public double CurrentBudgetManHoursBurnRate { get; set; }

        public double CompFactorToDate { get; set; }

        public double LaborEfficiencyIndexToDate { get; set; }

        /// <summary>
        /// Zero tests defer to BusinessObject.IsZero, for doubles and for quantities.
        /// </summary>
        private static bool IsZero(double value)
        {
            return BusinessObject.IsZero(value);
        }

        private static bool IsZero(Quantity quantity)
        {
            return BusinessObject.IsZero(quantity);
        }

        /// <summary>
        /// The variance, variance-percent and good-value helpers all forward to the attached
        /// ProgressItem. The arithmetic rules for these figures are defined there, and every
        /// computed property that uses them needs Refresh to have run.
        /// </summary>
        private double GetVariance(double planned, double actual, bool plannedMinusActual)
        {
            return mProgressItem.GetVariance(planned, actual, plannedMinusActual);
        }

        private double GetVariancePercent(double variance, double planned)
        {
            return mProgressItem.GetVariancePercent(variance, planned);
        }

        private double GetVariancePercent(Quantity variance, Quantity planned)
        {
            return mProgressItem.GetVariancePercent(variance, planned);
        }

        private UnitQuantity GetVariance(UnitQuantity planned, UnitQuantity actual, bool plannedMinusActual)
        {
            return mProgressItem.GetVariance(planned, actual, plannedMinusActual);
        }

        private double GetGoodValue(double value)
        {
            return mProgressItem.GetGoodValue(value);
        }

        private UnitQuantity GetGoodValue(UnitQuantity unitQty)
        {
            return mProgressItem.GetGoodValue(unitQty);
        }

        /// <summary>
        /// Only drops the ProgressItem reference. Later reads of dependent members throw
        /// NullReferenceException until Refresh attaches an item again.
        /// </summary>
        public void Dispose()
        {
            this.mProgressItem = null;
        }

        /// <summary>
        /// Attached by Refresh, cleared by Dispose and read by every private pass-through and
        /// helper.
        /// </summary>
        ProgressItem mProgressItem;
        /// <summary>
        /// Copied from the ProgressItem by Refresh; they hold their default value until then.
        /// </summary>
        Quantity ZeroQuantityObject;
        UnitQuantity ZeroUnitQuantityObject;

        #endregion
    }
}
