/*
 * Fluent helpers for ExcelCellStyleDefinitionModel come in two kinds: Add* methods change the
 * given instance and return it, while With* methods change only a clone and leave the original
 * untouched. Use With* on shared instances such as ExcelCellStyleDefinitionModel.Default, because
 * Add* on them alters every holder of that object.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX
{
  public static class CellStyleExtensions
  {
    public static ExcelCellStyleDefinitionModel AddFillColor(this ExcelCellStyleDefinitionModel original, string color)
    {
      original.FillColor = color;
      return original;
    }

    public static ExcelCellStyleDefinitionModel AddBorder(this ExcelCellStyleDefinitionModel original, Excel.CellBorder border)
    {
      // An unset Border starts from the zero value, so sides accumulate: AddBorder(Left) then
      // AddBorder(Top) keeps both, each Thin.
      original.Border = original.Border.GetValueOrDefault().With(border);
      return original;
    }

    public static ExcelCellStyleDefinitionModel AddBorder(this ExcelCellStyleDefinitionModel original, Excel.CellBorder border, Excel.CellBorderType borderType)
    {
      original.Border = original.Border.GetValueOrDefault().With(border, borderType);
      return original;
    }

    public static ExcelCellStyleDefinitionModel AddWordWrap(this ExcelCellStyleDefinitionModel original)
    {
      original.WordWrap = true;
      return original;
    }

    /// <summary>
    /// bold defaults to true; passing false stores false rather than null, so a later Merge lets it
    /// override a true underneath.
    /// </summary>
    public static ExcelCellStyleDefinitionModel WithBold(this ExcelCellStyleDefinitionModel original, bool bold = true)
    {
      var style = (ExcelCellStyleDefinitionModel)original.Clone();
      style.Bold = bold;
      return style;
    }

    public static ExcelCellStyleDefinitionModel WithFillColor(this ExcelCellStyleDefinitionModel original, string color)
    {
      var style = (ExcelCellStyleDefinitionModel)original.Clone();
      style.FillColor = color;
      return style;
    }

    public static ExcelCellStyleDefinitionModel WithBorder(this ExcelCellStyleDefinitionModel original, Excel.CellBorder border)
    {
      var style = (ExcelCellStyleDefinitionModel)original.Clone();
      // Replaces the whole packed value and drops any sides already set, whereas AddBorder merges
      // in one side.
      style.Border = border;
      return style;
    }

    public static ExcelCellStyleDefinitionModel WithWordWrap(this ExcelCellStyleDefinitionModel original)
    {
      var style = (ExcelCellStyleDefinitionModel)original.Clone();
      style.WordWrap = true;
      return style;
    }

    public static ExcelCellStyleDefinitionModel WithFormat(this ExcelCellStyleDefinitionModel original, string format)
    {
      var style = (ExcelCellStyleDefinitionModel)original.Clone();
      style.Format = format;
      return style;
    }
  }
}
