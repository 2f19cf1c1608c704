/*
 * Four kinds of UDP parser result item: null, exception, value type, other.
 */
namespace Lanlafen.DORSANEX.DorsanexClient
{
  public enum UdpParserResultItemType
  {
    Null,
    Exception,
    ValueType,
    Other
  }
}
