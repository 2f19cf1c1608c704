/*
 * Payload for a single indicator reading: the indicator id, when the reading was taken and the raw
 * value as an untyped object.
 */
using Lanlafen.Aldelin.Host.DORSANEX.Adapter;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class IndicatorValueChangedResponse
{
  public required long Id { get; set; }

  public required DateTimeOffset Timestamp { get; set; }

  public required object Value { get; set; }
}
