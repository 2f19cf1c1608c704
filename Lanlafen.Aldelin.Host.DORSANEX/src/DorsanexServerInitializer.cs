/*
 * Creates the first DORSANEX server record when the store has none, but only after a live server
 * answers a ping within a bounded wait. It then enrolls the server and, if the server has no event
 * transports yet, registers a gRPC transport that points back at this host. OnInitialize runs the
 * whole sequence synchronously, blocking on each async client call, and IsServerAvailable turns
 * each ping into a flag. Each early return skips all the steps after it.
 */
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using System;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using Lanlafen.DORSANEX.Contracts;
using Lanlafen.DORSANEX.EventManager;
using Lanlafen.Orm;

namespace Lanlafen.Aldelin.Host.DORSANEX;

[DataInitializer("DorsanexServer")]
public class DorsanexServerInitializer : IDataInitializer
{
  /// <summary>
  /// This is the total time budget for the availability loop; together with the 5-second sleep it
  /// limits how many pings are tried.
  /// </summary>
  private readonly TimeSpan waitForDorsanexServer = TimeSpan.FromSeconds(30);
  private readonly DorsanexServerService dorsanexServerService;
  private readonly IDorsanexServerSettingsRestClient dorsanexServerSettingsRestClient;
  private readonly IDorsanexServerEnrollmentClient enrollmentClient;
  private readonly IOptions<DorsanexHostOptions> dorsanexHostOptions;
  private readonly IOptions<GrpcEventServiceOptions> grpcEventServiceOptions;
  private readonly ILogger<DorsanexServerInitializer> logger;

  public DorsanexServerInitializer(
    DorsanexServerService dorsanexServerService,
    IDorsanexServerSettingsRestClient dorsanexServerSettingsRestClient,
    IDorsanexServerEnrollmentClient enrollmentClient,
    IOptions<DorsanexHostOptions> dorsanexHostOptions,
    IOptions<GrpcEventServiceOptions> grpcEventServiceOptions,
    ILogger<DorsanexServerInitializer> logger)
  {
    this.dorsanexServerService = dorsanexServerService;
    this.dorsanexServerSettingsRestClient = dorsanexServerSettingsRestClient;
    this.enrollmentClient = enrollmentClient;
    this.dorsanexHostOptions = dorsanexHostOptions;
    this.grpcEventServiceOptions = grpcEventServiceOptions;
    this.logger = logger;
  }

  public void OnInitialize()
  {
    // Any existing Server row means setup has already happened, so nothing is created or changed.
    var isDorsanexServerFound = Query.All<Server>().Any();
    if (isDorsanexServerFound)
    {
      return;
    }
    var dorsanexServer = new ServerWithSettingsModel
    {
      Name = "DORSANEXServer",
      HostName = string.IsNullOrEmpty(dorsanexHostOptions.Value.DefaultDorsanexServerAddress)
        ? "127.0.0.1"
        : dorsanexHostOptions.Value.DefaultDorsanexServerAddress,
      Port = (uint) dorsanexHostOptions.Value.DefaultDorsanexServerPort
    };
    logger.LogInformation("Creating DORSANEX Server with hostname {Hostname}:{Port}", dorsanexServer.HostName, dorsanexServer.Port);
    logger.LogInformation("Waiting for DORSANEX Server to start up...");
    // The endpoint gets id 0 because the server is not stored yet; it is used only for pinging.
    var endpoint = new DorsanexServerEndpoint(0, dorsanexServer.Name, dorsanexServer.HostName, dorsanexServer.Port);
    var start = Stopwatch.GetTimestamp();
    dorsanexServer.HasErrors = !IsServerAvailable(endpoint);
    // When pings fail quickly, they run at about 0, 5, 10, 15, 20, 25 and 30 seconds, seven in
    // all. The elapsed time is checked before each sleep, so a check at 25 seconds still allows
    // one more ping near 30.
    while (Stopwatch.GetElapsedTime(start) < waitForDorsanexServer && dorsanexServer.HasErrors)
    {
      Thread.Sleep(5000);
      dorsanexServer.HasErrors = !IsServerAvailable(endpoint);
    }
    logger.LogInformation("Server check completed. HasErrors: {HasErrors}, ServerErrors: {ServerErrors}", dorsanexServer.HasErrors, dorsanexServer.ServerErrors);
    if (dorsanexServer.HasErrors)
    {
      return;
    }
    // The server is persisted only after a successful ping, and later calls use the stored
    // record's endpoint.
    var server = dorsanexServerService.Add(dorsanexServer.Name, dorsanexServer.HostName, dorsanexServer.Port);
    dorsanexServer.Id = server.Id;
    enrollmentClient.EnrollAsync(server.ToDorsanexServerEndpoint()).GetAwaiter().GetResult();

    var hostForTransport =
      AddressHelper.GetHostNameForTransportFromServerToHost(dorsanexServer.HostName,
        dorsanexHostOptions.Value.DefaultHostAddress);
    // If no transport host is resolved, transport setup is skipped, but the server stays added and
    // enrolled.
    if (string.IsNullOrEmpty(hostForTransport))
    {
      return;
    }
    var serverEndpoint = server.ToDorsanexServerEndpoint();
    var transports = dorsanexServerSettingsRestClient.GetEventTransportsAsync(serverEndpoint).GetAwaiter().GetResult();
    // Any existing transport, of any kind, prevents this one from being added; a new one gets a
    // fresh TransportIdentifier.
    if (transports.Length == 0)
    {
      dorsanexServerSettingsRestClient.AddEventTransportAsync(serverEndpoint, new GrpcEventTransportInfo
      {
        Name = "DORSANEX Host",
        IpAddress = hostForTransport,
        Port = grpcEventServiceOptions.Value.Port,
        RestPeriod = TimeSpan.FromSeconds(1),
        ResendingPeriod = TimeSpan.FromSeconds(15),
        Transport = EventTransportType.GrpcTransport,
        TransportIdentifier = Guid.NewGuid(),
      }).GetAwaiter().GetResult();
    }
  }

  /// <summary>
  /// Pings once; any exception counts as unavailable and is logged as a warning, so the caller's
  /// retry loop never throws from a failed ping.
  /// </summary>
  private bool IsServerAvailable(DorsanexServerEndpoint endpoint)
  {
    try
    {
      dorsanexServerSettingsRestClient.PingAsync(endpoint).GetAwaiter().GetResult();
      return true;
    }
    catch (Exception e)
    {
      logger.LogWarning(e, "DORSANEX Server {Host}:{Port} is not available yet.", endpoint.HostName, endpoint.Port);
      return false;
    }
  }

  public void OnStart()
  {
  }
}
