#pragma warning disable 0618 /* for attribute-based lifecycle */

using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Reflection;


using TalvoNix.DataFoundationServices;
using TalvoNix.JobServices.GUI;

// UI 
using DevExpress.XtraEditors;
using TalvoNix.UserInterface;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraTreeList;
using TalvoNix.JobServices;
using TalvoNix.PayItemServices;
using TalvoNix.SecurityServices;
using TalvoNix.TimesheetServices;

namespace TalvoNix.JobProgressServices
{
    public partial class ProgressItem : BusinessObject, IComparable<ProgressItem>, ICollapsibleItem, IProductionValues
    {
        private static Dictionary<String, MethodInfo> mDisplayCostMethods;

        internal static MethodInfo GetDisplayedCostMethod(String columnName)
        {
            MethodInfo method = null;

            //
            // Create the Dictionary, if not there.
            //
            if (mDisplayCostMethods == null)
            {
                mDisplayCostMethods = new Dictionary<string, MethodInfo>();
            }

            //
            // Use a cached method, or Set up our GetDisplayedCost method probe.
            //
            if (columnName != null &&
                columnName.Length > 0)
            {
                String methodName = "GetDisplayed" + columnName;

                // The cache is keyed by the built method name, so column names differing only in
                // case are cached and looked up separately.
                if (!mDisplayCostMethods.TryGetValue(methodName, out method))
                {
                    // The probe matches only a method taking exactly one Int32, static or
                    // instance, of any visibility; an overload with other parameters is not found.
                    method = typeof(ProgressItem).GetMethod
                    (methodName,
                     BindingFlags.Instance |
                     BindingFlags.Static |
                     BindingFlags.Public |
                     BindingFlags.NonPublic,
                     null,
                     new Type[] { typeof(Int32) },
                     null);

                    // Null results are cached too, so a column with no matching method is probed
                    // by reflection only once and then always yields null from the cache.
                    mDisplayCostMethods[methodName] = method; // Whether null or non-null!
                }
            }
            
            //
            // And return the result.
            //
            return method;
        }


        /// <summary>
        /// Looks on the ProgressItem instance for a method called "GetDisplayedColumnName"
        /// where ColumnName is the supplied columnName. If found, it is invoked
        /// with the supplied index; otherwise NaN is returned.
        /// </summary>
        /// <param name="columnName"></param>
        /// <param name="index"></param>
        /// <returns></returns>
        public double GetDisplayedCost(String columnName, Int32 index)
        {
            MethodInfo method = GetDisplayedCostMethod(columnName);

            // A null or empty column name leaves the method null, so it yields NaN as well.
            if (method != null)
            {
                // The invoked method must return a double, since the boxed result is unboxed
                // straight to double and any other return type throws here.
                return (double)method.Invoke(this, new object[] { index });
            }
            else
            {
                return Double.NaN;
            }

        } // GetDisplayedCost

    } // Class ProgressItem
} // Namespace TalvoNix.JobProgressServices
