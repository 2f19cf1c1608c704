/*
 * Broadcasts upload notifications through a Reactive Extensions subject: Register pushes an item
 * to every current subscription, and Subscribe delivers only items of the requested type. A
 * handler's exception is logged and swallowed, so a failing handler neither ends its own
 * subscription nor breaks Register for the caller.
 */
using System;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using Microsoft.Extensions.Logging;

namespace Lanlafen.Aldelin.Host.DORSANEX.ProgramUploading
{
    public class UploadProgramPackNotificationService
    {
        private readonly ILogger<UploadProgramPackNotificationService> logger;

        private readonly Subject<ProcessNotificationItem> feed = new Subject<ProcessNotificationItem>();

        public UploadProgramPackNotificationService(ILogger<UploadProgramPackNotificationService> logger)
        {
            this.logger = logger;
        }

        /// <summary>
        /// Items registered before this call are not replayed, because a plain Subject keeps no
        /// buffer.
        /// </summary>
        public IDisposable Subscribe<T>(Action<T> action) where T : ProcessNotificationItem
        {
            return feed
                .Where(x => x is T)
                .Subscribe(x =>
                {
                    try
                    {
                        action((T) x);
                    }
                    catch (Exception e)
                    {
                        logger.LogError(e, "Error during handle '{Type}' action", typeof(T));
                    }
                });
        }

        public void Register(ProcessNotificationItem item)
        {
            feed.OnNext(item);
        }
    }
}
