/*
 * Answers health checks over gRPC by asking the injected IPingService and turning its answers into
 * booleans for the proto responses. Both calls are synchronous, read nothing from the request and
 * return completed tasks.
 */
using AutoMapper;
using Grpc.Core;
using System.Threading.Tasks;
using Lanlafen.DORSANEX.Contracts;
using Lanlafen.DORSANEX.Grpc.ProtoContracts;

namespace Lanlafen.DORSANEX.Grpc.Services
{
    /// <summary>
    /// Grpc-сервис для работы с состоянием системы
    /// </summary>
    public class PingServiceGrpc : PingService.PingServiceBase
    {
        #region Private members

        /// <summary>
        /// Provides the answers for both Ping and IsActive.
        /// </summary>
        private readonly IPingService service;

        /// <summary>
        /// Converts the service results into the bool fields of the responses.
        /// </summary>
        private readonly IMapper mapper;

        #endregion

        #region  Constructors

        /// <summary>
        /// Инициализация <see cref="PingServiceGrpc"/>
        /// </summary>
        /// <param name="service"><see cref="IPingService"/></param>
        /// <param name="mapper"><see cref="IMapper"/></param>
        public PingServiceGrpc(IPingService service, IMapper mapper)
        {
            this.service = service;
            this.mapper = mapper;
        }

        #endregion

        #region PingService

        ///<inheritdoc/>
        public override Task<PingServicePingResponse> Ping(PingServicePingRequest request, ServerCallContext context)
        {
            // The result goes through mapper.Map<bool> instead of being assigned directly, so how
            // it becomes the response's bool depends on the mappings the mapper holds.
            var result = service.Ping();
            
            return Task.FromResult(new PingServicePingResponse
                           {
                               Result = mapper.Map<bool>(result)
                           });
        }

        ///<inheritdoc/>
        public override Task<PingServiceIsActiveResponse> IsActive(PingServiceIsActiveRequest request, ServerCallContext context)
        {
            // Same path as Ping, for the IsActive query.
            var result = service.IsActive();
            
            return Task.FromResult(new PingServiceIsActiveResponse
                                       {
                                           Result = mapper.Map<bool>(result)
                                       });
        }

        #endregion
    }
}
