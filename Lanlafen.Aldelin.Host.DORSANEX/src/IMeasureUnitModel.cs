namespace Lanlafen.Aldelin.Host.DORSANEX
{
  /// <summary>
  /// Dimension unit view model
  /// </summary>
  public interface IMeasureUnitModel : IModelWithId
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
    /// Dimension Id
    /// </summary>
    public long MeasureId { get; set; }

    /// <summary>
    /// Dimension name
    /// </summary>
    public string MeasureName { get; set; }
  }
}
