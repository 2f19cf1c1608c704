/*
 * Turns a zero-based index into a spreadsheet column name, such as 0 to A and 26 to AA; negative
 * indexes throw.
 */
using System;

namespace Lanlafen.Aldelin.Host.DORSANEX.Excel
{
  public static class ColumnHelper
  {
    public static string GetColumnNameByIndex(int index)
    {
      if (index < 0)
        throw new ArgumentOutOfRangeException(nameof(index));

      string columnName = string.Empty;
      const int singleColumnBase = 26;
      while (true)
      {
        int remainder = index % singleColumnBase;

        char charByColumnNumber = (char)('A' + remainder);
        columnName = charByColumnNumber.ToString() + columnName;

        index = (index - remainder) / singleColumnBase;

        if (index == 0)
          break;

        // The decrement makes the letter digits bijective: for 26 the quotient 1 becomes 0, which
        // gives the leading A of AA.
        --index;
      }

      return columnName;


    }

  }
}
