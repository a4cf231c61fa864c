/*
 * Holds a serializable, COM-visible set of boolean flags: one display flag and twelve numbered
 * category flags, all false by default, with Clone producing an independent copy.
 */
using System;
using System.Messaging;

namespace TalvoNix.UtilityServices.Configuration
{
    /// <summary>
    /// UI configuration settings of the Accrued Costs Tree.
    /// </summary>
    [Serializable()]
    [System.Runtime.InteropServices.ComVisibleAttribute(true)]
    public class AccruedCostsSettings : ICloneable
    {
        #region Fields

        public bool IsDisplay { get; set; }

        public bool IsCategory1 { get; set; }

        public bool IsCategory2 { get; set; }

        public bool IsCategory3 { get; set; }

        public bool IsCategory4 { get; set; }

        public bool IsCategory5 { get; set; }

        public bool IsCategory6 { get; set; }

        public bool IsCategory7 { get; set; }

        public bool IsCategory8 { get; set; }

        public bool IsCategory9 { get; set; }

        public bool IsCategory10 { get; set; }

        public bool IsCategory11 { get; set; }

        public bool IsCategory12 { get; set; }


        /// <summary>
        /// Returns a shallow memberwise copy typed as object, so callers must cast it; since every
        /// property is a bool, the copy shares no state with the original.
        /// </summary>
        public object Clone()
        {
            return this.MemberwiseClone();
        }

        #endregion Fields
    }
}
