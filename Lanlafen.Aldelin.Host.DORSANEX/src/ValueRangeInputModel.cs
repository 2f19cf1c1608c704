/*
 * Input a client sends to create or update a value range; the colormap arrives as an object, which
 * the factory serializes.
 */
using Lanlafen.DORSANEX.Host.Contracts;
using IIdContainer = DORSANEX.Core.Contracts.IIdContainer;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class ValueRangeInputModel : IValueRangeInputModel, IIdContainer, IExtraFieldsModel
{
  public long Id { get; set; }

  public string Name { get; set; }

  public ValueRangeColormapModel Colormap { get; set; }

  public double Min { get; set; }

  public double Max { get; set; }

  public Dictionary<string, object> ExtraFields { get; set; } = [];
}
