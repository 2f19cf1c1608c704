/*
 * Colormap in JSON form with lowercase keys; ValueRangeFactory stores the output of
 * SerializeToString as the entity's text, and ValueRangeMapper parses it back.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class ValueRangeColormapModel
{
  [JsonProperty("colors")]
  public IList<string> Colors { get; set; }

  [JsonProperty("boundaries")]
  public IList<ValueRangeColormapBoundaryModel> Boundaries { get; set; }

  public string SerializeToString() => JsonConvert.SerializeObject(this);
}
