/*
 * A Signals2 script whose handler runs asynchronously on the event arguments it is given.
 */
using System.Threading.Tasks;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public interface ISignals2HandlerBase: ISignals2ScriptBase
    {
        Task SignalHandleAsync(Signals2ScriptEventArgs args);
    }
}
