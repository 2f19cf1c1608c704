/*
 * Fluent setters that fill an Open XML CellFormat in place and return the same instance so calls
 * chain. A null argument leaves the matching setting as it is. A value sets the id or alignment,
 * and for the id-based settings it also turns on the matching Apply flag so the stylesheet entry
 * takes effect.
 */
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Spreadsheet;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  public static class CellFormatExtensions
  {
    public static CellFormat WithNumberFormat(this CellFormat style, uint? numberFormatId)
    {
      if (numberFormatId != null)
      {
        style.ApplyNumberFormat = true;
        style.NumberFormatId = numberFormatId.Value;
      }
      return style;
    }

    public static CellFormat WithFont(this CellFormat style, uint? fontId)
    {
      if (fontId != null)
      {
        style.ApplyFont = true;
        style.FontId = fontId.Value;
      }
      return style;
    }

    public static CellFormat WithWordWrap(this CellFormat style, bool? wordWrap)
    {
      // Unlike the other setters, null has an effect here when an Alignment already exists: it
      // clears WrapText back to unset. With no Alignment, null changes nothing.
      if (wordWrap != null || wordWrap == null && style.Alignment != null)
      {
        if (style.Alignment == null)
          style.Alignment = new Alignment();
        style.Alignment.WrapText = wordWrap.HasValue ? (BooleanValue)wordWrap.Value : null;
      }
      return style;
    }

    public static CellFormat WithVerticalAligment(this CellFormat style, VerticalAlignmentValues? alignment)
    {
      if (alignment != null)
      {
        if (style.Alignment == null)
          style.Alignment = new Alignment();
        style.Alignment.Vertical = alignment.Value;
      }
      return style;
    }

    public static CellFormat WithHorisontalAligment(this CellFormat style, HorizontalAlignmentValues? alignment)
    {
      if (alignment != null)
      {
        if (style.Alignment == null)
          style.Alignment = new Alignment();
        style.Alignment.Horizontal = alignment.Value;
      }
      return style;
    }

    /// <summary>
    /// fillId is an index into the stylesheet's fill list, so the colour must already be registered
    /// there.
    /// </summary>
    public static CellFormat WithBackgroundColor(this CellFormat style, uint? fillId)
    {
      if (fillId != null)
      {
        style.ApplyFill = true;
        style.FillId = fillId.Value;
      }
      return style;
    }

    public static CellFormat WithBorder(this CellFormat style, uint? borderId)
    {
      if (borderId != null)
      {
        style.ApplyBorder = true;
        style.BorderId = borderId.Value;
      }
      return style;
    }
  }
}
