/*
 * Defines one column of a table built from items of type T: where it goes, its header text, width
 * and visibility, how to read a cell value and a cache value from an item, a per-item style and a
 * merge index. Bold, Format and WrapText read and write a private style object that GetStyle
 * returns, so changes made through either route show up in the other. The Add* methods set one
 * setting and return the same instance for chaining.
 */
using System;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  public class ExcelColumnDefenitionModel<T> where T : class
  {
    private readonly ExcelCellStyleDefinitionModel columnStyle = new ExcelCellStyleDefinitionModel();

    public string ColumnAddress { get; set; }
    public string ColumnName { get; set; }
    /// <summary>
    /// NaN marks the width as not set.
    /// </summary>
    public double Width { get; set; } = Double.NaN;
    public bool Hidden { get; set; }
    public bool MergeColumnCells { get; set; }
    public bool MergeColumnCellsLevel2 { get; set; }

    public bool Bold
    {
      // An unset Bold reads as false, and the same applies to WrapText.
      get => columnStyle.Bold.GetValueOrDefault();
      set => columnStyle.Bold = value;
    }

    public string Format
    {
      get => columnStyle.Format;
      set => columnStyle.Format = value;
    }

    public bool WrapText
    {
      get => columnStyle.WordWrap.GetValueOrDefault();
      set => columnStyle.WordWrap = value;
    }

    public Func<T, object> ValueFunc { get; set; }
    public Func<T, object> CacheFunc { get; set; }

    [Obsolete]
    public bool CalcCellStyles { get; set; }

    public ExcelCellStyleDefinitionModel HeaderCellStyle { get; set; }

    public Func<T, ExcelCellStyleDefinitionModel> GetCellStyle { get; set; }

    public Func<T, long?> GetMergeIndex { get; set; }

    public ExcelCellStyleDefinitionModel GetStyle() => columnStyle;

    /// <summary>
    /// Returns null when no ValueFunc is set.
    /// </summary>
    public object GetValue(T item) => ValueFunc?.Invoke(item);

    public object GetCacheValue(T item) => CacheFunc?.Invoke(item);

    public ExcelColumnDefenitionModel(string columnAddress, string columnName)
    {
      // Null becomes an empty string and surrounding spaces are dropped, so neither name is null
      // right after construction.
      ColumnAddress = (columnAddress ?? string.Empty).Trim();
      ColumnName = (columnName ?? string.Empty).Trim();
    }

    public ExcelColumnDefenitionModel(string columnAddress, string columnName, Func<T, object> valueFunc, Func<T, object> cacheFunc) : this(columnAddress, columnName)
    {
      ValueFunc = valueFunc;
      CacheFunc = cacheFunc;
    }
    /// <summary>
    /// The last parameter is ignored; the call is forwarded to the five-parameter constructor.
    /// </summary>
    [Obsolete("Backward compatibility")]
    public ExcelColumnDefenitionModel(string columnAddress, string columnName, Func<T, object> valueFunc, bool mergeColumnCells, bool mergeColumnCellsLevel2, bool a) : this(columnAddress, columnName, valueFunc, mergeColumnCells, mergeColumnCellsLevel2)
    {
    }

    public ExcelColumnDefenitionModel(string columnAddress, string columnName, Func<T, object> valueFunc, bool mergeColumnCells = false, bool mergeColumnCellsLevel2 = false) : this(columnAddress, columnName)
    {
      ValueFunc = valueFunc;
      MergeColumnCells = mergeColumnCells;
      MergeColumnCellsLevel2 = mergeColumnCellsLevel2;
    }

    public ExcelColumnDefenitionModel<T> AddWidth(double width)
    {
      Width = width;
      return this;
    }

    public ExcelColumnDefenitionModel<T> AddCellStyle(Func<T, ExcelCellStyleDefinitionModel> styleFunc)
    {
      GetCellStyle = styleFunc;
      return this;
    }

    public ExcelColumnDefenitionModel<T> AddFormat(string format)
    {
      Format = format;
      return this;
    }

    public ExcelColumnDefenitionModel<T> AddWordWrap()
    {
      WrapText = true;
      return this;
    }
  }
}
