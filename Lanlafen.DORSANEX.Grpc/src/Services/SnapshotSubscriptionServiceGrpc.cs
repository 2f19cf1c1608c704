/*
 * Manages snapshot subscriptions over gRPC for remote clients. Listing and creating subscriptions
 * pass the caller's IP address, taken from the gRPC peer string, to ISnapshotSubscriptionService
 * together with the request data. Unsubscribing and renewing go by subscription identifier alone.
 * All work is handed to the service synchronously, and the IMapper converts between proto and
 * contract types in both directions.
 */
using AutoMapper;
using Grpc.Core;
using System.Net;
using System.Threading.Tasks;
using Lanlafen.DORSANEX.Contracts;
using Lanlafen.DORSANEX.Grpc.ProtoContracts;

namespace Lanlafen.DORSANEX.Grpc.Services
{
    /// <summary>
    /// Grpc-сервис для управления подписками на снимки данных
    /// </summary>
    public class SnapshotSubscriptionServiceGrpc : SnapshotSubscriptionService.SnapshotSubscriptionServiceBase
    {
        #region Private members

        /// <summary>
        /// Holds the snapshot subscriptions; every handler hands its work to it.
        /// </summary>
        private readonly ISnapshotSubscriptionService service;

        /// <summary>
        /// Converts identifiers and subscription configurations between proto and contract types.
        /// </summary>
        private readonly IMapper mapper;

        #endregion

        #region  Constructors

        /// <summary>
        /// Инициализация <see cref="SnapshotSubscriptionServiceGrpc"/>
        /// </summary>
        /// <param name="service"><see cref="ISnapshotSubscriptionService"/></param>
        /// <param name="mapper"><see cref="IMapper"/></param>
        public SnapshotSubscriptionServiceGrpc(ISnapshotSubscriptionService service, IMapper mapper)
        {
            this.service = service;
            this.mapper = mapper;
        }

        #endregion

        
        #region SnapshotSubscriptionService

        private string GetRemoteAddress(ServerCallContext context)
        {
            var uri = new System.Uri(context.Peer);

            var endPoint = IPEndPoint.Parse(uri.AbsolutePath);

            return endPoint.Address.ToString();
        }

        /// <inheritdoc />
        public override Task<SnapshotSubscriptionServiceGetSubscriptionIdentifiersResponse> GetSubscriptionIdentifiers(SnapshotSubscriptionServiceGetSubscriptionIdentifiersRequest request, ServerCallContext context)
        {
            // The caller's address is what the service receives, so the result depends on which
            // host is asking.
            var remoteAddress = GetRemoteAddress(context);

            var result = service.GetSubscriptionIdentifiers(remoteAddress);

            // The mapped RepeatedField is added into the response's read-only Result collection
            // through the collection initializer, because a repeated proto field cannot be
            // assigned.
            return Task.FromResult(new SnapshotSubscriptionServiceGetSubscriptionIdentifiersResponse 
                                       { 
                                           Result = { mapper.Map<Google.Protobuf.Collections.RepeatedField<string>>(result) }
                                       });
        }

        /// <inheritdoc />
        public override Task<SnapshotSubscriptionServiceGetSubscriptionsResponse> GetSubscriptions(SnapshotSubscriptionServiceGetSubscriptionsRequest request, ServerCallContext context)
        {
            var remoteAddress = GetRemoteAddress(context);
            
            var result = service.GetSubscriptions(remoteAddress);

            // Same initializer pattern: every mapped configuration is added to Result, and an
            // empty source gives an empty list.
            return Task.FromResult(new SnapshotSubscriptionServiceGetSubscriptionsResponse
                                       {
                                           Result = { mapper.Map<Google.Protobuf.Collections.RepeatedField<ProtoContracts.SubscriptionConfigurationInfo>> (result)  }
                                       });
        }

        /// <inheritdoc />
        public override Task<VoidResponse> Subscribe(SnapshotSubscriptionServiceSubscribeRequest request, ServerCallContext context)
        {
            // The address is resolved first, so an unparsable peer fails the call before the
            // service is touched.
            var remoteAddress = GetRemoteAddress(context);

            // The configuration is mapped to the contract type and handed to the service together
            // with the caller's address.
            service.Subscribe(mapper.Map<Contracts.SubscriptionConfigurationInfo>(request.ConfigurationInfo), remoteAddress);

            return Task.FromResult(new VoidResponse());
        }

        /// <inheritdoc />
        public override Task<VoidResponse> Unsubscribe(SnapshotSubscriptionServiceUnsubscribeRequest request, ServerCallContext context)
        {
            // Only the identifier is passed here; the caller's address is not consulted.
            service.Unsubscribe(mapper.Map<System.Guid>(request.SubscriptionIdentifier));

            return Task.FromResult(new VoidResponse());
        }

        /// <inheritdoc />
        public override Task<VoidResponse> Renew(SnapshotSubscriptionServiceRenewRequest request, ServerCallContext context)
        {
            // Renewal, like unsubscribing, goes by identifier alone.
            service.Renew(mapper.Map<System.Guid>(request.SubscriptionIdentifier));

            return Task.FromResult(new VoidResponse());
        }

        #endregion
    }
}
