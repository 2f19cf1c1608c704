/*
 * Extension helpers for Rx observables. Every SubscribeSafe overload ends in the one that wraps
 * each item's action in try/catch, so a TException from the action goes to a handler instead of
 * propagating out of OnNext. The logger overloads log the failing value together with the stack of
 * the subscribing call. WithoutErrors and WithDriverId filter events by their Error text or
 * DriverIdentifier.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reactive.Linq;
using Microsoft.Extensions.Logging;
using Lanlafen.DORSANEX.EventManager;

namespace DORSANEX.Adapter.Contracts
{
    public static class ObservableExtensions
    {
        public static IDisposable SubscribeSafe<T>(
            this IObservable<T> source, 
            Action<T> action,
            Action<T, Exception> exceptionHandler) 
            => source.SubscribeSafe<T, Exception>(action, exceptionHandler);
        
        public static IDisposable SubscribeSafe<T>(
            this IObservable<T> source, 
            Action<T> action, 
            ILogger logger)
            => source.SubscribeSafe<T, Exception>(action, logger);
        
        
        public static IDisposable SubscribeSafe<T, TException>(
            this IObservable<T> source,
            Action<T> action,
            ILogger logger)
            where TException : Exception
        {
            // The stack is captured at subscribe time, so the log shows where the subscription was
            // made, not where the value was produced.
            string subscriberStack = new StackTrace().ToString();

            return source.SubscribeSafe<T, TException>(
                action, 
                (x, ex) =>
                {
                    logger.LogError(ex,
                        $"Exception in subscriber of IObservable. \nEvent value:\n\t{x}\nSubscription stack:\n{subscriberStack}");
                });
        }
        
        /// <summary>
        /// Exceptions that are not TException still propagate from the action.
        /// </summary>
        public static IDisposable SubscribeSafe<T, TException>(
            this IObservable<T> source,
            Action<T> action,
            Action<T, TException> exceptionHandler) 
            where TException : Exception
            =>
                source.Subscribe(x =>
                {
                    try
                    {
                        action(x);
                    }
                    catch (TException ex)
                    {
                        exceptionHandler(x, ex);
                    }
                });

        /// <summary>
        /// Both null and empty Error values pass the filter.
        /// </summary>
        public static IObservable<ObjectChanged<T>> WithoutErrors<T>(
            this IObservable<ObjectChanged<T>> source)
            where T : EventInfo 
            =>
            source.Where(x => string.IsNullOrEmpty(x.NewValue.Error));

        public static IObservable<ObjectChanged<T>> WithDriverId<T>(
            this IObservable<ObjectChanged<T>> source,
            Guid driverId) where T : ILighweightEventInfo
            =>
            source.Where(x => x.NewValue.DriverIdentifier == driverId);

        public static IObservable<T> WithDriverId<T>(
            this IObservable<T> source,
            Guid driverId) where T : ILighweightEventInfo
            =>
            source.Where(x => x.DriverIdentifier == driverId);

        public static IEnumerable<T> WithDriverId<T>(
            this IEnumerable<T> source,
            Guid driverId) where T : ILighweightEventInfo
            =>
                source.Where(x => x.DriverIdentifier == driverId);
    }
}
