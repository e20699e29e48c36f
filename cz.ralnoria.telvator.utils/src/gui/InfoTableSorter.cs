/*
 * Comparer that orders InfoTableItem rows by the text of one sub-item, read as plain text, a date
 * or a number with a trailing suffix. Compare reads SortColumn, Order and ValueKind on each call,
 * so changing them before the next sort changes the ordering.
 */
using System;
using System.Collections;
using System.Windows.Forms;

namespace cz.ralnoria.telvator.utils.gui {

  public class InfoTableSorter : System.Collections.IComparer {

    public int SortColumn { get; set; }
    public SortOrder Order { get; set; }
    public InfoTableSorterValueKind ValueKind { get; set; }

    private CaseInsensitiveComparer stringComparer = new CaseInsensitiveComparer();

    public InfoTableSorter() {
      SortColumn = 0;
      Order = SortOrder.None;
      ValueKind = InfoTableSorterValueKind.Text;
    }

    private int CompareText(String x, String y) {
      return stringComparer.Compare(x, y);
    }

    /// <summary>
    /// Returns the leading run of digits, e.g. "12kB" gives "12" and "kB" gives "".
    /// </summary>
    private String GetNumberPart(String nWithSuffix) {
      for (int i = 0; i < nWithSuffix.Length; i++) {
        if (!Char.IsDigit(nWithSuffix, i)) {
          return nWithSuffix.Substring(0, i);
        }
      }
      return nWithSuffix;
    }

    private int CompareNumberWithSuffix(String x, String y) {
      String partX = GetNumberPart(x);
      String partY = GetNumberPart(y);
      // If either value has no leading digits, the number parts are compared as text, so "abc" and
      // "xyz" both become "" and compare equal.
      if (partX.Length == 0 || partY.Length == 0)
        return CompareText(partX, partY);

      try {
        int intX = Int32.Parse(partX);
        int intY = Int32.Parse(partY);

        // The suffix is ignored, so "12kB" and "12MB" are equal.
        if (intX == intY)
          return 0;
        return Comparer.Default.Compare(intX, intY);
      } catch {
        // Reached when a digit run is too long for an int, e.g. "99999999999".
        return CompareText(partX, partY);
      }
    }

    private int CompareDate(String x, String y) {
      try {
        DateTime dateX = DateTime.Parse(x);
        DateTime dateY = DateTime.Parse(y);
        return dateX.CompareTo(dateY);
      }
      catch {
        // If either string fails to parse as a date, both whole strings are compared as text.
        return CompareText(x, y);
      }
    }

    public int Compare(Object x, Object y) {
      if (Order == SortOrder.None)
        return 0;

      InfoTableItem itemX = (InfoTableItem)x;
      InfoTableItem itemY = (InfoTableItem)y;

      // Rows with fewer sub-items than SortColumn requires are compared as an empty string.
      String stringX = (itemX.SubItemCount > SortColumn) ? itemX[SortColumn] : "";
      String stringY = (itemY.SubItemCount > SortColumn) ? itemY[SortColumn] : "";

      int result;

      switch (ValueKind) {

        case InfoTableSorterValueKind.Date:
          result = CompareDate(stringX, stringY);
          break;

        case InfoTableSorterValueKind.Text:
          result = CompareText(stringX, stringY);
          break;

        case InfoTableSorterValueKind.NumberWithSuffix:
          result = CompareNumberWithSuffix(stringX, stringY);
          break;

        default:
          result = 0;
          break;
      }

      switch (Order) {
        case SortOrder.Ascending:
          return result;
        case SortOrder.Descending:
          // Descending negates the result.
          return -result;
        default:
          return 0;
      }
    }
  }
}
