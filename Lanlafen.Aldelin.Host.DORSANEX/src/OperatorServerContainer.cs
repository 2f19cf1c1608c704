/*
 * Keeps one OperatorServer per SignalR connection id and gives each the same shared services,
 * including a single EquipmentStateRecordContext built in the constructor. RegisterOperator
 * creates the server for a new connection. The indexer looks it up for each hub call and rejects
 * unknown ids. UnregisterOperator disposes the server's subscriptions and drops it. The map is a
 * ConcurrentDictionary, so calls from different connections can touch it without extra locking.
 */
using System.Reactive.Linq;
using Microsoft.AspNetCore.SignalR;
using Microsoft.Extensions.Logging;
using Lanlafen.Aldelin.Host.Base;
using System.Collections.Concurrent;
using DORSANEX.Adapter.Contracts;
using Lanlafen.DORSANEX.RealtimeContext;
using Lanlafen.Aldelin.Host.Security;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class OperatorServerContainer
{
  /// <summary>
  /// Keyed by connection id. The user's SID is stored only inside the server, so one user with two
  /// connections gets two servers.
  /// </summary>
  private readonly ConcurrentDictionary<string, OperatorServer> servers = new ConcurrentDictionary<string, OperatorServer>();
  private readonly ILogger<OperatorServerContainer> logger;
  private readonly IJobService jobService;
  private readonly IJobNotificationService jobNotificationService;
  private readonly ITicketService ticketService;
  private readonly DorsanexSettings settings;
  private readonly IStructuralUnitNotifier structuralUnitNotifier;
  private readonly EquipmentStateRecordContext equipmentStateRecordContext;
  private readonly JobMapper jobDtoMapper;
  private readonly ICommonSessionExecutor commonSessionExecutor;
  private readonly IEquipmentStaffService equipmentStaffService;
  private readonly IPersonalShiftService personalShiftService;
  private readonly IEventSource eventSource;
  private readonly ForemanShiftNotificationService masterRegistrationService;
  private readonly ISecurityPermissionService securityPermissionService;
  private readonly IUserStore userStore;

  /// <summary>
  /// Used for hub calls. An id never registered, or already unregistered, is logged as an error and
  /// rejected with a HubException carrying "Unauthorized", which SignalR passes to the calling
  /// client.
  /// </summary>
  public OperatorServer this[string connectionId]
  {
    get
    {
      if (!servers.ContainsKey(connectionId))
      {
        logger.LogError("Unauthorized SignalR connection. ConnectionId: " + connectionId + ".");
        throw new HubException("Unauthorized");
      }

      return servers[connectionId];
    }
  }

  /// <summary>
  /// downtimeReasonService and dateTimeOffsetProvider are used only to build the shared state
  /// context; the other services are kept to be passed on to each server.
  /// </summary>
  public OperatorServerContainer(
    ILogger<OperatorServerContainer> logger,
    DowntimeReasonService downtimeReasonService,
    IJobService jobService,
    IJobNotificationService jobNotificationService,
    ITicketService ticketService,
    DorsanexSettings settings,
    IStructuralUnitNotifier structuralUnitNotifier,
    JobMapper jobDtoMapper,
    ICommonSessionExecutor commonSessionExecutor,
    IEquipmentStaffService equipmentStaffService,
    IPersonalShiftService personalShiftService,
    IEventSource eventSource,
    ForemanShiftNotificationService masterRegistrationService,
    ISecurityPermissionService securityPermissionService,
    IUserStore userStore,
    global::DORSANEX.Core.Services.IDateTimeOffsetProvider dateTimeOffsetProvider)
  {
    this.logger = logger;
    this.jobService = jobService;
    this.jobNotificationService = jobNotificationService;
    this.ticketService = ticketService;
    this.settings = settings;
    this.structuralUnitNotifier = structuralUnitNotifier;
    // Built once here and shared by every operator server. Its arguments are fixed: false and a
    // zero TimeSpan, with the host's clock.
    this.equipmentStateRecordContext = new EquipmentStateRecordContext(downtimeReasonService, false, TimeSpan.Zero, dateTimeOffsetProvider);
    this.jobDtoMapper = jobDtoMapper;
    this.commonSessionExecutor = commonSessionExecutor;
    this.equipmentStaffService = equipmentStaffService;
    this.personalShiftService = personalShiftService;
    this.masterRegistrationService = masterRegistrationService;
    this.securityPermissionService = securityPermissionService;
    this.userStore = userStore;
    this.eventSource = eventSource;
  }

  public void UnregisterOperator(string connectionId)
  {
    // An unknown id is logged at information level and otherwise ignored, so a disconnect from a
    // connection that never registered changes nothing.
    if (!servers.ContainsKey(connectionId))
    {
      logger.LogInformation("Unauthorized SignalR connection disconnected. ConnectionId: " + connectionId + ".");
      return;
    }

    // Dispose runs before removal so the server's subscriptions stop sending to this connection;
    // the logged count is taken after removal.
    servers[connectionId].Dispose();
    servers.TryRemove(connectionId, out _);
    logger.LogInformation($"Operator unregistered: {connectionId}. Operators count: {servers.Count}.");
  }

  public void RegisterOperator(IOperatorClient client, string connectionId, string userSid)
  {
    // A duplicate id throws InvalidOperationException and the existing server is kept unchanged.
    if (servers.ContainsKey(connectionId))
    {
      throw new InvalidOperationException("SignalR connection with ConnectionId " + connectionId + " is already registered.");
    }
    // The server is stored before any of its subscriptions exist; they start later through
    // GetOperatorInfo and SetupSubscriptions.
    servers[connectionId] = new OperatorServer(client, userSid, equipmentStateRecordContext, ticketService, jobService, jobNotificationService, settings, structuralUnitNotifier, jobDtoMapper, commonSessionExecutor, equipmentStaffService, personalShiftService, eventSource, masterRegistrationService, securityPermissionService, userStore);
    logger.LogInformation($"Operator registered: {connectionId}. Operators count: {servers.Count}.");
  }
}
