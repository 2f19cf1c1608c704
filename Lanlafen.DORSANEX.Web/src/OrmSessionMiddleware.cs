/*
 * Makes each request's database session findable through Session.Resolver. For each request, it
 * stores the session from IDatabaseContext in a static dictionary keyed by its Guid and puts that
 * Guid in OrmSessionContext. ResolveSession can then look the session up from anywhere in the
 * request's async flow. The entry is removed in finally, and requestContext.Complete runs only
 * when the rest of the pipeline finishes without an exception.
 */
using System;
using Lanlafen.Aldelin.Host.Base;
using Lanlafen.Orm;
using Microsoft.AspNetCore.Http;
using System.Threading.Tasks;
using DORSANEX.Core.DO.Context;
using DORSANEX.Core;
using System.Collections.Generic;
using Microsoft.Extensions.DependencyInjection;

namespace Lanlafen.DORSANEX.Web
{
    /// <summary>
    /// Middleware for creating writable orm sessions for every http query
    /// </summary>
    internal class OrmSessionMiddleware : IMiddleware
    {
        /// <summary>
        /// Shared by all requests. The lock lets lookups run concurrently, while adds and removes
        /// are exclusive.
        /// </summary>
        private static readonly Dictionary<Guid, Session> allSessions = new();
        private static readonly System.Threading.ReaderWriterLockSlim sessionLocker = new();
        private readonly IServiceProvider serviceProvider;

        public OrmSessionMiddleware(IServiceProvider serviceProvider)
        {
            // The resolver is process-wide and static, so any instance points it at the same
            // dictionary.
            Session.Resolver = ResolveSession;
            this.serviceProvider = serviceProvider;
        }

        private void ForgetSession(Guid session)
        {
            sessionLocker.EnterWriteLock();
            try
            {
                allSessions.Remove(session);
            }
            finally
            {
                sessionLocker.ExitWriteLock();
            }
        }

        private void StoreSession(Session session)
        {
            sessionLocker.EnterWriteLock();
            try
            {
                // Add throws if the Guid is already present.
                allSessions.Add(session.Guid, session);
            }
            finally
            {
                sessionLocker.ExitWriteLock();
            }
        }

        /// <summary>
        /// Returns null when the flow has no Guid or its session has been removed, for example in
        /// SignalR requests or after a request's finally has run.
        /// </summary>
        private static Session ResolveSession()
        {
            var sessionGuid = OrmSessionContext.Current;
            sessionLocker.EnterReadLock();
            try
            {
                if (allSessions.ContainsKey(sessionGuid))
                    return allSessions[sessionGuid];
            }
            finally
            {
                sessionLocker.ExitReadLock();
            }

            return null;
        }

        public async Task InvokeAsync(HttpContext context, RequestDelegate next)
        {
            if (!Lanlafen.Aldelin.Host.Base.SessionManager.DomainIsReady || context.IsSignalRRequest())
            {
                await next(context);
                return;
            }

            // If resolving services fails, the Guid stays empty, and removing it in finally simply
            // finds nothing.
            var sessionGuid = Guid.Empty;
            try
            {
                var dbContext = serviceProvider.GetRequiredService<IDatabaseContext>();
                var requestContext = serviceProvider.GetRequiredService<IRequestContext>();

                sessionGuid = dbContext.Session.Guid;
                OrmSessionContext.Current = sessionGuid;
                StoreSession(dbContext.Session);

                await next(context);

                requestContext.Complete();
            }
            finally
            {
                ForgetSession(sessionGuid);
            }
        }
    }
}
