/*
 * Sorts entries that are object arrays holding a string at index 0 and a DateTime at index 1, by
 * string in ascending order, then by newest time first.
 */
using System;
using System.Collections.Generic;

namespace ElroFen.Controls
{
    /* This class is used to sort the directory listing of .dl files*/
    public class dLListComparer : System.Collections.IComparer
    {
        private int result;
        int System.Collections.IComparer.Compare(object x, object y)
        {
            result = String.Compare((string)((System.Object[])x)[0], (string)((System.Object[])y)[0]);

            if (result == 0)
            {
                // Multiplying by -1 reverses the DateTime order, so for two equal names the later
                // time sorts before the earlier one.
                return DateTime.Compare((DateTime)((System.Object[])x)[1], (DateTime)((System.Object[])y)[1]) * -1;
            }
            else
            {
                return result;
            }
        }
    }  
}
