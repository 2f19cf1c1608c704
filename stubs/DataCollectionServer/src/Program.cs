// Starts the data-collection server stand-in on 127.0.0.1: the REST API at the ASP.NET Core URL
// (--urls, default http://127.0.0.1:45616, the host's DefaultDorsanexServerPort) and Lanlafen.DORSANEX.Grpc's gRPC server at
// Grpc:Host / Grpc:Port (default 127.0.0.1:45618), which the REST port also reaches for gRPC clients.
using AutoMapper;
using Lanlafen.DORSANEX.Common;
using Lanlafen.DORSANEX.Contracts;
using Lanlafen.DORSANEX.Contracts.Interfaces.Certificate;
using Lanlafen.DORSANEX.Grpc.Client;
using Lanlafen.DORSANEX.Grpc.Mapping;
using Lanlafen.DORSANEX.Grpc.Services;

namespace DataCollectionServer;

public static class Program
{
    public static async Task Main(string[] args)
    {
        await using var app = Build(args);
        await app.RunAsync();
    }

    public static WebApplication Build(string[] args)
    {
        var builder = WebApplication.CreateBuilder(args);
        if (string.IsNullOrEmpty(builder.Configuration["urls"]))
            builder.WebHost.UseUrls("http://127.0.0.1:45616");
        var grpcOptions = new GrpcServerOptions { Host = "127.0.0.1", Port = 45618 };
        builder.Configuration.GetSection("Grpc").Bind(grpcOptions);
        // GrpcServer takes port 0 for 45616; the REST port hands gRPC connections on to it (see GrpcTunnel).
        var grpcPort = grpcOptions.Port == 0 ? 45616 : grpcOptions.Port;
        builder.WebHost.ConfigureKestrel(kestrel => kestrel.ConfigureEndpointDefaults(listen =>
            listen.Use(next => connection => GrpcTunnel.HandleAsync(connection, next, grpcPort))));

        builder.Services.AddSingleton<Drivers>();
        builder.Services.AddSingleton<ServerSettings>();
        builder.Services.AddSingleton<Events>();
        builder.Services.AddOptions<GrpcClientOptions>();
        builder.Services.AddSingleton(_ => new MapperConfiguration(cfg =>
        {
            cfg.AddProfile<ProtoMappingProfile>();
            cfg.AddProfile<CommonProtoMapProfile>();
            cfg.AddProfile<ExternalInterfacesProtoMapProfile>();
            cfg.AddProfile<CommonMapProfile>();
            cfg.AddProfile<DORSANEX.Interface.OPCUA.Contracts.OpcUaInterfaceGrpcMapProfile>();
            cfg.AddProfile<DORSANEX.Interface.Mqtt.Contracts.MqttInterfaceGrpcMapProfile>();
        }).CreateMapper());
        builder.Services.AddSingleton(sp =>
        {
            var drivers = sp.GetRequiredService<Drivers>();
            var settings = sp.GetRequiredService<ServerSettings>();
            return new GrpcServer(ContractProxy<IDriverService>.Over(drivers), ContractProxy<IDriverDetectionService>.Over(null),
                ContractProxy<ISnapshotSubscriptionService>.Over(null), ContractProxy<IStateSubscriptionService>.Over(null), settings,
                ContractProxy<IDriverStateConfigurationService>.Over(drivers), ContractProxy<IEventTransportService>.Over(settings), ContractProxy<ISettingsService>.Over(null), settings,
                [ActivatorUtilities.CreateInstance<OpcUaInterface>(sp), ActivatorUtilities.CreateInstance<MqttInterface>(sp)],
                ContractProxy<ICertificateService>.Over(null), ContractProxy<ICertificateProvider>.Over(null), sp.GetRequiredService<IMapper>(),
                ContractProxy<ILoggerManager>.Over(null), sp.GetRequiredService<ILoggerFactory>(), ContractProxy<ILogLevelFilter>.Over(null),
                grpcOptions, settings);
        });

        var app = builder.Build();
        app.Lifetime.ApplicationStarted.Register(() => app.Services.GetRequiredService<GrpcServer>().Start());
        RestApi.Map(app);
        return app;
    }
}
