/*
 * Describes a cell style as optional settings where null means unset. Merge overlays one style on
 * another, and Clone makes an independent copy for the With* helpers. Equals and GetHashCode
 * compare every setting, so equal styles can be matched, for instance as dictionary keys. Changing
 * a property after an instance is used as a key changes its hash.
 */
using System;
using DocumentFormat.OpenXml.Spreadsheet;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  public class ExcelCellStyleDefinitionModel : ICloneable
  {
    /// <summary>
    /// One shared mutable instance; change copies of it, not it.
    /// </summary>
    public static ExcelCellStyleDefinitionModel Default = new ExcelCellStyleDefinitionModel();

    /// <summary>
    /// Only Clone and Merge set this, and both copy existing values, so every instance reports 11.
    /// </summary>
    public int FontSize { get; private set; } = 11;

    public VerticalAlignmentValues? VerticalAlignment { get; set; }

    public HorizontalAlignmentValues? HorizontalAlignment { get; set; }

    public string Format { get; set; }

    public bool? WordWrap { get; set; }

    public bool? Bold { get; set; }
    
    public bool? Italic { get; set; }

    public string FontColor { get; set; }

    public string FillColor { get; set; }

    public string BorderColor { get; set; }

    public Excel.CellBorder? Border { get; set; }

    public object Clone()
    {
      return new ExcelCellStyleDefinitionModel
      {
        VerticalAlignment = VerticalAlignment,
        HorizontalAlignment = HorizontalAlignment,
        FontSize = FontSize,
        Format = Format,
        WordWrap = WordWrap,
        Bold = Bold,
        Italic = Italic,
        FontColor = FontColor,
        FillColor = FillColor,
        BorderColor = BorderColor,
        Border = Border
      };
    }

    /// <summary>
    /// Settings from model win where set; otherwise this instance's value stays. For example, this
    /// Bold = true and model Bold = null gives Bold true. FontSize is not nullable and always comes
    /// from model. Neither input is changed.
    /// </summary>
    public ExcelCellStyleDefinitionModel Merge(ExcelCellStyleDefinitionModel model)
    {
      var result = new ExcelCellStyleDefinitionModel();
      result.VerticalAlignment = model.VerticalAlignment ?? VerticalAlignment;
      result.HorizontalAlignment = model.HorizontalAlignment ?? HorizontalAlignment;
      result.FontSize = model.FontSize;
      result.Format = model.Format ?? Format;
      result.WordWrap = model.WordWrap ?? WordWrap;
      result.Bold = model.Bold ?? Bold;
      result.Italic = model.Italic ?? Italic;
      result.FontColor = model.FontColor ?? FontColor;
      result.FillColor = model.FillColor ?? FillColor;
      result.BorderColor = model.BorderColor ?? BorderColor;
      result.Border = model.Border ?? Border;
      return result;
    }

    public override bool Equals(object obj)
    {
      // Strings compare by ordinal value, so colour codes that differ only in case count as
      // different styles.
      if (obj is ExcelCellStyleDefinitionModel model)
        return model.VerticalAlignment == VerticalAlignment
            && model.HorizontalAlignment == HorizontalAlignment
            && model.FontSize == FontSize
            && model.Format == Format
            && model.WordWrap == WordWrap
            && model.Bold == Bold
            && model.Italic == Italic
            && model.FontColor == FontColor
            && model.FillColor == FillColor
            && model.BorderColor == BorderColor
            && model.Border == Border;
      return false;
    }

    public override int GetHashCode()
    {
      var hashCode = new HashCode();
      hashCode.Add(VerticalAlignment);
      hashCode.Add(HorizontalAlignment);
      hashCode.Add(FontSize);
      hashCode.Add(Format);
      hashCode.Add(WordWrap);
      hashCode.Add(Bold);
      hashCode.Add(Italic);
      hashCode.Add(FontColor);
      hashCode.Add(FillColor);
      hashCode.Add(BorderColor);
      hashCode.Add(Border);
      return hashCode.ToHashCode();
    }
  }
}
