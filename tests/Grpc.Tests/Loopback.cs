using System.Net;
using System.Net.Sockets;
using AutoMapper;
using Lanlafen.DORSANEX.Grpc.Client;
using Lanlafen.DORSANEX.Grpc.Mapping;
using Microsoft.Extensions.Options;

namespace Grpc.Tests;

/// <summary>
/// What the tests share: a free port on 127.0.0.1, the mapper a host builds from Lanlafen.DORSANEX.Grpc's profiles, and
/// the client options the host binds.
/// </summary>
internal static class Loopback
{
    public const string Host = "127.0.0.1";

    public static int FreePort()
    {
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        var port = ((IPEndPoint) listener.LocalEndpoint).Port;
        listener.Stop();
        return port;
    }

    public static MapperConfiguration MapperConfiguration() => new(cfg =>
    {
        cfg.AddProfile<ProtoMappingProfile>();
        cfg.AddProfile<CommonProtoMapProfile>();
        cfg.AddProfile<ExternalInterfacesProtoMapProfile>();
    });

    public static IOptionsMonitor<GrpcClientOptions> ClientOptions()
    {
        var options = new GrpcClientOptions();
        return new OptionsMonitor(options);
    }

    private sealed class OptionsMonitor(GrpcClientOptions value) : IOptionsMonitor<GrpcClientOptions>
    {
        public GrpcClientOptions CurrentValue => value;
        public GrpcClientOptions Get(string name) => value;
        public IDisposable OnChange(Action<GrpcClientOptions, string> listener) => null;
    }
}
