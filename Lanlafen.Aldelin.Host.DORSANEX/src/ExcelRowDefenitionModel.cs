/*
 * Holds settings for data rows, of which only the height exists.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX
{
  public class ExcelRowDefenitionModel
  {
    public double Height { get; set; }
  }
}
