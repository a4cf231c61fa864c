/*
 * Rounds doubles to a given number of decimal places, or to tens, hundreds and so on, using a
 * pluggable rounding rule. Three shared instances supply half-up, ceiling and floor rules. Round
 * scales the value so the rule acts on whole units, then scales it back. The half-up rule sends
 * exact halves toward positive infinity, so 2.5 gives 3 and -2.5 gives -2.
 */
using System;
using System.Runtime.InteropServices;

namespace TalvoNix.UtilityServices.Configuration
{
    /// <summary>
    /// Represents a rounder that rounds using a defined rounding method.
    /// </summary>
    [ComVisible(true)]
    public class Rounder
    {
        /// <summary>
        /// Defines the round to nearest method ( Down to 0.4, up to 0.5 )
        /// </summary>
        public static Rounder RegularRounder = new Rounder(value =>
            {
                 // If the value is between the two integers around it, and exactly halfway
                 // between them, always round up.
                 return ( value - Math.Floor(value) == 0.5 ) ? Math.Ceiling(value) : Math.Round(value);                
            });

        /// <summary>
        /// Defines the round to ceiling method
        /// </summary>
        public static Rounder CeilingRounder = new Rounder(value =>
            {
                // Ceiling moves toward positive infinity, so -1.5 becomes -1.
                return Math.Ceiling(value);
            });

        /// <summary>
        /// Defines the round to floor method
        /// </summary>
        public static Rounder FloorRounder = new Rounder(value =>
            {
                // Floor moves toward negative infinity, so -1.5 becomes -2.
                return Math.Floor(value);
            });


        /// <summary>
        /// Defines the method that will be used.
        /// </summary>
        private Func<double, double> mRoundingMethod;

        /// <summary>
        /// Constructs a new rounder that will round using the provided rounding method.
        /// </summary>
        /// <param name="roundingMethod">The lambda expression that represents the rounding
        /// method used when rounding.</param>
        public Rounder(Func<double, double> roundingMethod)
        {
            // Stores the delegate as given; a null delegate fails only when Round calls it.
            mRoundingMethod = roundingMethod;
        }

        /// <summary>
        /// Rounds the provided value using floats for x.xx precisions while using whole numbers
        /// for x.xxx precisions.
        /// </summary>
        /// <param name="value">The value to be rounded.</param>
        /// <param name="roundingPrecision">Precision used when rounding.</param>
        public double Round(double value, double roundingPrecision)
        {
            // A negative precision rounds to the left of the decimal point: with precision -2,
            // 1234 becomes 12.34, RegularRounder rounds it to 12, and it comes back as 1200.
            if (roundingPrecision < 0)
            {                
                value = value / Math.Pow(10, Math.Abs(roundingPrecision));
                value = mRoundingMethod(value);
                value = value * Math.Pow(10, Math.Abs(roundingPrecision));
            }
            else
            {                
                // A positive precision rounds to decimal places: with precision 2, 1.234 becomes
                // 123.4, rounds to 123 and returns 1.23; CeilingRounder would give 1.24 instead.
                value = value * Math.Pow(10, roundingPrecision);
                value = mRoundingMethod(value);
                value = value / Math.Pow(10, roundingPrecision);
            }

            return value;
        }
    }   
}
