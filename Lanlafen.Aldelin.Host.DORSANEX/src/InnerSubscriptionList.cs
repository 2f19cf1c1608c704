/*
 * Holds the non-threshold subscriptions that share one event key, grouped by the state field each
 * one reads, under a reader-writer lock. Subscribe and Unsubscribe take the write lock.
 * HandleEventInfo takes the read lock, reads each field once from the event and lets every
 * subscription on that field decide whether to produce a value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Microsoft.Extensions.Logging;
using Lanlafen.DORSANEX.Contracts;
using Lanlafen.DORSANEX.EventManager;
using EventInfo = Lanlafen.DORSANEX.EventManager.EventInfo;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    internal class InnerSubscriptionList
    {
        private readonly ReaderWriterLockSlim sync = new ReaderWriterLockSlim();
        /// <summary>
        /// Keyed by state field name; a group is removed once its last subscription is
        /// unsubscribed.
        /// </summary>
        private readonly Dictionary<string, List<InternalSubscription>> subscriptionsByStateField =
            new Dictionary<string, List<InternalSubscription>>();

        public void Subscribe(IndicatorSimpleModel indicator, List<IIndicatorProvider> providers, ILogger<IndicatorSubscriptionService> logger)
        {
            sync.EnterWriteLock();

            try
            {
                if (!subscriptionsByStateField.TryGetValue(indicator.StateField, out var subscriptions))
                {
                    subscriptions = new List<InternalSubscription>();
                    subscriptionsByStateField[indicator.StateField] = subscriptions;
                }
                // No id check is made, so subscribing the same indicator twice adds two
                // subscriptions.
                subscriptions.Add(new InternalSubscription(indicator, providers, logger));
            }
            finally
            {
                sync.ExitWriteLock();
            }
        }

        public void Unsubscribe(IndicatorSimpleModel indicator)
        {
            sync.EnterWriteLock();

            try
            {
                if (subscriptionsByStateField.TryGetValue(indicator.StateField, out var subscriptions))
                {
                    // Only the first subscription with this id is removed and disposed.
                    var toDispose = subscriptions.FirstOrDefault(i => i.Id == indicator.Id);
                    if (toDispose != null)
                    {
                        subscriptions.Remove(toDispose);
                        toDispose.Dispose();
                    }

                    if (subscriptions.Count == 0)
                    {
                        subscriptionsByStateField.Remove(indicator.StateField);
                    }
                }
            }
            finally
            {
                sync.ExitWriteLock();
            }
        }

        /// <summary>
        /// Lazy iterator: on the first MoveNext the read lock is taken, all values are collected
        /// and the lock is released before any value is yielded to the caller.
        /// </summary>
        public IEnumerable<KeyValuePair<long, IndicatorValue>> HandleEventInfo(EventInfo eventInfo)
        {
            // Nothing here runs until the result is enumerated, and each new enumeration handles
            // the event again.
            var results = new List<KeyValuePair<long, IndicatorValue>>();
            sync.EnterReadLock();
            try
            {
                foreach (var (name, indicatorList) in subscriptionsByStateField)
                {
                    if (indicatorList.Count == 0)
                    {
                        continue;
                    }
                    object value;
                    // A reported error replaces every field's value with an EventValueException,
                    // so subscriptions receive the error as a value.
                    if (!string.IsNullOrEmpty(eventInfo.Error))
                    {
                        value = new EventValueException(eventInfo.Error);
                    }
                    else
                    {
                        try
                        {
                            value = eventInfo.GetFieldValue(name);
                        }
                        catch (Exception ex)
                        {
                            // A failed field read is passed on as the value instead of being
                            // thrown, so one bad field does not stop the others.
                            value = ex;
                        }
                    }

                    foreach (var indicator in indicatorList)
                    {
                        // TryHandle decides whether this reading yields a new indicator value.
                        // Only those values are returned, tagged with the indicator id.
                        if (indicator.TryHandle(value, eventInfo.TimeStamp, out var indicatorValue))
                        {
                            results.Add(new KeyValuePair<long, IndicatorValue>(indicator.Id, indicatorValue));
                        }
                    }
                }
            }
            finally
            {
                sync.ExitReadLock();
            }

            foreach (var result in results)
            {
                yield return result;
            }
        }
    }
}
