/*
 * Packs a border style for each of four cell sides into one int, each side in its own 6-bit field
 * with its CellBorderType stored one bit above the field's start.
 */
using System.Collections.Generic;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  public static class BorderExtensions
  {
    /// <summary>
    /// Field offset per side; any side not listed here makes both methods throw
    /// KeyNotFoundException.
    /// </summary>
    private static Dictionary<Excel.CellBorder, int> borderShifts = new Dictionary<Excel.CellBorder, int>
    {
      { Excel.CellBorder.Left, 0 },
      { Excel.CellBorder.Top, 6 },
      { Excel.CellBorder.Right, 12 },
      { Excel.CellBorder.Bottom, 18 }
    };

    public static Excel.CellBorderType GetStyle(this Excel.CellBorder source, Excel.CellBorder border)
    {
      return (Excel.CellBorderType)((((int)source) >> borderShifts[border] & 0b111111) >> 1);
    }

    public static Excel.CellBorder With(this Excel.CellBorder original, Excel.CellBorder border, Excel.CellBorderType borderType)
    {
      var s = borderShifts[border];
      int mask = ~(0b111111 << s);
      // A type of 0 clears the side's field; otherwise the type part goes one bit higher, e.g.
      // type 2 on Top is stored as 2 << 7 and GetStyle reads it back as 2.
      int bits = borderType == 0 ? 0 : ((int)border | ((int)borderType) << (s + 1));
      return (Excel.CellBorder)(((int)original & mask) | bits);
    }

    public static Excel.CellBorder With(this Excel.CellBorder original, Excel.CellBorder border)
    {
      return original.With(border, Excel.CellBorderType.Thin);
    }
  }
}
