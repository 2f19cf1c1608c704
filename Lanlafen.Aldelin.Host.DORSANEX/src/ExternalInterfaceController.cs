/*
 * Generic base for external-interface controllers on one server. It reads, updates and builds
 * default configurations through the typed client, and resolves driver-state references for
 * derived controllers.
 */
using System.Linq;
using Microsoft.AspNetCore.Mvc;
using Lanlafen.DORSANEX.Contracts;
using Lanlafen.DORSANEX.DorsanexClient;
using Lanlafen.Aldelin.Host.Security;

namespace Lanlafen.Aldelin.Host.DORSANEX;

[Demand(DORSANEXPermission.ManageDrivers)]
public abstract class ExternalInterfaceController<TConfig, TClient>(ServerManager serverManager)
  : DorsanexServerClientController<TClient>(serverManager) where TClient : IExternalInterfaceClient<TConfig>
{
  [HttpGet]
  public virtual TConfig Get()
    => Client.GetConfiguration();


  /// <summary>
  /// Invalid model state returns 400 and sends nothing to the server. Otherwise the saved
  /// configuration is read back, so the response reflects what the server holds.
  /// </summary>
  [HttpPost]
  public virtual ActionResult<TConfig> Update([FromBody] TConfig configuration)
  {
    if (!ModelState.IsValid)
      return BadRequest(ModelState);

    Client.Update(configuration);
    return Client.GetConfiguration();
  }

  [HttpGet("[action]")]
  public virtual TConfig BuildDefaultConfiguration()
    => Client.BuildDefaultConfiguration();

  /// <summary>
  /// Resolves each configured entry against the server's states and drivers, keeping the configured
  /// order.
  /// </summary>
  protected ExternalDriversStatesConfigurationExtended MapDriversStates(ExternalDriversStatesConfiguration config)
  {
    // ToDictionary throws if the server reports two states or two drivers with the same
    // Identifier.
    var states = ServerManager.GetAllAvailableDriverStates(serverName, out var drivers).ToDictionary(x => x.Identifier);
    var driversLookup = drivers.ToDictionary(x => x.Identifier);
    var resultStates = config
      .States.Select(externalState =>
      {
        // Known state: wrap it directly. Unknown state with known driver: StateNotFound. Both
        // unknown: DriverNotFound.
        if (!states.TryGetValue(externalState.DriverState, out var state))
        {
          return driversLookup.TryGetValue(externalState.Driver, out var driver)
            ? ExternalDriverStateExtended.StateNotFound(externalState, new DriverShortDescription(driver))
            : ExternalDriverStateExtended.DriverNotFound(externalState);
        }

        return new ExternalDriverStateExtended(externalState, state);
      })
      .ToArray();

    return new ExternalDriversStatesConfigurationExtended(resultStates, config.SkipRepeatedStates);
  }
}
