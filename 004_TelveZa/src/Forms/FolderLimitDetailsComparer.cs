namespace TelveZa.Forms
{
    using System.Collections.Generic;

    /// <summary>
    /// Class to compare two <see cref="FolderLimitDetails"/> class instances.
    /// </summary>
    public class FolderLimitDetailsComparer : IComparer<FolderLimitDetails>
    {
        /// <summary>
        /// Compares two limit details.
        /// </summary>
        /// <param name="c1">First comparerd element.</param>
        /// <param name="c2">Second comparerd element.</param>
        /// <returns>-1 if the first has the later date, 1 if the second has the later date, otherwise 0.</returns>
        public int Compare(FolderLimitDetails c1, FolderLimitDetails c2)
        {
            // ByDate is compared with the relational operators, so its type must define them. The
            // order is descending, with the later date first.
            if (c1.ByDate > c2.ByDate)
            {
                return -1;
            }
            else if (c1.ByDate < c2.ByDate)
            {
                return 1;
            }
            else
            {
                // Equal dates return 0, and List.Sort is not stable, so entries with the same date
                // may appear in any order.
                return 0;
            }
        }
    }
}
