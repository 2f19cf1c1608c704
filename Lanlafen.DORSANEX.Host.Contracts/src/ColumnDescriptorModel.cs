/*
 * Settable data holders describing one grid column: its bound field, caption, value kind, width
 * and filter flag.
 */
namespace Lanlafen.DORSANEX.Host.Contracts;

public class ColumnDescriptorModel
{
  public string DataField { get; set; }
  public string Caption { get; set; }
  public ColumnDataType DataType { get; set; }
  public ColumnWidth Width { get; set; }
  public bool AllowFiltering { get; set; }
}

public enum ColumnDataType
{
    String,
    Number,
    Date,
    Boolean,
    Object,
    DateTime
}

/// <summary>
/// Qualifies the integer Value held alongside it in ColumnWidth.
/// </summary>
public enum ColumnWidthType
{
    Fill,
    Auto,
    Pixel,
    Percent
}
