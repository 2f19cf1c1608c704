/*
 * Atomic counter: TryAcquire returns true only when its increment reaches one.
 */
using System.Threading;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class BooleanLock
{
    private int locker;

    public bool TryAcquire()
    {
        return Interlocked.Increment(ref locker) == 1;
    }
}
