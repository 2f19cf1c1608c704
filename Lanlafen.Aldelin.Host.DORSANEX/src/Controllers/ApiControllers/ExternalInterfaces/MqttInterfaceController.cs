/*
 * Exposes the same HTTP actions for a named server's MQTT interface as the OPC UA controller, but
 * without the security-policy and certificate reads. Each action fetches an IMqttInterfaceClient
 * from ServerManager by the route's server name and forwards the call to it. Only Update validates
 * its input before it reaches the server.
 */
using DORSANEX.Interface.Mqtt.Contracts.Client;
using DORSANEX.Interface.Mqtt.Contracts.Dto;
using Microsoft.AspNetCore.Mvc;
using Lanlafen.Aldelin.Host.Security;

namespace Lanlafen.Aldelin.Host.DORSANEX.Controllers.ApiControllers.ExternalInterfaces
{
    [Demand(DORSANEXPermission.ManageDrivers)]
    [Route("/api/server/{serverName}/interfaces/mqtt")]
    public class MqttInterfaceController : Controller
    {
        private readonly ServerManager serverManager;
        public MqttInterfaceController(ServerManager serverManager)
        {
            this.serverManager = serverManager;
        }

        private IMqttInterfaceClient GetClient(string serverName) => serverManager.GetClient<IMqttInterfaceClient>(serverName);

        [HttpGet]
        public MqttInterfaceConfiguration Get(string serverName) => 
            GetClient(serverName).GetConfiguration();

        [HttpGet("[action]")]
        public Lanlafen.DORSANEX.Contracts.ExternalInterfaceState GetState(string serverName) =>
            GetClient(serverName).GetState();

        [HttpPost("[action]")]
        public Lanlafen.DORSANEX.Contracts.ExternalInterfaceState Activate(string serverName) =>
            GetClient(serverName).ChangeEnabledState(true);

        [HttpPost("[action]")]
        public Lanlafen.DORSANEX.Contracts.ExternalInterfaceState Deactivate(string serverName) =>
            GetClient(serverName).ChangeEnabledState(false);

        [HttpPost]
        public ActionResult<MqttInterfaceConfiguration> Update(string serverName, [FromBody] MqttInterfaceConfiguration externalInterfaceModel)
        {
            // If model binding or attribute validation fails, the action returns 400 with the
            // ModelState errors before any client is resolved, so no call reaches the server.
            if (!ModelState.IsValid)
            {
                return BadRequest(ModelState);
            }

            // EnsureValidity runs on the bound model before the client is fetched. The response is
            // the configuration read back after Update, not the request body.
            externalInterfaceModel.EnsureValidity();
            var client = GetClient(serverName);
            client.Update(externalInterfaceModel);
            return client.GetConfiguration();
        }
    }
}
