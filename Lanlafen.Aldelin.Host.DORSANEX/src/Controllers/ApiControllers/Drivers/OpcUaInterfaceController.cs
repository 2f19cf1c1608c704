/*
 * Exposes an HTTP API for the OPC UA interface of a named server. Each action gets an
 * IOpcUaInterfaceClient for the serverName route value from the injected ServerManager, forwards
 * the call to it and returns the client's result unchanged. Read actions return the configuration,
 * the state, the available security policies and the self-signed certificate name. Write actions
 * switch the interface on or off or replace its configuration.
 */
using DORSANEX.Interface.OPCUA.Contracts.Client;
using DORSANEX.Interface.OPCUA.Contracts.Dto;
using Microsoft.AspNetCore.Mvc;
using Lanlafen.Aldelin.Host.Security;

namespace Lanlafen.Aldelin.Host.DORSANEX.Controllers.ApiControllers.Drivers
{
    [Demand(DORSANEXPermission.ManageDrivers)]
    [Route("/api/server/{serverName}/interfaces/opcua")]
    public class OpcUaInterfaceController : Controller
    {
        private readonly ServerManager serverManager;
        public OpcUaInterfaceController(ServerManager serverManager)
        {
            this.serverManager = serverManager;
        }

        /// <summary>
        /// The controller keeps no client of its own; each action asks ServerManager for one for
        /// the server named in the route.
        /// </summary>
        private IOpcUaInterfaceClient GetClient(string serverName) =>
            serverManager.GetClient<IOpcUaInterfaceClient>(serverName);

        [HttpGet]
        public OpcUaInterfaceConfiguration Get(string serverName) =>
            GetClient(serverName).GetConfiguration();

        /// <summary>
        /// The [action] token makes the route end in the method name, for example GET
        /// .../interfaces/opcua/GetState.
        /// </summary>
        [HttpGet("[action]")]
        public Lanlafen.DORSANEX.Contracts.ExternalInterfaceState GetState(string serverName) =>
            GetClient(serverName).GetState();

        [HttpGet("[action]")]
        public SecurityPolicy[] SecurityPolicies(string serverName) =>
            GetClient(serverName).GetAvailableSecurityPolicies();

        [HttpGet("[action]")]
        public string SelfSignedCertificateName(string serverName) =>
            GetClient(serverName).GetSelfSignedCertificateName();

        /// <summary>
        /// Activate and Deactivate both call ChangeEnabledState and differ only in the flag; each
        /// returns the ExternalInterfaceState the client gives back.
        /// </summary>
        [HttpPost("[action]")]
        public Lanlafen.DORSANEX.Contracts.ExternalInterfaceState Activate(string serverName) =>
            GetClient(serverName).ChangeEnabledState(true);

        [HttpPost("[action]")]
        public Lanlafen.DORSANEX.Contracts.ExternalInterfaceState Deactivate(string serverName) =>
            GetClient(serverName).ChangeEnabledState(false);

        [HttpPost]
        public OpcUaInterfaceConfiguration Update(string serverName, [FromBody] OpcUaInterfaceConfiguration externalInterfaceModel)
        {
            // Update is followed by a separate GetConfiguration call, so the response is what the
            // client reports after the update rather than an echo of the request body.
            var client = GetClient(serverName);
            client.Update(externalInterfaceModel);
            return client.GetConfiguration();
        }
    }
}
