/*
 * Turns ticket change notifications into export requests, but only for the change kinds enabled in
 * settings. On start it subscribes to nine settings flags, and each flag adds or removes one
 * change type in trackedActions. It then subscribes to TicketNotificationService with a filter
 * that checks that set. A change that passes the filter is mapped to a request inside a read scope
 * and handed to afterTransactionExecutor, whose callback resolves ITicketExportService and queues
 * the request with AddRequest. Stopping disposes of every subscription.
 */
using System;
using System.Collections.Generic;
using DORSANEX.Core;
using DORSANEX.Core.DependencyInjection;
using DORSANEX.Core.ImportExport;
using Microsoft.Extensions.DependencyInjection;
using Lanlafen.Aldelin.Host.Security;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class TicketExportWatcher : RuntimeBase
    {
        /// <summary>
        /// Holds every disposable created in InnerStart so that InnerStop can release them
        /// together.
        /// </summary>
        private readonly HashSet<System.IDisposable> subscriptions = new();
        private readonly IInScopeExecutor<IServiceProvider> inScopeExecutor;
        private readonly TicketExportSettings ticketExportSettings;
        private readonly TicketNotificationService ticketNotificationService;
        private readonly IAfterTransactionExecutor afterTransactionExecutor;
        /// <summary>
        /// Runtime types of TicketChange that are currently exported. Settings callbacks change it
        /// and the notification filter reads it, and both do so under a lock on this set.
        /// </summary>
        private readonly HashSet<Type> trackedActions;

        private void OnTicketChanged(TicketChange ticketChangeInfo)
        {
            // The request is built inside a read scope because GetRequest resolves IJobService
            // from that scope's provider and queries active jobs for created tickets. Sending
            // happens only after the scope's delegate has returned.
            var request = inScopeExecutor.ExecuteRead(serviceProvider =>
            {
                var jobService = serviceProvider.GetRequiredService<IJobService>();
                return GetRequest(ticketChangeInfo, jobService);
            });
            SendRequest(request);
        }

        private static TicketCreatedExportRequest CreateTicketCreatedExportRequest(
            TicketCreatedChange ticket,
            IJobService jobService)
        {
            // The single equipment id is wrapped in a one-element array, and the returned job
            // states are stored on the request as they are.
            var activeJobs = jobService.GetActiveJobs(new[] { ticket.EquipmentId });
            return new TicketCreatedExportRequest(
                ticket,
                ticket.TicketTypeId,
                ticket.ActionUser,
                ticket.Message,
                activeJobs);
        }

        /// <summary>
        /// Maps each tracked change to its request with a type switch, taking the acting user and,
        /// where the change has one, its message. For an assignment, the target user is
        /// Assignment.Executor.Id. The filter admits only the nine types that SubscribeToSettings
        /// can add, and each of them has an arm here, so the throwing arm is not reached through
        /// the subscription.
        /// </summary>
        private static TicketExportRequestBase GetRequest(TicketChange ticketChangeInfo, IJobService jobService)
        {
            return ticketChangeInfo switch
            {
                TicketCreatedChange ticket =>
                    CreateTicketCreatedExportRequest(ticket, jobService),

                TicketAssignChange assign =>
                    new TicketAssignedExportRequest(assign, assign.ActionUser, assign.Assignment.Executor.Id),

                TicketAssignAcceptChange assignAccept =>
                    new TicketAssignAcceptedExportRequest(assignAccept, assignAccept.ActionUser),

                TicketAssignRefuseChange assignRefuse =>
                    new TicketAssignRefusedExportRequest(assignRefuse, assignRefuse.ActionUser, assignRefuse.Message),

                TicketStartChange start =>
                    new TicketStartedExportRequest(start, start.ActionUser),

                TicketCompleteChange complete =>
                    new TicketCompletedExportRequest(complete, complete.ActionUser),

                TicketCompleteAcceptChange completeAccept =>
                    new TicketCompleteAcceptedExportRequest(completeAccept, completeAccept.ActionUser),

                TicketCompleteRefuseChange completeRefuse =>
                    new TicketCompleteRefusedExportRequest(completeRefuse, completeRefuse.ActionUser,
                        completeRefuse.Message),

                TicketCancelChange cancel =>
                    new TicketCancelledExportRequest(cancel, cancel.ActionUser, cancel.Message),

                _ =>
                    throw new NotSupportedException(ticketChangeInfo.GetType().Name)
            };
        }

        private void SendRequest(TicketExportRequestBase request)
        {
            // A null request is dropped. Otherwise the request is passed as the state argument, so
            // the callback receives it as requestBase instead of capturing it.
            if (request == null) return;
            afterTransactionExecutor.Execute((serviceProvider, requestBase) =>
                serviceProvider.GetRequiredService<ITicketExportService>().AddRequest(requestBase), request);
        }

        private void TrackType(Type type, bool trackable)
        {
            // HashSet does not support a write running alongside other reads or writes, so updates
            // take the same lock that the notification filter uses.
            lock (trackedActions) {
                if (trackable)
                    trackedActions.Add(type);
                else
                    trackedActions.Remove(type);
            }
        }

        /// <summary>
        /// Each flag's observable controls one change type: true adds the type to trackedActions
        /// and false removes it, so export of that kind can be switched while the watcher runs.
        /// </summary>
        private void SubscribeToSettings()
        {
            subscriptions.Add(ticketExportSettings.Create.AsObservable().Subscribe(value =>
                TrackType(typeof(TicketCreatedChange), value)));
            subscriptions.Add(ticketExportSettings.Assign.AsObservable().Subscribe(value =>
                TrackType(typeof(TicketAssignChange), value)));
            subscriptions.Add(ticketExportSettings.AssignAccept.AsObservable().Subscribe(value =>
                TrackType(typeof(TicketAssignAcceptChange), value)));
            subscriptions.Add(ticketExportSettings.AssignRefuse.AsObservable().Subscribe(value =>
                TrackType(typeof(TicketAssignRefuseChange), value)));
            subscriptions.Add(ticketExportSettings.Start.AsObservable().Subscribe(value =>
                TrackType(typeof(TicketStartChange), value)));
            subscriptions.Add(ticketExportSettings.Complete.AsObservable().Subscribe(value =>
                TrackType(typeof(TicketCompleteChange), value)));
            subscriptions.Add(ticketExportSettings.CompleteAccept.AsObservable().Subscribe(value =>
                TrackType(typeof(TicketCompleteAcceptChange), value)));
            subscriptions.Add(ticketExportSettings.CompleteRefuse.AsObservable().Subscribe(value =>
                TrackType(typeof(TicketCompleteRefuseChange), value)));
            subscriptions.Add(ticketExportSettings.Cancel.AsObservable().Subscribe(value =>
                TrackType(typeof(TicketCancelChange), value)));
        }

        protected override void InnerStart()
        {
            base.InnerStart();
            SubscribeToSettings();
            // The filter compares exact runtime types, so a change whose type derives from a
            // tracked type is not admitted unless the derived type is tracked itself.
            subscriptions.Add(
                ticketNotificationService.Subscribe(
                    t => {
                        lock (trackedActions) {
                            return trackedActions.Contains(t.GetType());
                        }
                    },
                    OnTicketChanged));
        }

        protected override void InnerStop()
        {
            base.InnerStop();
            // Disposing and clearing the subscriptions lets a later InnerStart add fresh ones.
            // trackedActions is left unchanged.
            foreach (var subscription in subscriptions)
            {
                subscription?.Dispose();
            }

            subscriptions.Clear();
        }

        public TicketExportWatcher(
            TicketNotificationService ticketNotificationService,
            IAfterTransactionExecutor afterTransactionExecutor,
            DorsanexSettings dorsanexSettings,
            IInScopeExecutor<IServiceProvider> inScopeExecutor)
        {
            this.ticketNotificationService = ticketNotificationService;
            this.afterTransactionExecutor = afterTransactionExecutor;
            this.inScopeExecutor = inScopeExecutor;
            // Starts empty and is filled only by the settings subscriptions made in InnerStart.
            this.trackedActions = new HashSet<Type>();
            ticketExportSettings = dorsanexSettings.Integration.TicketExport;
        }
    }
}
