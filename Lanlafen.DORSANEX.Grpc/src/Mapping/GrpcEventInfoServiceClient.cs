/*
 * Wraps the generated EventInfoService client so callers can send contract events: the constructor
 * opens a channel with the timeout interceptor, and SendEvents maps the events and sends them in
 * one blocking call.
 */
using Grpc.Core;
using Grpc.Core.Interceptors;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using Lanlafen.DORSANEX.Grpc.Client;
using Lanlafen.DORSANEX.Grpc.ProtoContracts;
using Contracts = Lanlafen.DORSANEX.Contracts;

namespace Lanlafen.DORSANEX.Grpc.Mapping
{
    public class GrpcEventInfoServiceClient
    {
        private readonly EventInfoService.EventInfoServiceClient client;
        private readonly EventInfoRequestMapper mapper;

        public GrpcEventInfoServiceClient(string ipAddress, ushort port, ILogger logger, IOptionsMonitor<GrpcClientOptions> grpcClientOptions)
        {
            // start the GRPC client
            mapper = new EventInfoRequestMapper(logger);
            // ChannelCredentials.Insecure means the channel uses plaintext without TLS.
            var channel = new Channel($"{ipAddress}:{port}", ChannelCredentials.Insecure, GrpcChannelOptions.DefaultOptions);
            var invoker = channel.Intercept(new DorsanexClientInterceptor(ipAddress, port, logger, grpcClientOptions));
            this.client = new EventInfoService.EventInfoServiceClient(invoker);
        }

        public void SendEvents(Contracts.EventInfo[] events)
        {
            EventInfoRequest message = mapper.Map(events);
            // Exceptions from the call, including deadline expiry, are logged by the interceptor
            // and then reach the caller.
            client.SendEventEnfo(message);
        }
    }
}
