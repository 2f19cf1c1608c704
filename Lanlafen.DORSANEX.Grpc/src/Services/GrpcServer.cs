/*
 * Builds and starts the process's gRPC server, binding every built-in service implementation plus
 * the services of the injected IGrpcAdapter instances. The constructor only stores the
 * dependencies and creates a logger, so nothing is bound or opened until Start is called. Start
 * wraps each implementation with the same LoggingInterceptor and gives all of them one shared
 * mapper. The isInitialized flag makes later Start calls skip construction, so after a successful
 * start the server and its service list are never rebuilt.
 */
using AutoMapper;
using Grpc.Core;
using Grpc.Core.Interceptors;
using Microsoft.Extensions.Logging;
using static Lanlafen.DORSANEX.Common.CollectionHelpers;

namespace Lanlafen.DORSANEX.Grpc.Services
{
  public class GrpcServer
  {
    /// <summary>
    /// Guards Start so that nothing is built a second time after a successful start.
    /// </summary>
    private bool isInitialized;
    /// <summary>
    /// Stays null until the first Start call builds the server.
    /// </summary>
    private Server server;

    private readonly Contracts.IDriverService driverService;
    private readonly Contracts.IDriverDetectionService driverDetectionService;
    private readonly Contracts.ISnapshotSubscriptionService subscriptionService;
    private readonly Contracts.IStateSubscriptionService stateSubscriptionService;
    private readonly Contracts.IPingService pingService;
    private readonly Contracts.IDriverStateConfigurationService driverStateConfigurationService;
    private readonly Contracts.IEventTransportService eventTransportService;
    private readonly Contracts.ISettingsService settingsService;
    /// <summary>
    /// Extra service definitions supplied from outside; each is bound after the built-in ones.
    /// </summary>
    private readonly IEnumerable<IGrpcAdapter> adapters;
    private readonly Contracts.ICertificateService certificateService;
    private readonly Contracts.Interfaces.Certificate.ICertificateProvider сertificateProvider;
    private readonly Contracts.IServerInfoProvider serverInfoProvider;
    private readonly Lanlafen.DORSANEX.Common.ILoggerManager loggerManager;
    /// <summary>
    /// Used both for this class's own logger and for the interceptor that logs every call.
    /// </summary>
    private readonly ILoggerFactory dorsanexLoggerFactory;
    private readonly Lanlafen.DORSANEX.Common.ILogLevelFilter logLevelFilter;
    private readonly IMapper mapper;
    private readonly GrpcServerOptions grpcServerOptions;
    private readonly LicenseManagement.ILicenseManager licenseManager;
    private readonly ILogger logger;

