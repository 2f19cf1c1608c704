using System;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;

using Microsoft.AspNetCore.Connections.Features;
using Microsoft.AspNetCore.SignalR;
using Microsoft.Extensions.Logging;

using Lanlafen.Aldelin.Host.Security;

using DemandAttribute = Lanlafen.Aldelin.Host.Security.DemandAttribute;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    /// <summary>
    /// Базовый класс для реализации <see cref="Hub"/>.
    /// </summary>
    /// <param name="connectionManager">Диспетчер подключений SignalR.</param>
    /// <param name="logger">Интерфейс логгирования.</param>
    /// <param name="systemSessionExecutor">Исполнитель системной сессии.</param>
    /// <param name="securityPermissionService">Сервис для проверки прав пользователей.</param>
    public abstract class SignalRHubBase(ISignalRConnectionManager connectionManager,
        ILogger<SignalRHubBase> logger,
        ISystemSessionExecutor systemSessionExecutor,
        ISecurityPermissionService securityPermissionService) : Hub<ISignalRClient>
    {
        /// <summary>
        /// Название типа подписки, которое используется, когда его не удалось однозначно определить.
        /// </summary>
        private const string unknownSubscriptionTypeName = "Unknown";

        /// <summary>
        /// Тайм-аут подключения при отсутствии активности с клиента до отключения, в секундах.
        /// </summary>
        /// <remarks>
        /// При отсутствии активности со стороны клиента подключение будет закрыто по таймауту.
        /// В настоящее время данный тайм-аут равен двум минутам.
        /// </remarks>
        private readonly TimeSpan keepAliveInterval = TimeSpan.FromSeconds(120);

        /// <summary>
        /// Возвращает имя типа подписки.
        /// Если значение, полученное из <c>typeof(S).Name</c>, является пустым или состоит только из пробелов,
        /// то возвращается <see cref="unknownSubscriptionTypeName"/>.
        /// </summary>
        /// <typeparam name="S">Тип подписки, из которого извлекается имя.</typeparam>
        /// <returns>Имя типа подписки или <see cref="unknownSubscriptionTypeName"/>, если имя пустое или состоит только из пробелов.</returns>
        private static string GetSubscriptionTypeName<S>()
        {
            // Type names are never empty in practice, but the fallback keeps the per-type counters
            // from ever being keyed by a blank string.
            var subscriptionTypeName = typeof(S).Name;
            return string.IsNullOrWhiteSpace(subscriptionTypeName) ? unknownSubscriptionTypeName : subscriptionTypeName;
        }

        /// <summary>
        /// Диспетчер подключений SignalR.
        /// </summary>
        protected readonly ISignalRConnectionManager connectionManager = connectionManager;

        /// <summary>
        /// Интерфейс логгирования.
        /// </summary>
        private readonly ILogger<SignalRHubBase> logger = logger;

        /// <summary>
        /// Исполнитель системной сессии.
        /// </summary>
        private readonly ISystemSessionExecutor systemSessionExecutor = systemSessionExecutor;

        /// <summary>
        /// Сервис для проверки прав пользователей.
        /// </summary>
        private readonly ISecurityPermissionService securityPermissionService = securityPermissionService;

        /// <summary>
        /// Подписывает клиента на данные согласно параметрам.
        /// </summary>
        /// <typeparam name="T">Тип параметра подписки.</typeparam>
        /// <typeparam name="S">Тип подписки.</typeparam>
        /// <param name="request">Параметр подписки.</param>
        /// <returns>Идентификатор созданной подписки.</returns>
        /// <exception cref="UnauthorizedAccessException"></exception>
        protected async Task<Guid> Subscribe<T, S>(T request) where T : SignalRSubscriptionParams where S : SignalRSubscription<T>
        {
            // The name is computed once, so the request, denied, success and error counters for
            // one call are all filed under the same type key.
            var subscriptionTypeName = GetSubscriptionTypeName<S>();

            SignalRSubscriptionsPerformanceCounters.SubscribeRequestsTotal?.Increment();
            SignalRSubscriptionsPerformanceCounters.IncrementTypeSubscribeRequest(subscriptionTypeName);

            // A missing SID means the caller is not authenticated. That case is rejected before
            // anything touches the request or the connection manager.
            var userSid = Context.User.GetUserSID();

            if (userSid is null)
            {
                // nameof(T) always yields the literal "T", not the request type's name, so this
                // log line does not identify which request type was refused.
                logger.LogError("Can not subscribe unauthenticated request of type {RequestType}", nameof(T));

                // Denials are counted here, outside the try block, so this path never reaches the
                // error counters below.
                SignalRSubscriptionsPerformanceCounters.SubscribeDeniedTotal?.Increment();
                SignalRSubscriptionsPerformanceCounters.IncrementTypeSubscribeDenied(subscriptionTypeName);

                throw new UnauthorizedAccessException();
            }

            // The SID is written onto the request itself, which means the stored subscription
            // parameters carry the caller's identity.
            request.UserSid = userSid;

            try
            {
                // Only request types marked with DemandAttribute get a permission check. Types
                // without the attribute go straight to registration.
                if (typeof(T).GetCustomAttribute<DemandAttribute>() is { } attr)
                {
                    if (userSid is null)
                    {
                        SignalRSubscriptionsPerformanceCounters.SubscribeDeniedTotal?.Increment();
                        SignalRSubscriptionsPerformanceCounters.IncrementTypeSubscribeDenied(subscriptionTypeName);

                        throw new UnauthorizedAccessException();
                    }


                    // The check runs inside a system session. The flag is captured by the lambda
                    // so its result can be read after Execute returns.
                    var hasPermission = false;
                    systemSessionExecutor.Execute(() =>
                    {
                        var permissionIds = attr.PermissionIds;
                        // Any one listed permission is enough. If PermissionIds is empty, Any
                        // returns false and the request is denied.
                        if (permissionIds.Any(x => securityPermissionService.IsSubjectHasPermission(userSid, x)))
                        {
                            hasPermission = true;
                        }
                    });

                    if (!hasPermission)
                    {
                        SignalRSubscriptionsPerformanceCounters.SubscribeDeniedTotal?.Increment();
                        SignalRSubscriptionsPerformanceCounters.IncrementTypeSubscribeDenied(subscriptionTypeName);

                        throw new UnauthorizedAccessException();
                    }
                }
                
                // Registration happens only after every check has passed. If it throws, the error
                // counters are bumped in the general catch below.
                Guid result = await connectionManager.RegisterSubscriptionAsync<T, S>(
                    request,
                    Context.ConnectionId,
                    Groups,
                    Clients);

                SignalRSubscriptionsPerformanceCounters.SubscribeSuccessTotal?.Increment();
                SignalRSubscriptionsPerformanceCounters.IncrementTypeSubscribeSuccess(subscriptionTypeName);

                return result;
            }
            catch (UnauthorizedAccessException)
            {
                // Rethrowing here keeps authorization failures out of the error counters, because
                // they were already counted as denials.
                throw;
            }
            catch
            {
                // Any other failure, including one from RegisterSubscriptionAsync, is counted as
                // an error and rethrown unchanged.
                SignalRSubscriptionsPerformanceCounters.SubscribeErrorTotal?.Increment();
                SignalRSubscriptionsPerformanceCounters.IncrementTypeSubscribeError(subscriptionTypeName);

                throw;
            }
        }

        /// <summary>
        /// Вызывается при установке подключения.
        /// </summary>
        /// <returns></returns>
        public override Task OnConnectedAsync()
        {
            // The connection id is the key for the last-seen timestamp that OnHeartbeat compares
            // against keepAliveInterval. It is written on connect and refreshed by KeepAlive.
            Context.Items[Context.ConnectionId] = DateTime.Now;

            SignalRSubscriptionsPerformanceCounters.ActiveConnections?.Increment();

            // The hub context is passed as heartbeat state so the callback can reach this
            // connection's Items and Abort. Without the heartbeat feature, no timeout is enforced.
            Context.Features.Get<IConnectionHeartbeatFeature>()?.OnHeartbeat(OnHeartbeat, Context);

            logger.LogInformation("Client connected: {ConnectionId} RemoteIpAddress:{RemoteIpAddress}.", Context.ConnectionId, Context.GetHttpContext()?.Connection.RemoteIpAddress);

            return base.OnConnectedAsync();
        }

        /// <summary>
        /// Вызывается клиентом периодически: обновляет время последней активности подключения.
        /// </summary>
        /// <returns></returns>
        public Task KeepAlive()
        {
            Context.Items[Context.ConnectionId] = DateTime.Now;
            return Task.CompletedTask;
        }

        /// <summary>
        /// Обработчик события heartbeat.
        /// </summary>
        /// <param name="state">Контекст подключения.</param>
        private void OnHeartbeat(object state)
        {
            // The cast relies on OnConnectedAsync registering this callback with the
            // HubCallerContext as its state.
            var context = (HubCallerContext)state;

            // Once a connection is already aborting, the timeout check is skipped.
            if (context.ConnectionAborted.IsCancellationRequested)
            {
                return;
            }

            // If the entry has been removed, lastSeen is null, elapsedTime is null, and the
            // comparison below is false, so nothing happens.
            var lastSeen = context.Items[context.ConnectionId] as DateTime?;
            var currentTime = DateTime.Now;

            // For example, a connection seen at 10:00:00 and checked at 10:02:01 gives 121 s,
            // which exceeds 120 s and causes a disconnect.
            var elapsedTime = currentTime - lastSeen;

            var disconnectTimeout = keepAliveInterval;

            if (elapsedTime > disconnectTimeout)
            {
                logger.LogInformation("Disconnect client by timeout: {ConnectionId}.", context.ConnectionId);

                SignalRSubscriptionsPerformanceCounters.DisconnectByTimeoutTotal?.Increment();

                // The timestamp is removed before aborting, so later heartbeats on this context
                // find null and do nothing.
                context.Items.Remove(context.ConnectionId);
                context.Abort();
            }
        }

        /// <summary>
        /// Вызывается при разрыве подключения.
        /// </summary>
        /// <param name="exception"></param>
        /// <returns></returns>
        public override async Task OnDisconnectedAsync(Exception? exception)
        {
            // Subscriptions are unregistered before the active-connection counter is decremented
            // and before the base handler runs.
            await connectionManager.UnregisterClientAsync(Context.ConnectionId, Groups);

            SignalRSubscriptionsPerformanceCounters.ActiveConnections?.Decrement();

            await base.OnDisconnectedAsync(exception);
        }
    }
}
