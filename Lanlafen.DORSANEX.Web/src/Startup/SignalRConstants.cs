/*
 * Paths at which WebApplicationExtensions maps the three SignalR hubs.
 */
namespace Lanlafen.DORSANEX.Web.Startup;

public static class SignalRConstants
{
    public const string DorsanexHub = "/dorsanexHub";
    public const string OperatorHub = "/operatorHub";
    public const string SignalRHub = "/signalr";
}
