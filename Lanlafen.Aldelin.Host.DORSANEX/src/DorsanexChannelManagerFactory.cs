/*
 * Builds a channel manager for a server address. The mapper comes from the constructor, and on
 * each call a logger, the gRPC clients and the client options are resolved from the service
 * provider. Only the gRPC channel type is handled.
 */
using System;
using DORSANEX.Core.Microservice;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using Lanlafen.DORSANEX.DorsanexClient;
using Lanlafen.DORSANEX.Grpc;
using Lanlafen.DORSANEX.Grpc.Client;
using Microsoft.Extensions.DependencyInjection;
using AutoMapper;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class DorsanexChannelManagerFactory : IDorsanexChannelManagerFactory
    {
        private readonly IMapper mapper;
        private readonly IServiceProvider serviceProvider;

        public IDorsanexChannelManager Create(ChannelType channelType, string serverHostName, uint serverPort)
        {
            if (channelType == ChannelType.Grpc)
            {
                return new GrpcDorsanexChannelManager(serverHostName, serverPort, mapper,
                                                serviceProvider.GetRequiredService<ILogger<GrpcDorsanexChannelManager>>(),
                                                serviceProvider.GetServices<IGrpcClient>(),
                                                serviceProvider.GetRequiredService<IOptionsMonitor<GrpcClientOptions>>());
            }
            // Any other channel type fails here, with the type name as the exception message.
            throw new NotImplementedException($"{channelType}");
        }

        public DorsanexChannelManagerFactory(IMapper mapper, IServiceProvider serviceProvider)
        {
            this.mapper = mapper;
            this.serviceProvider = serviceProvider;
        }
    }
}
