using System.Collections;
using System.Windows.Forms;

namespace GarlaDor
{
    /// <summary>
    /// Compares list view items on one column, using the sub item tag when present.
    /// </summary>
    public class ListViewColumnSorter : IComparer
    {
        // column that is sorted on
        private int ColumnToSort;

        // direction of the sort
        private SortOrder OrderOfSort;

        // comparer used for the column values
        private CaseInsensitiveComparer ObjectCompare;

        /// <summary>
        /// Constructor. Sorts on the first column, unsorted.
        /// </summary>
        public ListViewColumnSorter()
        {
            ColumnToSort = 0;
            OrderOfSort = SortOrder.None;
            ObjectCompare = new CaseInsensitiveComparer();
        }

        public int Compare(object x, object y)
        {
            // Both arguments must be ListViewItem, or the cast throws InvalidCastException.
            ListViewItem itemX = (ListViewItem)x;
            ListViewItem itemY = (ListViewItem)y;
            int result;

            // Sub item Tags, when both are set, are compared instead of the text, so values can
            // sort by the stored object rather than by their display string.
            if (itemX.SubItems[ColumnToSort].Tag != null && itemY.SubItems[ColumnToSort].Tag != null)
            {
                result = ObjectCompare.Compare(itemX.SubItems[ColumnToSort].Tag,
                    itemY.SubItems[ColumnToSort].Tag);
            }
            else
            {
                // Text is compared without regard to case.
                result = ObjectCompare.Compare(itemX.SubItems[ColumnToSort].Text,
                    itemY.SubItems[ColumnToSort].Text);
            }

            if (OrderOfSort == SortOrder.Ascending)
            {
                return result;
            }
            else if (OrderOfSort == SortOrder.Descending)
            {
                // Descending reverses the comparison by negating the result.
                return -result;
            }

            // With SortOrder.None every pair compares equal, so the sort leaves the order
            // unchanged.
            return 0;
        }

        public int SortColumn
        {
            get
            {
                return ColumnToSort;
            }
            set
            {
                // Must be a valid sub item index for every item, or Compare throws when it reads
                // SubItems.
                ColumnToSort = value;
            }
        }

        public SortOrder Order
        {
            get
            {
                return OrderOfSort;
            }
            set
            {
                OrderOfSort = value;
            }
        }
    }
}
