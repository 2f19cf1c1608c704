/*
 * Pairs an indicator id with a decimal value that may be absent.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX
{
  public class Nominal
  {
    public long IndicatorId { get; set; }

    /// <summary>
    /// Null means no value, which is distinct from zero.
    /// </summary>
    public decimal? Value { get; set; }
  }
}
