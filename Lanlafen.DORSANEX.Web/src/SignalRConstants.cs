/*
 * Path strings for three SignalR hub endpoints, each beginning with a slash.
 */
namespace Lanlafen.DORSANEX.Web
{
  public static class SignalRConstants {
    public const string DorsanexHub = "/dorsanexHub";
    public const string OperatorHub = "/operatorHub";
    public const string SignalRHub = "/signalr";
  }
}
