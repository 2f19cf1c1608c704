/*
 * Atomically counts TryAcquire calls, so the first caller gets true and the callers after it get
 * false.
 */
using System.Threading;

namespace DORSANEX.Core.Threading;

public class BooleanLock
{
    private int locker;

    public bool TryAcquire()
    {
       return Interlocked.Increment(ref locker) == 1;
    }

}
