/*
 * Declares a callback that passes an indicator's untyped data to a client id.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public interface IDashboardIndicatorInvoker
    {
        void OnIndicatorChanged(string clientId, long indicatorId, object data);
    }
}
