using System;
using System.Collections;

namespace ElroFen.Controls {
	/// <summary>
	/// This class is used to compare two rows of a list so that
	/// the rows can be sorted by the value of a column. This class
	/// will compare the values in the chosen column and return:
	/// -1 if the first item is less than the second item
	/// 0 if the two items are equal
	/// 1 if the first item is greater than the second item
	/// 
	/// This class uses the C# IComparer interface.
	/// </summary>
	public class STListComparer : IComparer {		  
		/// <summary>
		/// Selects the sort column. Each value from 0 to 8 maps to a fixed element of the string[]
		/// row, not to the same index.
		/// </summary>
		public int columnId;
		public bool ascending			= true;
		public bool isGuagePressure		= true;
		public bool isSensorList		= false;

        /// <summary>
		/// Constructor for STListComparer
		/// </summary>
		public STListComparer() {
			columnId		= 0;
		}

		/// <summary>
		/// Constructor for STListComparer
		/// </summary>
		public STListComparer(int in_columnId, bool in_ascending) {
			columnId		= in_columnId;
			ascending		= in_ascending;
		}

		/// <summary>
		/// IComparer.Compare():  Compares this object with the given parameters. 
		/// </summary>
		/// <returns>-1 if the first item is less than the second item, 0 if the items are the same, 1 if the first items is greater than the second.</returns>
		int IComparer.Compare(Object x, Object y) {

			int compareIndicator, colDirection;

			try {
				// Sets the Direction to 1 if Ascending or -1 if Descending
				colDirection = (ascending) ? 1 : -1;

				switch(columnId) {
                    case 0: return colDirection * ((string[])x)[1].CompareTo(((string[])y)[1]);
                    // y comes before x here, so when ascending, element 2 sorts in reverse of the
                    // other text columns.
                    case 1: return colDirection * ((string[])y)[2].CompareTo(((string[])x)[2]);
                    case 2: return colDirection * ((string[])x)[3].CompareTo(((string[])y)[3]);
                    // Numeric columns parse the text before the first space, e.g. "32 psi" gives
                    // 32. With y before x, ascending puts the largest value first. isGuagePressure
                    // picks element 4 or 5.
                    case 3: return (isGuagePressure ? colDirection * Int32.Parse(((string[])y)[4].Split(' ')[0]).CompareTo(Int32.Parse(((string[])x)[4].Split(' ')[0]))
                                             : colDirection * Int32.Parse(((string[])y)[5].Split(' ')[0]).CompareTo(Int32.Parse(((string[])x)[5].Split(' ')[0])));
                    case 4: return colDirection * Int32.Parse(((string[])y)[6].Split(' ')[0]).CompareTo(Int32.Parse(((string[])x)[6].Split(' ')[0]));
                    case 5: return colDirection * ((string[])x)[7].CompareTo(((string[])y)[7]);
                    case 6: return colDirection * ((string[])x)[8].CompareTo(((string[])y)[8]);
                    case 7: return colDirection * ((string[])x)[9].CompareTo(((string[])y)[9]);
                    // Parses the text before the first 'd', e.g. "12d" gives 12.
                    case 8: return colDirection * Int32.Parse(((string[])y)[11].Split('d')[0]).CompareTo(Int32.Parse(((string[])x)[11].Split('d')[0]));
                    default: return colDirection;
				}
			} catch(Exception) {
                // Any cast, index or parse failure makes the two items count as equal.
                compareIndicator = 0;
			}
            return compareIndicator;
		}
	}
}
