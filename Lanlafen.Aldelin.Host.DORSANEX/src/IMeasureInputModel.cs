/*
 * Input model with an id, a name and an array of unit input models.
 */
using DORSANEX.Core.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  /// <summary>
  /// Measure Input Model
  /// </summary>
  public interface IMeasureInputModel : IIdContainer
  {
    string Name { get; set; }

    MeasureUnitInputModel[] MeasureUnits { get; set; }
  }
}
