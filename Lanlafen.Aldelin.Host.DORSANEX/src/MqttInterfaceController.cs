using DORSANEX.Interface.Mqtt.Contracts.Client;
using DORSANEX.Interface.Mqtt.Contracts.Dto;
using Microsoft.AspNetCore.Mvc;
using Lanlafen.Aldelin.Host.Security;

namespace Lanlafen.Aldelin.Host.DORSANEX;

/// <summary>
/// Exposes only the common configuration endpoints, for MQTT, under the named server's route.
/// </summary>
[Demand("BB0A1D6C-AD83-452A-8D55-13283F6477F0")]
[Route("/api/server/{serverName}/interfaces/mqtt")]
public class MqttInterfaceController(ServerManager serverManager)
  : ExternalInterfaceController<MqttInterfaceConfiguration, IMqttInterfaceClient>(serverManager);
