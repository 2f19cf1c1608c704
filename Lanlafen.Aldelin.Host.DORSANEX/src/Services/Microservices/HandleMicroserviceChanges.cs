/*
 * Reacts to each MicroserviceSettingsChanged event by refreshing state that depends on
 * microservice settings. The user-action and session audit adapters are reinitialized only when
 * the changed microservice is named exactly "Audit", and the Ocelot reroute cache is updated for
 * every change.
 */
using System.Threading;
using DORSANEX.Audit.Common.Models;
using DORSANEX.Core.EventHandling;
using System.Threading.Tasks;

namespace Lanlafen.Aldelin.Host.DORSANEX.Services.Microservices
{
    /// <summary>
    /// Обработка поступающих событий изменения списка микросервисов
    /// </summary>
    public class HandleMicroserviceChanges : IEventSubscriber<MicroserviceSettingsChanged>
    {
        private readonly IAuditAdapter<UserActionModel> userAudit;
        private readonly IAuditAdapter<UserSessionRecordModel> sessionAudit;
        private readonly IOcelotReroutsCache ocelotReroutsCache;

        public HandleMicroserviceChanges(IAuditAdapter<UserActionModel> userAudit, IAuditAdapter<UserSessionRecordModel> sessionAudit, IOcelotReroutsCache ocelotReroutsCache)
        {
            this.userAudit = userAudit;
            this.sessionAudit = sessionAudit;
            this.ocelotReroutsCache = ocelotReroutsCache;
        }

        public Task HandleAsync(MicroserviceSettingsChanged currentEvent, CancellationToken timeoutExpiredToken)
        {
            // Переинициализация сервисов, зависящих от текущих настроек микросервиса аудита
            if (currentEvent.MicroserviceName == "Audit")
            {
                userAudit.Reinitialize();
                sessionAudit.Reinitialize();
            }

            // Reroutes are refreshed for every microservice, after the audit adapters when Audit
            // changed; all work here is synchronous, so a completed task is returned.
            ocelotReroutsCache.UpdateReroutes();

            return Task.CompletedTask;
        }
    }
}
