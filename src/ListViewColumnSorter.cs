using System;
using System.Collections;
using System.Windows.Forms;

namespace LockDownSvc
{
    /// <summary>
    /// Orders ListView items by the text of one column. eAuto compares two texts as numbers when
    /// both are numbers, else as times when both are times, else as text.
    /// </summary>
    public class ListViewColumnSorter : IComparer
    {
        public enum SortDataType { eAuto };

        /// <summary>eAuto, the only kind, needs no state of its own.</summary>
        public ListViewColumnSorter(SortDataType dataType)
        {
            SortColumn = 0;
            Order = SortOrder.Ascending;
        }

        public int SortColumn { get; set; }
        public SortOrder Order { get; set; }

        public int Compare(object x, object y)
        {
            int result = CompareTexts(ColumnText((ListViewItem)x), ColumnText((ListViewItem)y));
            return (Order == SortOrder.Descending) ? -result : result;
        }

        private string ColumnText(ListViewItem item)
        {
            return (SortColumn < item.SubItems.Count) ? item.SubItems[SortColumn].Text : string.Empty;
        }

        private static int CompareTexts(string textX, string textY)
        {
            double numberX, numberY;
            TimeSpan timeX, timeY;
            if (double.TryParse(textX, out numberX) && double.TryParse(textY, out numberY))
            {
                return numberX.CompareTo(numberY);
            }
            if (TryParseTime(textX, out timeX) && TryParseTime(textY, out timeY))
            {
                return timeX.CompareTo(timeY);
            }
            return string.Compare(textX, textY, StringComparison.CurrentCultureIgnoreCase);
        }

        /// <summary>
        /// Reads "hh:mm" and HistoryDlg's "days hh:mm" (a blank before the hours when there are no
        /// days).
        /// </summary>
        private static bool TryParseTime(string text, out TimeSpan time)
        {
            return TimeSpan.TryParse(text.Trim().Replace(' ', '.'), out time);
        }

        /// <summary>
        /// Sorts the clicked ListView by the clicked column; a second click on the same column
        /// reverses the order.
        /// </summary>
        public static void SortColumn_Click(object sender, ColumnClickEventArgs e)
        {
            ListView view = (ListView)sender;
            ListViewColumnSorter sorter = (ListViewColumnSorter)view.ListViewItemSorter;
            if (e.Column == sorter.SortColumn)
            {
                sorter.Order = (sorter.Order == SortOrder.Ascending) ? SortOrder.Descending : SortOrder.Ascending;
            }
            else
            {
                sorter.SortColumn = e.Column;
                sorter.Order = SortOrder.Ascending;
            }
            view.Sort();
        }
    }
}
