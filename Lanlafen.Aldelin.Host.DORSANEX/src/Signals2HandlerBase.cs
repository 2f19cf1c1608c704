/*
 * Base class for handler scripts: it holds an Id and a settable CancellationToken and leaves
 * SignalHandleAsync, which receives each signal, to the script; Dispose does nothing unless
 * overridden.
 */
using System.Threading;
using System.Threading.Tasks;

namespace Lanlafen.Aldelin.Host.DORSANEX;
public abstract class Signals2HandlerBase : ISignals2HandlerBase
{
    public long Id { get; set; }
    public virtual void Dispose() {}

    public CancellationToken CancellationToken { get; set; }
    public abstract Task SignalHandleAsync(Signals2ScriptEventArgs args);
}
