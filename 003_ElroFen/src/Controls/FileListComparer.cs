using System;
using System.Collections;


namespace ElroFen.Controls
{
    /// <summary>
    /// Class that implements IComparer function. Provides a method for comparing objects for sorting.
    /// </summary>
    public class FileListComparer : IComparer
    {
        private int result;

        /// <summary>
        /// The Compare method performs a culture-sensitive alphabetical string comparison. 
        /// If two strings are equal a reverse chronological comparison is performed
        /// </summary>
        /// <param name="x">Object reference to left object</param>
        /// <param name="y">Object reference to right object</param>
        /// <returns>Result of comparison</returns>
        int IComparer.Compare(object x, object y)
        {
            // Each item must be an object[] with a string at 0 and a DateTime at 1, or the casts
            // throw.
            result = String.Compare((String)((object[])  x)[0], (String)((object[])y)[0]);

            // Strings are the same so check for DateTime
            if (result == 0)
            {
                // Negated so that equal names sort newest first.
                return ((DateTime)((object[])x)[1]).CompareTo((DateTime)((object[])y)[1])  * -1;
            }

            return result;
        }
    }
}
