/*
 * Owns one worker thread whose body is the subclass's Do and moves it through the Idle, Running
 * and Stopped states. Start and Stop are serialized by a lock, and StopEvent is the signal Do must
 * watch in order to return.
 */
using System;
using System.Threading;
using Microsoft.Extensions.Logging;

namespace Lanlafen.DORSANEX.Common
{
    /// <summary>
    ///     A processor that implements cyclic repetition of a certain action in a separate thread.
    /// </summary>
    public abstract class ProcessorBase : IProcessor
    {
        private readonly ILogger logger;
        private readonly object startStopSync = new object();
        protected readonly ManualResetEvent StopEvent = new ManualResetEvent(false);
        private readonly Thread thread;

        private ProcessorState state;

        public ProcessorBase(Func<Action, Thread> threadFactory, ILogger logger)
        {
            this.logger = logger ?? throw new ArgumentNullException(nameof(logger));
            // The thread is created here but not started; Do runs only after Start.
            thread = threadFactory.Invoke(Do);
        }

        public ProcessorState State => state;

        public void Start()
        {
            lock (startStopSync)
            {
                // Start is allowed only from Idle, the default state; any other state throws.
                if (state != ProcessorState.Idle)
                    throw new InvalidOperationException();

                StopEvent.Reset();
                thread.Start();
                state = ProcessorState.Running;
            }

            // The hooks run outside the lock, after the state has changed.
            OnStart();
        }

        public void Stop()
        {
            lock (startStopSync)
            {
                if (state != ProcessorState.Running)
                    throw new InvalidOperationException();

                StopEvent.Set();
                // Join blocks until Do returns, so Do must exit once StopEvent is set or Stop
                // never completes. Stopped is final, since Start accepts only Idle.
                thread.Join();
                StopEvent.Dispose();
                state = ProcessorState.Stopped;
            }

            OnStop();
        }

        protected virtual void OnStart()
        {
        }

        protected virtual void OnStop()
        {
        }

        protected abstract void Do();
    }
}
