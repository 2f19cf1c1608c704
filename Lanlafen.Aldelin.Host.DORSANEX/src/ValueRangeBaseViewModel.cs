/*
 * Shared read shape of a value range: its id, its name, its parsed colormap and its numeric Min
 * and Max bounds.
 */
using Lanlafen.DORSANEX.Host.Contracts;
using IIdContainer = DORSANEX.Core.Contracts.IIdContainer;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class ValueRangeBaseViewModel : IIdContainer, IValueRangeModel, IModelWithId
{
  public long Id { get; set; }

  public string Name { get; set; }

  public ValueRangeColormapModel Colormap { get; set; }

  public double Min { get; set; }

  public double Max { get; set; }
}
