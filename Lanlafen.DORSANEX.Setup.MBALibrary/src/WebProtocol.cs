/*
 * Two members, Http = 0 and Https = 1, so the default value is Http.
 */
namespace Lanlafen.DORSANEX.Setup.MBALibrary
{
  public enum WebProtocol
  {
    Http,
    Https
  }
}
