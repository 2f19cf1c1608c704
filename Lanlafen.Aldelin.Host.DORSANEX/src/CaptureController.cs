/*
 * Fetches a screen capture for a driver on a named server and returns it as a CaptureModel. The
 * server name is resolved to an id by ServerManager, the id to an endpoint by the endpoint
 * provider, and the REST client returns the capture as a base64 string. GetEquipmentCapture loads
 * the equipment from the database and then calls GetCapture with the equipment's server name and
 * driver identifier.
 */
using DORSANEX.Adapter.Contracts;
using DORSANEX.Core.DO.Context;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using System;
using System.Threading;
using System.Threading.Tasks;
using Lanlafen.Aldelin.Host.Base;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    /// <summary>
    /// Screen capture is relayed from the machine's DORSANEX server; every endpoint here needs an
    /// authenticated caller.
    /// </summary>
    [Authorize]
    [Route("api/[controller]")]
    public class CaptureController : Controller
    {
        private readonly IDatabaseContext dbContext;
        private readonly ServerManager serverManager;
        private readonly IDorsanexServerEndpointProvider dorsanexServerEndpointProvider;
        private readonly IDorsanexServerSettingsRestClient dorsanexServerSettingsRestClient;
        private readonly IChannelExceptionProcessor channelExceptionProcessor;

        [HttpPost("getCapture/{serverName}/{driverIdentifier}")]
        public async Task<CaptureModel> GetCapture(string serverName, Guid driverIdentifier, CancellationToken cancellationToken)
        {
            // Name resolution, endpoint lookup and the remote call all run inside this try.
            // Whatever exception the processor returns is thrown, so callers see the processed
            // exception rather than the original one.
            try
            {
                var dorsanexServerEndpoint = dorsanexServerEndpointProvider.GetById(serverManager.GetServerId(serverName));
                // The request's cancellation token is passed on, so the remote capture call can be
                // cancelled along with the request.
                var base64 = await dorsanexServerSettingsRestClient.CaptureScreenAsync(dorsanexServerEndpoint, driverIdentifier, cancellationToken);
                return new CaptureModel(base64);
            }
            catch (Exception e)
            {
                throw channelExceptionProcessor.ProcessException(e);
            }
        }

        [HttpPost("getEquipmentCapture/{equipmentIdentifier}")]
        public async Task<CaptureModel> GetEquipmentCapture(long equipmentIdentifier, CancellationToken cancellationToken)
        {
            // This lookup runs outside GetCapture's try block, so its exceptions are not passed
            // through the channel exception processor.
            var equipment = dbContext.Session.Query.Single<Equipment>(equipmentIdentifier);
            return await GetCapture(equipment.Server.Name, equipment.DriverIdentifier, cancellationToken);
        }

        public CaptureController(ServerManager serverManager, IDorsanexServerEndpointProvider dorsanexServerEndpointProvider,
            IDorsanexServerSettingsRestClient dorsanexServerSettingsRestClient, IChannelExceptionProcessor channelExceptionProcessor, IDatabaseContext dbContext)
        {
            this.dbContext = dbContext;
            this.serverManager = serverManager;
            this.dorsanexServerSettingsRestClient = dorsanexServerSettingsRestClient;
            this.dorsanexServerEndpointProvider = dorsanexServerEndpointProvider;
            this.channelExceptionProcessor = channelExceptionProcessor;
        }
    }
}
