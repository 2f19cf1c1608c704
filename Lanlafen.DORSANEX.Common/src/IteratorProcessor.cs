/*
 * Runs an action repeatedly on a dedicated named thread, pausing for the timeout before each run,
 * until the processor is stopped.
 */
using System;
using DORSANEX.Core.Logging;
using Microsoft.Extensions.Logging;

namespace Lanlafen.DORSANEX.Common
{
    public class IteratorProcessor : ProcessorBase
    {
        private readonly ILogger logger;
        private readonly LogScope logScope;
        private readonly TimeSpan timeout;
        private readonly Action action;

        public IteratorProcessor(string name, TimeSpan timeout, Action action,
                                 ILogger logger, LogScope logScope = null)
           : base(x => ThreadManager.CreateThread(x, name), logger)
        {
            this.logger = logger ?? throw new ArgumentNullException(nameof(logger));
            this.logScope = logScope;
            this.timeout = timeout;
            this.action = action ?? throw new ArgumentNullException(nameof(action));
        }

        protected override void Do()
        {
            using (logger.BeginScopeWith(logScope))
            {
                // WaitOne returns true once Stop sets the event, which ends the loop; otherwise it
                // times out and the action runs, so the first run happens only after one full
                // timeout.
                while (!StopEvent.WaitOne(timeout))
                    try
                    {
                        action.Invoke();
                    }
                    catch (Exception exc)
                    {
                        // Exceptions are logged and swallowed so that one failing run does not end
                        // the loop.
                        logger.LogError(exc, exc.Message);
                    }
            }
        }
    }
}
