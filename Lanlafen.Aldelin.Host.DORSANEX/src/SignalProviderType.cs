/*
 * ByServerStateName is implicitly 0, so it is the default; ByRecordType is 1.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX
{
  public enum SignalProviderType
  {
    ByServerStateName,

    ByRecordType
  }
}
