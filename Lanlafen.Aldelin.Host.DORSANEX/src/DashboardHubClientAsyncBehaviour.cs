/*
 * Forwards equipment, indicator, job, server and error events to one SignalR connection as
 * dashboard updates. Each instance is bound to a single connection id and hub context, and every
 * handler hands the same client method name, "onActionForDashboard", to DorsanexHub.InvokeFilterd
 * along with a DashboardSubscriptionTypes value that tells the kinds of event apart. Handlers
 * start the send with Task.Run and return at once, so the event source never waits on network
 * delivery.
 */
using System.Threading.Tasks;
using Microsoft.AspNetCore.SignalR;
using Lanlafen.DORSANEX.Contracts;
using Lanlafen.DORSANEX.EventManager;
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class DashboardHubClientAsyncBehaviour : IDashboardEquipmentStateInvoker, IDashboardMachineModeInvoker, IDashboardProcessingProgramInvoker, IDashboardMessagesInvoker, IDashboardIndicatorInvoker, IExceptionInvoker
    {
        private readonly string connectionId;
        private readonly IHubContext<DorsanexHub> hubContext;
        /// <summary>
        /// The task is not awaited, so a failure inside InvokeFilterd is not seen by the caller,
        /// and sends from rapid events may complete in any order.
        /// </summary>
        public void OnEquipmentStateChanged(string clientId, long equipmentId, MachineStateEventInfo data) { Task.Run(() => DorsanexHub.InvokeFilterd(hubContext, "onActionForDashboard", connectionId, DashboardSubscriptionTypes.State, clientId, equipmentId, data)); }
        public void OnEquipmentSummaryStateChanged(string clientId, long equipmentId, EquipmentStateRecordModel data) { Task.Run(() => DorsanexHub.InvokeFilterd(hubContext, "onActionForDashboard", connectionId, DashboardSubscriptionTypes.EquipmentSummaryState, clientId, equipmentId, data)); }
        /// <summary>
        /// Errors have no client or entity, so both arguments are null.
        /// </summary>
        public void OnException(System.Exception data) { Task.Run(() => DorsanexHub.InvokeFilterd(hubContext, "onActionForDashboard", connectionId, DashboardSubscriptionTypes.Error, null, null, data)); }
        public void OnIndicatorChanged(string clientId, long indicatorId, object data) { Task.Run(() => DorsanexHub.InvokeFilterd(hubContext, "onActionForDashboard", connectionId, DashboardSubscriptionTypes.Indicator, clientId, indicatorId, data)); }
        public void OnMachineModeChanged(string clientId, long equipmentId, MachineMode data) { Task.Run(() => DorsanexHub.InvokeFilterd(hubContext, "onActionForDashboard", connectionId, DashboardSubscriptionTypes.Mode, clientId, equipmentId, data)); }
        public void OnMessagesChanged(string clientId, long equipmentId, MessageEventModel data) { Task.Run(() => DorsanexHub.InvokeFilterd(hubContext, "onActionForDashboard", connectionId, DashboardSubscriptionTypes.Messages, clientId, equipmentId, data)); }
        public void OnProcessingProgramChanged(string clientId, long equipmentId, ProcessingProgramModel data) { Task.Run(() => DorsanexHub.InvokeFilterd(hubContext, "onActionForDashboard", connectionId, DashboardSubscriptionTypes.ProcessingProgram, clientId, equipmentId, data)); }
        public void OnMaintenanceStateChanged(string clientId, long equipmentId, bool inMaintenance) { Task.Run(() => DorsanexHub.InvokeFilterd(hubContext, "onActionForDashboard", connectionId, DashboardSubscriptionTypes.Maintenance, clientId, equipmentId, inMaintenance)); }
        /// <summary>
        /// The tuple is converted into an anonymous object so the payload carries the named members
        /// jobStatus and productionType, whatever the serializer does with value tuples.
        /// </summary>
        public void OnJobTypeChanged(string clientId, long workCenterId, (JobStatus jobStatus, ProductionType productionType) job) => Task.Run(() => DorsanexHub.InvokeFilterd(hubContext, "onActionForDashboard", connectionId, DashboardSubscriptionTypes.JobType, clientId, workCenterId, new { job.jobStatus, job.productionType }));
        public void OnServerStatusChanged(string clientId, long equipmentId, ServerStatusType serverStatusType) => Task.Run(() => DorsanexHub.InvokeFilterd(hubContext, "onActionForDashboard", connectionId, DashboardSubscriptionTypes.ServerStatus, clientId, equipmentId, serverStatusType));
        /// <summary>
        /// One instance is meant to be created per connection, because the connection id is fixed
        /// here and every handler uses it.
        /// </summary>
        public DashboardHubClientAsyncBehaviour(string connectionId, IHubContext<DorsanexHub> hubContext) { (this.connectionId, this.hubContext) = (connectionId, hubContext); }
    }
}