    public void Start()
    {
      // A configured port of 0 falls back to 45616, the same value GrpcServerOptions uses as its
      // default, so both an unset and a zero port give 45616.
      int port = grpcServerOptions.Port == 0
        ? 45616
        : grpcServerOptions.Port;

      // This message is logged on every call, including calls that find the server already
      // running.
      logger.LogInformation("Starting GRPC Server on port {port}", port);

      if (!isInitialized) {
        // One interceptor instance is shared by every bound service, including the adapter
        // services added below.
        var interceptor = new LoggingInterceptor(dorsanexLoggerFactory);
        // All services and the listening port must be in place before server.Start, so they are
        // set here in the object initializer. The port binds Host and port with
        // ServerCredentials.Insecure, so connections carry no TLS.
        server = new Server(GrpcChannelOptions.DefaultOptions)
        {
          Services =
        {
          ProtoContracts.DriverService.BindService(new DriverServiceGrpc(driverService, mapper)).Intercept(interceptor),
          ProtoContracts.DriverDetectionService.BindService(new DriverDetectionServiceGrpc(driverDetectionService, mapper)).Intercept(interceptor),
          ProtoContracts.SnapshotSubscriptionService.BindService(new SnapshotSubscriptionServiceGrpc(subscriptionService, mapper)).Intercept(interceptor),
          ProtoContracts.StateSubscriptionService.BindService(new StateSubscriptionServiceGrpc(stateSubscriptionService, mapper)).Intercept(interceptor),
          ProtoContracts.PingService.BindService(new PingServiceGrpc(pingService, mapper)).Intercept(interceptor),
          ProtoContracts.DriverStateConfigurationService.BindService(new DriverStateConfigurationServiceGrpc(driverStateConfigurationService, mapper)).Intercept(interceptor),
          ProtoContracts.EventTransportService.BindService(new EventTransportServiceGrpc(eventTransportService, mapper)).Intercept(interceptor),
          ProtoContracts.SettingsService.BindService(new SettingsServiceGrpc(settingsService, mapper)).Intercept(interceptor),
          ProtoContracts.LicenseManagementService.BindService(new LicenseManagementServiceGrpc(serverInfoProvider, mapper, licenseManager)).Intercept(interceptor),
          ProtoContracts.CertificateProvider.BindService(new CertificateProviderGrpc(сertificateProvider, mapper)).Intercept(interceptor),
          ProtoContracts.CertificateService.BindService(new CertificateServiceGrpc(certificateService, mapper)).Intercept(interceptor),
          ProtoContracts.LogSettingsService.BindService(new LogSettingServiceGrpc(loggerManager, logLevelFilter, mapper)).Intercept(interceptor)
        },

          Ports =
        {
          new ServerPort(grpcServerOptions.Host, port, ServerCredentials.Insecure)
        }
        };
        // Adapter services are added after the server is constructed but still before Start, and
        // each is wrapped in the same interceptor.
        adapters.ForEach(adapter => server.Services.Add(adapter.BindService().Intercept(interceptor)));
        server.Start();
        // The flag is set only after Start returns, so if Start throws it stays false and a later
        // call builds a new Server.
        isInitialized = true;
        logger.LogInformation("GRPC Server started.");
      }
    }

    public GrpcServer(Contracts.IDriverService driverService, Contracts.IDriverDetectionService driverDetectionService, Contracts.ISnapshotSubscriptionService subscriptionService, Contracts.IStateSubscriptionService stateSubscriptionService, Contracts.IPingService pingService, Contracts.IDriverStateConfigurationService driverStateConfigurationService, Contracts.IEventTransportService eventTransportService, Contracts.ISettingsService settingsService, Contracts.IServerInfoProvider serverInfoProvider, IEnumerable<IGrpcAdapter> adapters, Contracts.ICertificateService certificateService, Contracts.Interfaces.Certificate.ICertificateProvider сertificateProvider, IMapper mapper, Lanlafen.DORSANEX.Common.ILoggerManager loggerManager, ILoggerFactory dorsanexLoggerFactory, Lanlafen.DORSANEX.Common.ILogLevelFilter logLevelFilter, GrpcServerOptions grpcServerOptions, LicenseManagement.ILicenseManager licenseManager)
    {
      this.driverService = driverService;
      this.driverDetectionService = driverDetectionService;
      this.subscriptionService = subscriptionService;
      this.stateSubscriptionService = stateSubscriptionService;
      this.pingService = pingService;
      this.driverStateConfigurationService = driverStateConfigurationService;
      this.eventTransportService = eventTransportService;
      this.settingsService = settingsService;
      this.adapters = adapters;
      this.certificateService = certificateService;
      this.сertificateProvider = сertificateProvider;
      this.serverInfoProvider = serverInfoProvider;
      this.loggerManager = loggerManager;
      this.dorsanexLoggerFactory = dorsanexLoggerFactory;
      this.logLevelFilter = logLevelFilter;
      this.mapper = mapper;
      this.grpcServerOptions = grpcServerOptions;
      this.licenseManager = licenseManager;
      // The logger comes from the same factory that is later passed to LoggingInterceptor.
      logger = dorsanexLoggerFactory.CreateLogger<GrpcServer>();
    }
  }
}
