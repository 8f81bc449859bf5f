using System;
using System.Collections.Generic;

namespace CyraRo
{
    /// <summary>
    /// Class that implements the alphabetic sort of a list itemd based on the Name property
    /// </summary>
    public class AsCfgItemComparer : IComparer<AsCfgItem>
    {
        /// <summary>
        /// Compare function
        /// </summary>
        /// <param name="x">Item x</param>
        /// <param name="y">Item y</param>
        /// <returns>teh compare result</returns>
        public int Compare(AsCfgItem x, AsCfgItem y)
        {
 	        // Nulls sort before any item; two nulls are equal.
 	        if((x == null) && (y == null))
            {
                return 0;
            }
            if(x == null)
            {
                return -1;
            }
            if(y == null)
            {
                return 1;
            }
            // Culture-sensitive string comparison; throws if x has a null Name, and a null y.Name
            // sorts first.
            return x.Name.CompareTo(y.Name);
        }
    }
}
