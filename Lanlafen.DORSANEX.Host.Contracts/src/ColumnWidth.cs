/*
 * Pairs a column's integer width value with the ColumnWidthType that qualifies it.
 */
namespace Lanlafen.DORSANEX.Host.Contracts;

public class ColumnWidth
{
  public int Value { get; set; }
  public ColumnWidthType Type { get; set; }
}
