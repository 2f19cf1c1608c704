/*
 * Pairs a time range with a data callback and an optional completion callback. Notify cuts each
 * incoming frame down to that range and forwards only the part that is not empty. A null data
 * callback throws ArgumentNullException, and a missing completion callback becomes a no-op.
 */
#nullable enable

using System;

namespace DORSANEX.Kpi.Runtime.Dataflow.Primitives
{
    public class Subscription<T, TD> where TD : DataFrame<T>
    {
        private readonly Action<TD> callback;
        private readonly Action callbackComplete;

        public Subscription(Range<T> range, Action<TD> callback, Action? callbackComplete = null, bool valuesRequired = true)
        {
            this.callback = callback ?? throw new ArgumentNullException(nameof(callback));
            this.callbackComplete = callbackComplete ?? (() => { });
            this.Range = range;
            this.ValuesRequired = valuesRequired;
        }

        public Range<T> Range { get; }

        public bool ValuesRequired { get; }

        public void Notify(TD dataFrame, ITimescaleOperations<T, TD> timescaleOperations)
        {
            var d = timescaleOperations.Intersect(Range, dataFrame);
            // Emptiness is tested by reference, so Intersect must return the exact Empty instance
            // when nothing overlaps, or the callback receives an empty frame.
            if (ReferenceEquals(d, timescaleOperations.Empty))
            {
                return;
            }

            this.callback(d);
        }

        internal void Complete()
        {
            this.callbackComplete?.Invoke();
        }
    }
}
