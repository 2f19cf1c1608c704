/*
 * Declares a callback that passes an equipment's message event to a client id.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public interface IDashboardMessagesInvoker
    {
        void OnMessagesChanged(string clientId, long equipmentId, MessageEventModel data);
    }
}
