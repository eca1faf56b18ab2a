namespace DRANELIX.Aplic.PDFTools
{
    using System.Collections.Generic;
    using System.Collections;
    using iTextSharp.text;
    using iTextSharp.text.pdf;
   
    /// <summary>
    /// Sort numbers in a better/more natural way.
    /// </summary>
    public class NumericComparer : IComparer
    {

        /// <summary>
        /// Compares two objects and returns a value indicating whether one is less than, equal to, or greater than the other.
        /// </summary>
        /// <param name="x">The first object to compare.</param>
        /// <param name="y">The second object to compare.</param>
        /// <returns></returns>
        public int Compare(object x, object y)
        {
            // Any pair where either value is not a string returns -1, whatever the argument order,
            // so only all-string collections get a consistent natural order.
            if (x is string && y is string)
            {
                return StringLogicalComparer.Compare((string)x, (string)y);
            }
            else
            {
                return -1;
            }
        }
    }

}
