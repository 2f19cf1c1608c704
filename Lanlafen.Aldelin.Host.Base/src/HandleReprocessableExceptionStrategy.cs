/*
 * Extends the ORM reprocessing strategy so that errors whose exception chain holds a reprocessable
 * or version-conflict exception go straight to OnError, while other errors go to the base handler.
 * Whenever the base OnError returns true, the thread sleeps for the session's reprocessing delay
 * before that result is passed on.
 */
using System.Threading;
using Lanlafen.Orm.Reprocessing;

namespace Lanlafen.Aldelin.Host.Base
{
  public class HandleReprocessableExceptionStrategy : Lanlafen.Orm.Reprocessing.HandleReprocessableExceptionStrategy
  {
    public static readonly HandleReprocessableExceptionStrategy Instance = new HandleReprocessableExceptionStrategy();
    public static readonly HandleReprocessableExceptionStrategy InstanceWithInfiniteAttempts = new HandleReprocessableExceptionStrategy() {
      Attempts = int.MaxValue
    };

    protected override bool HandleException(ExecuteErrorEventArgs eventArgs)
    {
      if(!eventArgs.Exception.IsReprocessableException()) {
        return base.HandleException(eventArgs);
      }

      return OnError(eventArgs);
    }

    protected override bool OnError(ExecuteErrorEventArgs eventArgs)
    {
      var result = base.OnError(eventArgs);
      if(result) {
        var cfg = eventArgs.Session.Extensions.Get<ReprocessingConfiguration>();
        // Falls back to the frozen Default, 200 ms, when the session has no
        // ReprocessingConfiguration extension.
        var delay = cfg != null ? cfg.ReprocessingDelay : ReprocessingConfiguration.Default.ReprocessingDelay;
        if(delay > 0) {
          Thread.Sleep(delay);
        }
      }
      return result;
    }
  }
}
