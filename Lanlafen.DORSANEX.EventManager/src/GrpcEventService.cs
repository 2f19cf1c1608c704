/*
 * Hosts the gRPC event info service on a configured host and port. Start builds and starts a
 * Server, retrying on IOException, and Stop kills it. The isInitialized flag guards both, so
 * repeated calls do nothing.
 */
using System;
using Microsoft.Extensions.Logging;
using Lanlafen.DORSANEX.Grpc;
using Microsoft.Extensions.Options;
using Grpc.Core;
using ProtoContracts = Lanlafen.DORSANEX.Grpc.ProtoContracts;

namespace Lanlafen.DORSANEX.EventManager;

public class GrpcEventService
{
    private bool isInitialized;
    private readonly ILogger<GrpcEventService> logger;

    private readonly string hostname;
    private readonly ushort port;

    private readonly IServerEventHandler eventHandler;
    private Server server;

    public void Start ()
    {
        if (isInitialized)
            return;

        bool connected = false;
        int attempts = 0;
        // Up to six attempts are made, 10 seconds apart. The sixth IOException is rethrown, so
        // Start can block for about 50 seconds before failing; other exception types escape at
        // once.
        while (!connected)
        {
            try
            {
                Initialize();
                connected = true;
                isInitialized = true;
            }
            catch(System.IO.IOException)
            {
                attempts++;
                if (attempts > 5)
                    throw;

                System.Threading.Thread.Sleep(TimeSpan.FromSeconds(10));
            }
        }
    }

    public void Stop()
    {
        if (!isInitialized)
            return;

        // KillAsync is not awaited, so Stop returns before shutdown completes.
        server.KillAsync();
        isInitialized = false;
    }

    private void Initialize ()
    {
        server = new Server(GrpcChannelOptions.DefaultOptions)
        {
            Services =
            {
                ProtoContracts.EventInfoService.BindService(
                    new GrpcEventInfoService(eventHandler, logger)
                )
            },
            Ports = { new ServerPort(hostname, port, ServerCredentials.Insecure) }
        };
        server.Start();
    }

    public GrpcEventService(IServerEventHandler eventHandler, IOptions<GrpcEventServiceOptions> options, ILogger<GrpcEventService> logger)
    {
        this.eventHandler = eventHandler;
        this.logger = logger;

        // Missing options fall back to all interfaces and DefaultPort, and a configured port of 0
        // is also replaced by DefaultPort.
        hostname = options.Value?.Host ?? "0.0.0.0";
        port = options.Value?.Port ?? GrpcEventServiceOptions.DefaultPort;
        if (port == 0)
            port = GrpcEventServiceOptions.DefaultPort;
    }
}
