/*
 * One colormap boundary in JSON form: a numeric value plus the side that includes it, with
 * Includes listing the two side strings.
 */
using Newtonsoft.Json;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class ValueRangeColormapBoundaryModel
{
  public static class Includes
  {
    public static string Left = "left";

    public static string Right = "right";
  }

  [JsonProperty("value")]
  public double Value { get; set; }

  [JsonProperty("include")]
  public string Include { get; set; }
}
