/*
 * Kafka interface controller for a server, adding a statistics endpoint to the inherited
 * configuration endpoints.
 */
using DORSANEX.Interface.Kafka.Contracts.Client;
using DORSANEX.Interface.Kafka.Contracts.Dto;
using Microsoft.AspNetCore.Mvc;
using Lanlafen.Aldelin.Host.Security;

namespace Lanlafen.Aldelin.Host.DORSANEX;

[Demand(DORSANEXPermission.ManageDrivers)]
[Route("/api/server/{serverName}/interfaces/kafka")]
public class KafkaInterfaceController(ServerManager serverManager)
  : ExternalInterfaceController<KafkaInterfaceConfiguration, IKafkaInterfaceClient>(serverManager)
{
  /// <summary>
  /// Returns the client's statistics string unchanged.
  /// </summary>
  [HttpGet("[action]")]
  public string Statistics() => Client.GetStatistics();
}
