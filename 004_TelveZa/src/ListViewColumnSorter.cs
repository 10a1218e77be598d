using System;
using System.Collections;
using System.Windows.Forms;

namespace TelveZa
{
	/// <summary>
	/// This class is an implementation of the 'IComparer' interface.
	/// </summary>
	public class ListViewColumnSorter : IComparer
	{
		/// <summary>
		/// Specifies the Column to be sorted
		/// </summary>
		private int ColumnToSort;
		/// <summary>
		/// Specifies the order in which to sort (i.e. 'Ascending').
		/// </summary>
		private SortOrder OrderOfSort;
		/// <summary>
		/// Case insensitive comparer object
		/// </summary>
		private CaseInsensitiveComparer ObjectCompare;

		/// <summary>
		/// Class constructor.  Initializes various elements
		/// </summary>
		public ListViewColumnSorter()
		{
			// Initialize the Column to be '0'.
			ColumnToSort = 0;

			// Initialize the sort order to be 'none'
			OrderOfSort = SortOrder.None;
			
			// Initialize the Case Insensitive Comparer Object
			ObjectCompare = new CaseInsensitiveComparer();
		}
		
		/// <summary>
		/// Selects the compare mode. "Numeric", "DateTime" and "Size" are matched case-sensitively,
		/// and any other value, including null, falls back to plain string comparison.
		/// </summary>
		private string cDateType;
		
		public string ColumnDataType {
			get { return cDateType; }
			set { cDateType = value; }
		}
		
		/// <summary>
		/// This method is inherited from the IComparer interface. It compares the two objects passed using a case insensitive comparison.
		/// </summary>
		/// <param name="x">First object to be compared.</param>
		/// <param name="y">Second object to be compared.</param>
		/// <returns>The result of the comparison. "0" if equal, negative if 'x' is less than 'y' and positive if 'x' is greater than 'y'.</returns>
		public int Compare(object x, object y)
		{
			// The result is negated for every order except Ascending, so SortOrder.None sorts the
			// same way as Descending.
			int CompareResult;
			
			ListViewItem X = (ListViewItem) x;
			ListViewItem Y = (ListViewItem) y;

            // Two null items compare as equal.
            if (X == null && Y == null)
            {
                return 0;
            }
            if (X == null)
            {
                CompareResult = -1;
            }
            else if (Y == null)
            {
                CompareResult = 1;
            }
            switch (cDateType)
			{
				// Decimal.Parse uses the current culture and throws FormatException on non-numeric
				// text. The exception leaves Compare and aborts the sort.
				case "Numeric":
					// compare it as decimal
					decimal mydecX = Decimal.Parse(X.SubItems[SortColumn].Text);
					decimal mydecY = Decimal.Parse(Y.SubItems[SortColumn].Text);
					CompareResult = Decimal.Compare(mydecX, mydecY);
					break;
				// DateTime.Parse uses the current culture, so the cell text must be in a format
				// that culture accepts.
				case "DateTime":
					// Compare date time with DateTime class
					DateTime myX = DateTime.Parse(X.SubItems[SortColumn].Text);
					DateTime myY = DateTime.Parse(Y.SubItems[SortColumn].Text);
					CompareResult = DateTime.Compare(myX, myY);
					break;
				// Converts sizes to bytes: "512 B" is 512, "12.5 KB" is 12800 and "3 MB" is
				// 3145728. The unit must follow a space, and text with no known suffix counts as
				// 0. The suffixes exclude each other, so the order of the checks does not matter.
				case "Size":
					// Compare size using 
					Decimal X1 = 0, Y1 = 0;
					if(X.SubItems[SortColumn].Text.EndsWith(" B"))
					{
						X1 = Decimal.Parse(X.SubItems[SortColumn].Text.Substring(0,X.SubItems[SortColumn].Text.Length -2)); 
					}
					if(X.SubItems[SortColumn].Text.EndsWith(" KB"))
					{
						X1 = Decimal.Parse(X.SubItems[SortColumn].Text.Substring(0,X.SubItems[SortColumn].Text.Length -3));
						X1 *= 1024;
					}
					if(X.SubItems[SortColumn].Text.EndsWith(" MB"))
					{
						X1 = Decimal.Parse(X.SubItems[SortColumn].Text.Substring(0,X.SubItems[SortColumn].Text.Length -3));
						X1 *= 1048576;
					}
					if(Y.SubItems[SortColumn].Text.EndsWith(" B"))
					{
						Y1 = Decimal.Parse(Y.SubItems[SortColumn].Text.Substring(0,Y.SubItems[SortColumn].Text.Length -2)); 
					}
					if(Y.SubItems[SortColumn].Text.EndsWith(" KB"))
					{
						Y1 = Decimal.Parse(Y.SubItems[SortColumn].Text.Substring(0,Y.SubItems[SortColumn].Text.Length -3));
						Y1 *= 1024;
					}
					if(Y.SubItems[SortColumn].Text.EndsWith(" MB"))
					{
						Y1 = Decimal.Parse(Y.SubItems[SortColumn].Text.Substring(0,Y.SubItems[SortColumn].Text.Length -3));
						Y1 *= 1048576;
					}
					CompareResult = Decimal.Compare(X1, Y1);
					
					break;
				default:
					// Compare the two items
					String myStringX = X.SubItems[SortColumn].Text;
					String myStringY = Y.SubItems[SortColumn].Text;
					// String.Compare here is culture-sensitive and case-sensitive.
					CompareResult = String.Compare(myStringX, myStringY);
					break;
			}
			
			// Calculate correct return value based on object comparison
			if (Order == SortOrder.Ascending)
			{
				// Ascending sort is selected, return normal result of compare operation
				return CompareResult;
			}
			else
			{
				// Descending sort is selected, return negative result of compare operation
				return (-CompareResult);
			}
		}

		/// <summary>
		/// Gets or sets the number of the column to which to apply the sorting operation (Defaults to '0').
		/// </summary>
		public int SortColumn
		{
			set
			{
				ColumnToSort = value;
			}
			get
			{
				return ColumnToSort;
			}
		}

		/// <summary>
		/// Gets or sets the order of sorting to apply (for example, 'Ascending' or 'Descending').
		/// </summary>
		public SortOrder Order
		{
			set
			{
				OrderOfSort = value;
			}
			get
			{
				return OrderOfSort;
			}
		}

	}
}
