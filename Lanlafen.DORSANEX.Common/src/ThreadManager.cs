/*
 * Creates an unstarted, named background thread for the action; the thread does not keep the
 * process alive.
 */
using System;
using System.Threading;

namespace Lanlafen.DORSANEX.Common;

public class ThreadManager
{
    public static Thread CreateThread(Action action, string threadName) =>
        new(() => { action.Invoke(); })
        {
            IsBackground = true,
            Name = threadName
        };
}
