/*
 * Sorts string-array rows by the digit that leads their first cell, then by their second cell.
 */
using System.Windows.Forms;

namespace ElroFen.Controls
{
    public class listComparer : System.Collections.IComparer
    {
        private int result;

        int System.Collections.IComparer.Compare(object x, object y)
        {
            // For example, {"2x","b"} against {"1y","a"} gives 2 - 1 = 1, so x sorts after y. Cell
            // 0 must start with a digit, or int.Parse throws.
            result = int.Parse(((string[])x)[0].Substring(0, 1)) - int.Parse(((string[])y)[0].Substring(0, 1));
            if (result == 0)
                return (string.Compare(((string[])x)[1], ((string[])y)[1]));
            else
                return result;
        }
    }
}
