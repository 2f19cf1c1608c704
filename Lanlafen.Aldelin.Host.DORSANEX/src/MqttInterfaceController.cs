/*
 * MQTT interface controller that inherits all endpoints from the generic external-interface base.
 */
using DORSANEX.Interface.Mqtt.Contracts.Client;
using DORSANEX.Interface.Mqtt.Contracts.Dto;
using Microsoft.AspNetCore.Mvc;
using Lanlafen.Aldelin.Host.Security;

namespace Lanlafen.Aldelin.Host.DORSANEX;

[Demand(DORSANEXPermission.ManageDrivers)]
[Route("/api/server/{serverName}/interfaces/mqtt")]
public class MqttInterfaceController(ServerManager serverManager)
  : ExternalInterfaceController<MqttInterfaceConfiguration, IMqttInterfaceClient>(serverManager);
