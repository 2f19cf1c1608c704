/*
 * Broadcasts a running counter through an Rx Subject: each Notify pushes 0, 1, 2, and so on to the
 * current subscribers.
 */
using System;
using System.Reactive.Subjects;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class NotificationMessageSignalRNotifier
    {
        private readonly Subject<int> subject = new Subject<int>();

        public IDisposable Subscribe(Action<int> action)
        {
            // Disposing the returned handle ends the subscription; earlier values are not
            // replayed.
            return subject.Subscribe(action);
        }

        private int count = 0;

        public void Notify()
        {
            subject.OnNext(count++);
        }
    }
}
