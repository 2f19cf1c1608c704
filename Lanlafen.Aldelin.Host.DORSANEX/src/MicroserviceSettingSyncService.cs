/*
 * Refreshes one stored microservice setting from the descriptor that the remote microservice
 * reports. SynchronizeAsync drives the flow: it pushes a fresh security token, fetches the
 * descriptor, raises change notifications, reconciles the setting's routes, updates the
 * application login and permissions, refreshes the license and saves the setting as Synchronized.
 * Before the remote calls it hooks the database session's transaction events, so a rollback puts
 * the id back into the shared DelayedMicroserviceSynchronizationTasks, drops its cached version
 * and marks the setting unavailable and awaiting synchronization. Failures are logged and rethrown
 * to the caller.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using DORSANEX.Core.DependencyInjection;
using DORSANEX.Core.DO.Context;
using DORSANEX.Core.DO.Repository;
using DORSANEX.Core.Notification;
using DORSANEX.Core.Repository;
using DORSANEX.Core.Services;
using Microsoft.Extensions.Logging;
using Lanlafen.Orm;
using Lanlafen.Aldelin.Host.Base;
using Lanlafen.Aldelin.Host.Security;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class MicroserviceSettingSyncService : IMicroserviceSettingSyncService
    {
        private readonly ILogger logger;
        private readonly INotificationService notificationService;
        private readonly IApplicationLoginService applicationAuthenticationService;
        private readonly IMicroserviceAdapter microserviceAdapter;
        private readonly IDateTimeOffsetProvider timeProvider;
        /// <summary>
        /// ForSyncById holds ids queued for synchronization, and Versions maps scheme-and-server
        /// strings to parsed versions; this class both removes and re-adds entries in them.
        /// </summary>
        private readonly DelayedMicroserviceSynchronizationTasks autoSyncTasks;
        /// <summary>
        /// Used only by the rollback handler, to write the failed state through a repository other
        /// than the grid repository.
        /// </summary>
        private readonly IInScopeExecutor<IRepository<MicroserviceSettingsDto>> repoExecutor;
        /// <summary>
        /// Only the session's transaction events are used, to learn whether the synchronization's
        /// transaction committed or rolled back.
        /// </summary>
        private readonly IDatabaseContext dbContext;
        private readonly IGridDtoRepository<MicroserviceRouteSettingViewModel, MicroserviceRouteSettingInputModel> routesRepository;
        private readonly IGridDtoRepository<MicroserviceSettingViewModel, MicroserviceSettingDescriptorInputModel> repository;

        public async Task SynchronizeAsync(long id)
        {
            // The id leaves the pending set first; only a later rollback puts it back, through
            // HandleFailedSynchronization.
            autoSyncTasks.ForSyncById.TryRemove(id, out _);

            // An unknown id gets nothing beyond that removal: no subscription, no notification and
            // no exception.
            if (repository.TryGet(id, out var microserviceSetting)) {
                // Only the connection fields are copied here; name, version, display name and GUID
                // come from the descriptor later, and the state is set only on success.
                var input = new MicroserviceSettingDescriptorInputModel() {
                    Id = id,
                    Host = microserviceSetting.Host,
                    Port = microserviceSetting.Port,
                    Scheme = microserviceSetting.Scheme
                };
                var now = timeProvider.Now;
                input.LastSynchronizationTime = now;
                var uri = input.AsUri().GetComponents(UriComponents.SchemeAndServer, UriFormat.UriEscaped);
                // Subscribed before any remote call, so a rollback after a failure in any later
                // step still runs the failed-state handling.
                SubscribeForSynchronizationResult(id, now, uri);
                try {
                    var version = new System.Version();
                    // A null descriptor becomes MicroserviceIsUnavailableException, so it takes
                    // the same catch path as any other failure.
                    var descriptor = await GetDescriptorAsync(microserviceSetting)
                        ?? throw new MicroserviceIsUnavailableException();

                    // Runs before input is overwritten, so the stored name can still be compared
                    // with the descriptor's.
                    Notify(microserviceSetting, descriptor);

                    input.Name = descriptor.Name;
                    input.Version = descriptor.Version;
                    input.DisplayName = descriptor.DisplayName;
                    input.Guid = descriptor.Guid;

                    UpdateRoutesByDescriptor(id, descriptor);
                    // Called after the descriptor fields are copied into input, so the login
                    // update sees the refreshed name, version, display name and GUID.
                    UpdateLoginAndInitializeMicroservice(descriptor, input);
                    await microserviceAdapter.RefreshMicroserviceLicenseAsync(descriptor.Name);
                    input.SynchronizationState = MicroserviceSynchronizationState.Synchronized;
                    // A version that does not parse, such as "1.2-beta", leaves Versions
                    // unchanged, including any earlier entry for this URI.
                    if (System.Version.TryParse(input.Version, out version)) {
                        autoSyncTasks.Versions.AddOrUpdate(input.AsUri().GetComponents(UriComponents.SchemeAndServer, UriFormat.UriEscaped), version,
                            (key, old) => version);
                    }

                    // Saved last: if any earlier step throws, input, including its Synchronized
                    // state, is never written.
                    repository.Update(input);
                }
                catch (Exception exception) {
                    // An Updated notification with the stored name and GUID is sent even on
                    // failure.
                    notificationService.Notify(new MicroserviceSettingsChanged(microserviceSetting.Name,
                        microserviceSetting.Guid,
                        MicroserviceSettingsChangeType.Updated));
                    var stringBuilder = new StringBuilder();
                    if (!string.IsNullOrEmpty(microserviceSetting.Name)) {
                        stringBuilder.Append(microserviceSetting.Name).Append(": ");
                    }

                    // The log text reads "Name: {uri}", or just "{uri}" when the name is empty;
                    // the triple braces produce literal braces around the URI.
                    stringBuilder.Append($"{{{microserviceSetting.AsUri()}}}");
                    logger.LogError(exception,
                        "Unable to synchronize microservice {microserviceSettings}",
                        stringBuilder.ToString());
                    // This block does not write the unavailable state; that happens only if the
                    // transaction rolls back.
                    throw;
                }
            }
        }

        /// <summary>
        /// A rename is reported as removal plus addition: stored "a" and descriptor "b" give
        /// Deleted(a) and then Added(b), while equal names give a single Updated with the stored
        /// GUID.
        /// </summary>
        private void Notify(IMicroserviceSettingModel currentState, MicroserviceDescriptor descriptor)
        {
            if (currentState.Name != descriptor.Name) {
                notificationService.Notify(new MicroserviceSettingsChanged(currentState.Name,
                    currentState.Guid,
                    MicroserviceSettingsChangeType.Deleted));
                notificationService.Notify(new MicroserviceSettingsChanged(descriptor.Name,
                    descriptor.Guid,
                    MicroserviceSettingsChangeType.Added));
            }
            else {
                notificationService.Notify(new MicroserviceSettingsChanged(currentState.Name,
                    currentState.Guid,
                    MicroserviceSettingsChangeType.Updated));
            }
        }

        /// <summary>
        /// Permission keys withheld from what the descriptor offers before the permissions are
        /// passed to the login service.
        /// </summary>
        private readonly string[] MicroserviceSpecificPermissions = {
            DORSANEXPermission.ActAsGateway,
            DORSANEXPermission.ActAsMicroservice,
            DORSANEXPermission.ManageMicroservices,
        };

        private void UpdateLoginAndInitializeMicroservice(MicroserviceDescriptor descriptor,
            IMicroserviceSettingModel settings)
        {
            applicationAuthenticationService.UpdateLoginForApplication(settings.AsApplicationDescriptor());
            // Keeps every descriptor permission whose Key is not one of the three listed above.
            var adapterPermissions = descriptor.AvailablePermissions.Where(x=>!MicroserviceSpecificPermissions.Contains(x.Key));
             applicationAuthenticationService.UpdateApplicationPermissions(settings.Id,
                descriptor.DisplayName,
                adapterPermissions
            );
        }

        /// <summary>
        /// The token is built for the setting id and pushed to the microservice before its settings
        /// are requested; the result may be null.
        /// </summary>
        private async Task<MicroserviceDescriptor> GetDescriptorAsync(IMicroserviceSettingModel dto)
        {
            var rootUri = dto.AsUri();
            var securityToken = applicationAuthenticationService.BuildNewSecurityTokenForApplication(dto.Id);
            await microserviceAdapter.RefreshMicroserviceSecurityTokenAsync(rootUri, securityToken);
            return await microserviceAdapter.GetRemoteMicroserviceSettingsAsync(rootUri);
        }

        /// <summary>
        /// Route "/api/items/" under service "svc" gives OutgoingRoute "api/items" and
        /// IncomingRoute "svc/api/items"; route "/" gives "" and "svc". Socket routes get
        /// MicroserviceHttpMethod.None.
        /// </summary>
        private MicroserviceRouteSettingInputModel MapRoute(string serviceName,
            RouteDescriptor routeDescriptor,
            long settingId)
        {
            return new MicroserviceRouteSettingInputModel() {
                IsSocket = routeDescriptor.IsSocket,
                HttpMethods = routeDescriptor.IsSocket
                    ? MicroserviceHttpMethod.None
                    : routeDescriptor.HttpMethods,
                OutgoingRoute = routeDescriptor.Route.Trim('/'),
                IncomingRoute = $"{serviceName}/{routeDescriptor.Route.Trim('/')}".Trim('/'),
                ParentSettingId = settingId,
            };
        }

        /// <summary>
        /// Reconciles stored routes with the descriptor: matching routes are updated in place under
        /// their existing Id, new ones are added, and stored ones the descriptor no longer lists
        /// are deleted.
        /// </summary>
        private void UpdateRoutesByDescriptor(long settingId, MicroserviceDescriptor descriptor)
        {
            // Keyed by the trimmed OutgoingRoute; two stored routes of one setting with the same
            // trimmed key make ToDictionary throw ArgumentException.
            var existingRoutes = routesRepository.Get().Where(x => x.ParentSettingId == settingId).ToArray()
                .ToDictionary(x => x.OutgoingRoute.Trim('/'));
            
            foreach (var routeDescriptor in descriptor.AvailableRootRoutes) {
                var route = routeDescriptor.Route.Trim('/');

                var input = MapRoute(descriptor.Name, routeDescriptor, settingId);
                // The lookup uses the trimmed route, so "/api" and "api/" match the same stored
                // route.
                if (!existingRoutes.TryGetValue(route, out var existedRoute)) {
                    routesRepository.Add(input);
                }
                else {
                    input.Id = existedRoute.Id;
                    routesRepository.Update(input);
                }
            }
            // Compares trimmed routes, the same way as the lookup above.
            foreach (var existedRoute in existingRoutes.Where(x=>!descriptor.AvailableRootRoutes.Any(v=>v.Route.Trim('/') == x.Key))) {
                routesRepository.Delete(existedRoute.Value.Id);
            }
        }

        /// <summary>
        /// Each handler removes both handlers, so whichever event fires first is handled once and
        /// the other event is ignored for this call.
        /// </summary>
        private void SubscribeForSynchronizationResult(long id, DateTimeOffset now, string uri)
        {
            // Declared null first so that each lambda can reference both delegates when it
            // unsubscribes.
            EventHandler<TransactionEventArgs> rollbackSubscriber = null;
            EventHandler<TransactionEventArgs> commitSubscriber = null;

            rollbackSubscriber = (x, y) => {
                dbContext.Session.Events.TransactionRollbacked -= rollbackSubscriber;
                dbContext.Session.Events.TransactionCommitted -= commitSubscriber;
                HandleFailedSynchronization(id, uri, now);
            };
            // A commit only unsubscribes; the success state was already saved by SynchronizeAsync.
            commitSubscriber = (x, y) => {
                dbContext.Session.Events.TransactionRollbacked -= rollbackSubscriber;
                dbContext.Session.Events.TransactionCommitted -= commitSubscriber;
            };

            dbContext.Session.Events.TransactionRollbacked += rollbackSubscriber;
            dbContext.Session.Events.TransactionCommitted += commitSubscriber;
        }

        private void HandleFailedSynchronization(long id, string uri, DateTimeOffset now)
        {
            // TryAdd leaves an existing entry as it is, and the cached version for this URI is
            // dropped.
            autoSyncTasks.ForSyncById.TryAdd(id, true);
            autoSyncTasks.Versions.TryRemove(uri, out _);

            // Writes through repoExecutor, not through the grid repository that took part in the
            // rolled-back transaction; a setting that is no longer found is skipped.
            repoExecutor.Execute(repo => {
                if (repo.TryGet(id, out var settingsDto)) {
                    // Both flags are combined with bitwise OR, and the time recorded is when the
                    // attempt began in SynchronizeAsync.
                    settingsDto.SynchronizationState = MicroserviceSynchronizationState.MicroserviceIsUnavailable |
                        MicroserviceSynchronizationState.AwaitingSynchronization;
                    settingsDto.LastSynchronizationTime = now;
                    repo.Update(settingsDto);
                }
            });
        }

        /// <summary>
        /// Stores every dependency as given; the typed logger is kept as a plain ILogger.
        /// </summary>
        public MicroserviceSettingSyncService(ILogger<MicroserviceSettingSyncService> logger,
            INotificationService notificationService,
            IApplicationLoginService applicationAuthenticationService,
            IMicroserviceAdapter microserviceAdapter,
            IDateTimeOffsetProvider timeProvider,
            DelayedMicroserviceSynchronizationTasks autoSyncTasks,
            IInScopeExecutor<IRepository<MicroserviceSettingsDto>> repoExecutor,
            IDatabaseContext dbContext,
            IGridDtoRepository<MicroserviceSettingViewModel, MicroserviceSettingDescriptorInputModel> repository,
            IGridDtoRepository<MicroserviceRouteSettingViewModel, MicroserviceRouteSettingInputModel> routesRepository)
        {
            this.logger = logger;
            this.notificationService = notificationService;
            this.applicationAuthenticationService = applicationAuthenticationService;
            this.microserviceAdapter = microserviceAdapter;
            this.timeProvider = timeProvider;
            this.autoSyncTasks = autoSyncTasks;
            this.repoExecutor = repoExecutor;
            this.dbContext = dbContext;
            this.routesRepository = routesRepository;
            this.repository = repository;
        }
    }
}
