using DORSANEX.Core.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  /// <summary>
  /// Dimension unit input model
  /// </summary>
  public interface IMeasureUnitInputModel : IIdContainer
  {
    /// <summary>
    /// Dimension unit name
    /// </summary>
    public string Name { get; set; }

    /// <summary>
    /// Dimension unit symbol
    /// </summary>
    public string Symbol { get; set; }

    /// <summary>
    /// Conversion ratio based on the main dimension unit
    /// </summary>
    public decimal Ratio { get; set; }

    /// <summary>
    /// Indicates that unit is a main unit
    /// </summary>
    public bool IsMain { get; set; }

    /// <summary>
    /// Measure Id
    /// </summary>
    public long MeasureId { get; set; }
  }
}
