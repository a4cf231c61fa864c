/*
 * Exposes a plug forecast's date-filtered progress values to callers that look fields up by name
 * at runtime. A static constructor reflects over the public instance properties (and over public
 * Get methods taking one int) and caches a compiled getter delegate for each, so GetValue and
 * GetCategoryValue can dispatch by string without reflection on every call. Most getters forward
 * to the attached progress item's DateFilteredValues, so IsActive should be checked before reading
 * them. GetDateFilteredForecastTotalCosts and GetDateFilteredManHoursForecast instead rebuild
 * forecasts from the plug's stored values, choosing a formula per category from the plug's driver
 * settings.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Reflection;
using TalvoNix.JobServices;

namespace TalvoNix.JobProgressServices
{
	public class ProgressItemPlugForecastDateFilteredValues : IDisposable
	{
	    #region Access

        /// <summary>
        /// Looks the name up in the cached property getters; an unknown name throws, so callers can
        /// test with FieldExists first.
        /// </summary>
        public object GetValue(string fieldName)
        {
            Func<ProgressItemPlugForecastDateFilteredValues, object> function;

            if (!mPropertyFunctions.TryGetValue(fieldName, out function))
            {
                throw new Exception("ProgressItemPlugForecastDateFilteredValues field nor found: " + fieldName);
            }

            return function(this);
        }

        #endregion

	    #region Methods Access

        public static bool CategoryMethodExists(string methodName)
        {
            return (mMethodFunctions.ContainsKey(methodName));
        }

        /// <summary>
        /// Dispatches to a cached public Get method that takes one int, passing index through; an
        /// unknown name throws.
        /// </summary>
        public object GetCategoryValue(string methodName, int index)
        {
            Func<ProgressItemPlugForecastDateFilteredValues, int, object> function;

            if (!mMethodFunctions.TryGetValue(methodName, out function))
            {
                throw new Exception("ProgressItemPlugForecastDateFilteredValues method nor found: " + methodName);
            }

            return function(this, index);
        }

        #endregion

		private ProgressItemDateFilteredValues DateFilteredValues { get { return mProgressItem.DateFilteredValues; } }

        private static Dictionary<string, Func<ProgressItemPlugForecastDateFilteredValues, object>> mPropertyFunctions;
        private static Dictionary<string, Func<ProgressItemPlugForecastDateFilteredValues, int, object>> mMethodFunctions;

        private ProgressItem mProgressItem;
        private ProgressItemPlugForecast mPlugForecast;

        /// <summary>
        /// Category indices are fetched from CostCategoryManager by name each time an instance is
        /// built.
        /// </summary>
        private int mLaborIndex = CostCategoryManager.GetCostCategory("Labor").Index;
        /// <summary>
        /// Categories whose index is at or below this one are forecast with the labor driver and
        /// the rest with the total cost driver.
        /// </summary>
        private int mLaborIndexEnd = CostCategoryManager.GetCostCategory("Undefined Labor").Index;

        static ProgressItemPlugForecastDateFilteredValues()
        {
            Init();
        }

        /// <summary>
        /// Public so the lookup tables can be rebuilt; each call replaces both dictionaries, and
        /// the static constructor runs it once before first use.
        /// </summary>
        public static void Init()
        {
            mPropertyFunctions = new Dictionary<string, Func<ProgressItemPlugForecastDateFilteredValues, object>>();
            mMethodFunctions = new Dictionary<string, Func<ProgressItemPlugForecastDateFilteredValues, int, object>>();

            foreach (PropertyInfo propertyInfo in typeof(ProgressItemPlugForecastDateFilteredValues).GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                // Every public instance property is registered under its own name, including
                // IsActive, so GetValue can read it.
                mPropertyFunctions[propertyInfo.Name] = ReflectionDelegateHelper.GetFunc<ProgressItemPlugForecastDateFilteredValues>(propertyInfo.GetGetMethod());
            }

            // Only public instance methods whose name starts with Get and whose sole parameter is
            // an int are registered.
            foreach (MethodInfo info in typeof(ProgressItemPlugForecastDateFilteredValues).GetMethods(BindingFlags.Public | BindingFlags.Instance).Where(mi => mi.Name.StartsWith("Get") && mi.GetParameters().Length == 1 && mi.GetParameters()[0].ParameterType == typeof(int)))
            {
                mMethodFunctions[info.Name] = ReflectionDelegateHelper.GetFunc<ProgressItemPlugForecastDateFilteredValues, int>(info);
            }
        }

        public static bool FieldExists(string fieldName)
        {
            return mPropertyFunctions.ContainsKey(fieldName);
        }

        /// <summary>
        /// Captures the plug and its progress item at construction; Refresh can later swap in a
        /// different progress item while the plug stays the same.
        /// </summary>
        public ProgressItemPlugForecastDateFilteredValues(ProgressItemPlugForecast plug)
		{
            mPlugForecast = plug;
			mProgressItem = plug.ProgressItem;
		}

        public void Refresh(ProgressItem progressItem)
        {
            mProgressItem = progressItem;
        }

        public bool IsActive
        {
            // Most getters below dereference DateFilteredValues without a null check, so they are
            // only usable while this is true.
            get { return mProgressItem != null && !mProgressItem.IsDisposed && (mProgressItem.DateFilteredValues != null); }
        }

        /// <summary>
        /// Fills only the child category slots, then hands the array to
        /// CostCategoryManager.Summarize; returns null rather than an array when every entry is
        /// zero by the plug's IsZero2 test.
        /// </summary>
        public double[] GetDateFilteredForecastTotalCosts()
        {
            var forecastTotalCosts = CostCategoryManager.CreateCostsArray();

            var costsDriver = (PlugForecastDriver)mPlugForecast.TotalCostForecastDriver;
            var laborDriver = (PlugForecastDriver)mPlugForecast.LaborCostForecastDriver;

            foreach (var index in CostCategoryManager.ChildCostCategoryIndices)
            {
                // For example, if Undefined Labor has index 5, index 5 uses the labor driver and
                // index 6 the total cost driver.
                var driver = index > mLaborIndexEnd ? costsDriver : laborDriver;

                var storedValue = mPlugForecast.GetTotalCost(index);

                // The man-hours forecast is recomputed for each category, since only the
                // per-man-hour drivers consume it.
                forecastTotalCosts[index] = CalcForecastTotalCost(storedValue, index, driver, GetDateFilteredManHoursForecast());
            }

            CostCategoryManager.Summarize(forecastTotalCosts);

            if (!forecastTotalCosts.Any(v => !mPlugForecast.IsZero2(v)))
            {
                return null;
            }

            return forecastTotalCosts;
        }

        /// <summary>
        /// Turns a stored plug value into a forecast cost according to driver; the productivity
        /// drivers have no cost branch and fall through to NotImplementedException.
        /// </summary>
        private double CalcForecastTotalCost(double storedValue, int index, PlugForecastDriver driver, double manHoursForecast)
        {
            double forecastCost;

            if (driver == PlugForecastDriver.ETCPerUM)
            {
                forecastCost = mPlugForecast.Calc_FromETCPerUnit(storedValue, QuantityRemainingForForecastCalc.StoredValue, DateFilteredValues.GetTotalCostActual(index));
            }
            else if (driver == PlugForecastDriver.ForecastPerUM)
            {
                forecastCost = mPlugForecast.Calc_FromForecastPerUnit(storedValue, mProgressItem.QuantityPlanned.StoredValue);
            }
            else if (driver == PlugForecastDriver.ETCTotal)
            {
                forecastCost = mPlugForecast.Calc_FromETC(storedValue, DateFilteredValues.GetTotalCostActual(index));
            }
            else if (driver == PlugForecastDriver.Forecast)
            {
                forecastCost = storedValue;
            }
            else if (driver == PlugForecastDriver.ETCPerManHour)
            {
                // Remaining man-hours serve as the unit count: with 100 forecast hours and 40
                // complete, 60 is passed alongside the stored rate and the category's actual cost.
                forecastCost = mPlugForecast.Calc_FromETCPerUnit(storedValue, manHoursForecast - ManHoursComplete, DateFilteredValues.GetTotalCostActual(index));
            }
            else if (driver == PlugForecastDriver.ForecastPerManHour)
            {
                forecastCost = mPlugForecast.Calc_FromForecastPerUnit(storedValue, manHoursForecast);
            }
            else
            {
                throw new NotImplementedException();
            }

            return forecastCost;
        }

        public double GetDateFilteredManHoursForecast()
        {
            var storedValue = mPlugForecast.ManHours;

            var driver = (PlugForecastDriver)mPlugForecast.ManHoursForecastDriver;

            return CalcForecastTotalManHours(storedValue, driver);
        }

        /// <summary>
        /// Mirrors the cost calculation for man-hours, with two productivity drivers that use
        /// current budget or planned hours depending on ForecastIsCurrentBudget.
        /// </summary>
        private double CalcForecastTotalManHours(double storedValue, PlugForecastDriver driver)
        {
            double forecastManHours;

            if (driver == PlugForecastDriver.ETCPerUM)
            {
                forecastManHours = mPlugForecast.Calc_FromETCPerUnit(storedValue, QuantityRemainingForForecastCalc.StoredValue, ManHoursComplete);
            }
            else if (driver == PlugForecastDriver.ForecastPerUM)
            {
                forecastManHours = mPlugForecast.Calc_FromForecastPerUnit(storedValue, mProgressItem.QuantityPlanned.StoredValue);
            }
            else if (driver == PlugForecastDriver.ETCTotal)
            {
                forecastManHours = mPlugForecast.Calc_FromETC(storedValue, ManHoursComplete);
            }
            else if (driver == PlugForecastDriver.Forecast)
            {
                forecastManHours = storedValue;
            }
            else if (driver == PlugForecastDriver.ETCProductivity)
            {
                forecastManHours = mPlugForecast.Calc_FromRemainingProductivity(storedValue,
                                                                                ForecastIsCurrentBudget ? mProgressItem.CurrentBudgetManHours : mProgressItem.ManHoursPlanned,
                                                                                ForecastIsCurrentBudget ? CurrentBudgetManHoursToDate : ManHoursPlannedToDate,
                                                                                ManHoursComplete);
            }
            else if (driver == PlugForecastDriver.ForecastProductivity)
            {
                forecastManHours = mPlugForecast.Calc_FromForecastProductivity(storedValue, ForecastIsCurrentBudget ? mProgressItem.CurrentBudgetManHours : mProgressItem.ManHoursPlanned);
            }
            else
            {
                throw new NotImplementedException();
            }

            return forecastManHours;
        }

		public Quantity QuantityComplete
		{
			get	{ return DateFilteredValues.QuantityComplete; }
		}

		public double TotalCostActual
		{
            get { return DateFilteredValues.TotalCostActual; }
		}

		public UnitQuantity UnitCostActual
		{
            get { return DateFilteredValues.UnitCostActual; }
		}

        public double ManHoursComplete
        {
            get { return DateFilteredValues.ManHoursComplete; }
        }

        public UnitQuantity ManHoursPerUMAverage
        {
            get {return DateFilteredValues.ManHoursPerUMAverage;}
		}

        public double LaborCostActual
        {
            get { return DateFilteredValues.GetTotalCostActual(mLaborIndex); }
        }

        public double LaborCostActualPerManHour
        {
            // A zero ManHoursComplete gives an infinite or NaN quotient, which is handed to the
            // factory's GetGoodValue.
            get { return mProgressItem.GetGoodValue(LaborCostActual / ManHoursComplete); }
        }

        public Quantity QuantityRemaining
        {
            get { return DateFilteredValues.QuantityRemaining; }
        }

		public double QuantityCompletePercent
		{
            get { return DateFilteredValues.QuantityCompletePercent; }
        }

        public double ManHoursPlannedToDate
        {
            get {return DateFilteredValues.ManHoursPlannedToDate;}
        }

        public double ProductivityToDate
        {
            get {return DateFilteredValues.PerformanceFactor;}
		}

        public Quantity CurrentBudgetQuantityRemaining
        {
            get { return DateFilteredValues.CurrentBudgetQuantityRemaining; }
        }

        public double CurrentBudgetQuantityCompletePercent
        {
            get { return DateFilteredValues.CurrentBudgetQuantityCompletePercent; }
        }

        public double CurrentBudgetManHoursToDate
        {
            get { return DateFilteredValues.CurrentBudgetManHoursToDate; }
        }

        public double CurrentBudgetProductivityToDate
        {
            get { return DateFilteredValues.CurrentBudgetPerformanceFactor; }
        }

        /// <summary>
        /// True only when the job computes percent complete by current budget and has its original
        /// budget established.
        /// </summary>
        private bool ForecastIsCurrentBudget { get { return mProgressItem.JobAttachedTo.IsPercentCompleteByCurrentBudget && mProgressItem.JobAttachedTo.IsOriginalBudgetEstablished; } }

        private Quantity QuantityRemainingForForecastCalc { get { return !ForecastIsCurrentBudget ? DateFilteredValues.QuantityRemaining : DateFilteredValues.CurrentBudgetQuantityRemaining; } }

        private double ManHoursRemainingForForecastCalc { get { return (ForecastIsCurrentBudget ? mProgressItem.CurrentBudgetManHours : mProgressItem.ManHoursPlanned) - ManHoursComplete; } }

        public UnitQuantity UnitCostEstimateToComplete
		{
            get { return DateFilteredValues.UnitCostEstimateToComplete; }
		}

		public double TotalCostEstimateToComplete
		{
            get { return DateFilteredValues.TotalCostEstimateToComplete; }
		}
		
		public UnitQuantity ManHoursEstimateToCompletePerUM
		{
			get {return GetGoodValue(ManHoursEstimateToComplete / QuantityRemainingForForecastCalc);}
		}

		public double ManHoursEstimateToComplete
		{
			// Forecast hours minus completed hours, using the plug's shared comparison
			// subtraction.
			get { return SubtractWithCompare(ManHoursForecast, ManHoursComplete); }
		}

		public double LaborCostEstimateToCompletePerManHour
		{
			get { return GetGoodValue(LaborCostEstimateToComplete / ManHoursEstimateToComplete); }
		}

		public double LaborCostEstimateToComplete
		{
            get { return SubtractWithCompare(LaborCostForecast, LaborCostActual); }
		}

		public double ProductivityRemaining
		{
            get
            {
                // Budgeted hours still to earn: with 200 budgeted and 80 to date this gives 120,
                // and dividing by 150 estimate-to-complete hours yields 0.8.
                double productivityNum = SubtractWithCompare(ForecastIsCurrentBudget ? mProgressItem.CurrentBudgetManHours : mProgressItem.ManHoursPlanned, ForecastIsCurrentBudget ? CurrentBudgetManHoursToDate : ManHoursPlannedToDate);

                return GetGoodValue(productivityNum / ManHoursEstimateToComplete);
            }
        }

		public UnitQuantity UnitCostForecast
		{
            get { return DateFilteredValues.UnitCostForecast; }
		}

        public double TotalCostForecast
        {
            get { return DateFilteredValues.TotalCostForecast; }
        }

        public UnitQuantity ManHoursPerUMForecast
        {
            get { return GetGoodValue(DateFilteredValues.ManHoursForecast / mProgressItem.QuantityPlanned); }
        }

		public double ManHoursForecast
		{
            get { return DateFilteredValues.ManHoursForecast; }
		}

		public double LaborCostPerManHourForecast
		{
			get { return GetGoodValue(LaborCostForecast / ManHoursForecast); }
		}

		public double LaborCostForecast
		{
            get { return DateFilteredValues.GetTotalCostForecast(mLaborIndex); }
		}

		public double ProductivityForecast
		{
            // Planned hours over forecast hours, for example 200 / 250 = 0.8; always based on
            // ManHoursPlanned.
            get { return GetGoodValue(mProgressItem.ManHoursPlanned / ManHoursForecast); }
		}

        private static double SubtractWithCompare(double value1, double value2)
        {
            return ProgressItemPlugForecast.SubtractWithCompare(value1, value2);
        }

		private double GetGoodValue(double value)
		{
			return mProgressItem.Factory.GetGoodValue(value);
		}

		public UnitQuantity GetGoodValue(UnitQuantity qty)
		{
			return mProgressItem.Factory.GetGoodValue(qty);
		}

        /// <summary>
        /// Drops both references so IsActive turns false; the instance should not be read
        /// afterwards.
        /// </summary>
        public void Dispose()
        {
            mPlugForecast = null;
            mProgressItem = null;
        }

        /// <summary>
        /// Builds strongly typed open-instance delegates and wraps them so the result comes back as
        /// object, which lets getters returning value types fit Func with an object result.
        /// </summary>
        private static class ReflectionDelegateHelper
        {
            public static Func<T, object> GetFunc<T>(MethodInfo method) where T : class
            {
                MethodInfo wrapperMethod = typeof(ReflectionDelegateHelper).GetMethod("GetObjectWrapperNone", BindingFlags.Static | BindingFlags.NonPublic);
                // Closes the private generic wrapper over the target type and the member's actual
                // return type so CreateDelegate binds without boxing mismatches.
                MethodInfo typedWrapper = wrapperMethod.MakeGenericMethod(typeof(T), method.ReturnType);

                return (Func<T, object>)typedWrapper.Invoke(null, new object[] { method });
            }

            private static Func<TTarget, object> GetObjectWrapperNone<TTarget, TReturn>(MethodInfo method) where TTarget : class
            {
                var typedFunc = (Func<TTarget, TReturn>)Delegate.CreateDelegate(typeof(Func<TTarget, TReturn>), method);

                // The lambda boxes a value-type result into object.
                return target => typedFunc(target);
            }

            public static Func<TTarget, TParam, object> GetFunc<TTarget, TParam>(MethodInfo method) where TTarget : class
            {
                MethodInfo wrapperMethod = typeof(ReflectionDelegateHelper).GetMethod("GetObjectWrapperOne", BindingFlags.Static | BindingFlags.NonPublic);
                // The parameter type is taken from the method itself, so it matches the int filter
                // used in Init.
                MethodInfo typedWrapper = wrapperMethod.MakeGenericMethod(typeof(TTarget), method.GetParameters()[0].ParameterType, method.ReturnType);

                return (Func<TTarget, TParam, object>)typedWrapper.Invoke(null, new object[] { method });
            }

            private static Func<TTarget, TParam, object> GetObjectWrapperOne<TTarget, TParam, TReturn>(MethodInfo method) where TTarget : class
            {
                var typedFunc = (Func<TTarget, TParam, TReturn>)Delegate.CreateDelegate(typeof(Func<TTarget, TParam, TReturn>), method);

                return (target, param) => typedFunc(target, param);
            }
        }
    }
}
