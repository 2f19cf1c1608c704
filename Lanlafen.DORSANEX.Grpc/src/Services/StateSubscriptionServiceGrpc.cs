/*
 * Manages subscriptions to system state over gRPC, following the same pattern as the snapshot
 * subscription service. Listing and creating subscriptions pass the caller's IP address, taken
 * from the gRPC peer string, to IStateSubscriptionService. Unsubscribing and renewing use only the
 * subscription identifier. Each call is handled synchronously, with the IMapper converting between
 * proto and contract types.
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
    /// Grpc-сервис для управления подписками на состояние системы
    /// </summary>
    public class StateSubscriptionServiceGrpc : StateSubscriptionService.StateSubscriptionServiceBase
    {
        #region Private members

        /// <summary>
        /// Holds the state subscriptions; every handler hands its work to it.
        /// </summary>
        private readonly IStateSubscriptionService service;

        /// <summary>
        /// Converts identifiers and state subscription configurations between proto and contract
        /// types.
        /// </summary>
        private readonly IMapper mapper;

        #endregion

        #region  Constructors

        /// <summary>
        /// Инициализация <see cref="StateSubscriptionServiceGrpc"/>
        /// </summary>
        /// <param name="service"><see cref="IStateSubscriptionService"/></param>
        /// <param name="mapper"><see cref="IMapper"/></param>
        public StateSubscriptionServiceGrpc(IStateSubscriptionService service, IMapper mapper)
        {
            this.service = service;
            this.mapper = mapper;
        }

        #endregion

        
        #region StateSubscriptionService

        private string GetRemoteAddress(ServerCallContext context)
        {
            var uri = new System.Uri(context.Peer);

            var endPoint = IPEndPoint.Parse(uri.AbsolutePath);

            return endPoint.Address.ToString();
        }

        /// <inheritdoc />
        public override Task<StateSubscriptionServiceGetSubscriptionIdentifiersResponse> GetSubscriptionIdentifiers(StateSubscriptionServiceGetSubscriptionIdentifiersRequest request, ServerCallContext context)
        {
            // The identifiers asked for depend on the caller's address, which is passed to the
            // service.
            var remoteAddress = GetRemoteAddress(context);

            var result = service.GetSubscriptionIdentifiers(remoteAddress);

            // A repeated proto field is read-only, so the mapped list is added through the
            // collection initializer and not assigned.
            return Task.FromResult(new StateSubscriptionServiceGetSubscriptionIdentifiersResponse 
                                       { 
                                           Result = { mapper.Map<Google.Protobuf.Collections.RepeatedField<string>>(result) }
                                       });
        }

        /// <inheritdoc />
        public override Task<StateSubscriptionServiceGetSubscriptionsResponse> GetSubscriptions(StateSubscriptionServiceGetSubscriptionsRequest request, ServerCallContext context)
        {
            var remoteAddress = GetRemoteAddress(context);
            
            var result = service.GetSubscriptions(remoteAddress);

            // Each mapped StateSubscriptionConfigurationInfo is added to Result; an empty source
            // gives an empty list.
            return Task.FromResult(new StateSubscriptionServiceGetSubscriptionsResponse
                                       {
                                           Result = { mapper.Map<Google.Protobuf.Collections.RepeatedField<ProtoContracts.StateSubscriptionConfigurationInfo>> (result)  }
                                       });
        }

        /// <inheritdoc />
        public override Task<VoidResponse> Subscribe(StateSubscriptionServiceSubscribeRequest request, ServerCallContext context)
        {
            // The address is resolved before anything is mapped, so a bad peer string ends the
            // call early.
            var remoteAddress = GetRemoteAddress(context);

            // The configuration is mapped to the contract type and passed on together with the
            // caller's address.
            service.Subscribe(mapper.Map<Contracts.StateSubscriptionConfigurationInfo>(request.ConfigurationInfo), remoteAddress);

            return Task.FromResult(new VoidResponse());
        }

        /// <inheritdoc />
        public override Task<VoidResponse> Unsubscribe(StateSubscriptionServiceUnsubscribeRequest request, ServerCallContext context)
        {
            // Only the mapped identifier is passed; no address is involved.
            service.Unsubscribe(mapper.Map<System.Guid>(request.SubscriptionIdentifier));

            return Task.FromResult(new VoidResponse());
        }

        /// <inheritdoc />
        public override Task<VoidResponse> Renew(StateSubscriptionServiceRenewRequest request, ServerCallContext context)
        {
            // Renewal uses the identifier alone, the same as Unsubscribe.
            service.Renew(mapper.Map<System.Guid>(request.SubscriptionIdentifier));

            return Task.FromResult(new VoidResponse());
        }

        #endregion
    }
}
