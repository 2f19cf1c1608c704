/*
 * Callback through which code hands an exception to a handler.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public interface IExceptionInvoker
    {
        void OnException(System.Exception data);
    }
}
