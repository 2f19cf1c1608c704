/*
 * Extends the ORM's reprocessing strategy so that any exception whose inner-exception chain holds
 * a ReprocessableException or VersionConflictException goes straight to OnError, and whenever the
 * base OnError chooses to reprocess, the calling thread sleeps before the retry.
 */
using System;
using System.Threading;
using Lanlafen.Orm.Reprocessing;

namespace DORSANEX.CommonServices.SessionExecutor
{
  internal class HandleReprocessableExceptionStrategy: Lanlafen.Orm.Reprocessing.HandleReprocessableExceptionStrategy
  {
    public static readonly HandleReprocessableExceptionStrategy Instance = new HandleReprocessableExceptionStrategy();

    protected override bool HandleException(ExecuteErrorEventArgs eventArgs)
    {
      if (eventArgs.Exception.IsReprocessableException()) {
        return OnError(eventArgs);
      }
      return base.HandleException(eventArgs);
    }

    protected override bool OnError(ExecuteErrorEventArgs eventArgs)
    {
      var shouldReprocess = base.OnError(eventArgs);
      if (shouldReprocess) {
        // Falls back to the frozen Default configuration, 200 ms, when the session has no
        // ReprocessingConfiguration; a delay of zero or less skips the sleep.
        var delay = eventArgs.Session.Extensions.Get<ReprocessingConfiguration>()?.ReprocessingDelay ?? ReprocessingConfiguration.Default.ReprocessingDelay;
        if (delay > 0) {
          Thread.Sleep(delay);
        }
      }
      return shouldReprocess;
    }
  }
}
