namespace Lanlafen.Aldelin.Host.DORSANEX
{
  /// <summary>
  /// Dimension reference view model
  /// </summary>
  public interface IMeasureModel : IModelWithId
  {
    /// <summary>
    /// Dimension name
    /// </summary>
    string Name { get; set; }

    /// <summary>
    /// Main dimension unit
    /// </summary>
    MeasureUnitViewModel MainMeasureUnit { get; set; }

    /// <summary>
    /// Dimension units
    /// </summary>
    IEnumerable<MeasureUnitViewModel> MeasureUnits { get; set; }
  }
}
