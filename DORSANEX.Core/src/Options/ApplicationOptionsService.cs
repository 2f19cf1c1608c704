/*
 * Serves the current options value from a provider and creates defaults on first access. Writes to
 * the provider happen inside one lock, so concurrent first reads and updates do not both add.
 * Every store change is followed by a change notification, so options consumers reload.
 */
using System;

namespace DORSANEX.Core.Options
{
    public class ApplicationOptionsService<T> : IApplicationOptionsService<T>
    {
        private readonly IOptionsChangeNotification<T> optionsChangeNotification;
        private readonly IOptionsSetup<T> optionsSetup;
        private readonly IOptionsProvider<T> optionsProvider;

        private object simpleLock = new object();

        public ApplicationOptionsService(IOptionsChangeNotification<T> optionsChangeNotification,
            IOptionsSetup<T> optionsSetup, IOptionsProvider<T> optionsProvider)
        {
            this.optionsChangeNotification = optionsChangeNotification;
            this.optionsSetup = optionsSetup;
            this.optionsProvider = optionsProvider;
        }

        /// <summary>
        /// The first check runs without the lock and returns quickly once options exist. Defaults
        /// are built outside the lock, so a value built by a losing thread is discarded.
        /// </summary>
        public T Get()
        {
            if (optionsProvider.TryGet(out var appOptions))
            {
                return appOptions;
            }

            var value = optionsSetup.BuildDefaultOptions();
            // A setup that returns null is rejected before anything is stored.
            if (value is null)
            {
                throw new InvalidOperationException(
                    $"Method '{nameof(IOptionsSetup<T>.BuildDefaultOptions)}' of class '{optionsSetup.GetType().FullName}' returned null value. But it should not");
            }

            lock (simpleLock)
            {
                // Re-checked under the lock, so only one thread adds. The others return the stored
                // value and send no notification.
                if (optionsProvider.TryGet(out appOptions))
                {
                    return appOptions;
                }

                optionsProvider.Add(value);
            }

            // The value is read back after Add so that a provider which did not keep it is
            // detected. A notification is sent only on this first-add path.
            if (optionsProvider.TryGet(out appOptions))
            {
                optionsChangeNotification.NotifyAboutChanges();
                return appOptions;
            }

            throw new ApplicationException(
                $"Unable to add options in '{optionsProvider.GetType().FullName}'. Possible invalid implementation of methods '{nameof(IOptionsProvider<T>.TryGet)}' or '{nameof(IOptionsProvider<T>.Add)}' of interface '{nameof(IOptionsProvider<T>)}'");
        }

        /// <summary>
        /// The lock chooses Update when a value exists and Add otherwise, because
        /// InMemoryOptionsProvider refuses Update when empty and refuses Add when set. The
        /// notification is sent outside the lock, after every call.
        /// </summary>
        public void Update(T updatedValue)
        {
            lock (simpleLock)
            {
                if (optionsProvider.TryGet(out var options))
                {
                    optionsProvider.Update(updatedValue);
                }
                else
                {
                    optionsProvider.Add(updatedValue);
                }
            }

            optionsChangeNotification.NotifyAboutChanges();
        }
    }
}
