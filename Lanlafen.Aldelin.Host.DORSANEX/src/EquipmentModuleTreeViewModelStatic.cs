/*
 * Builds the two children of an equipment module node: an indicators group and a journal node.
 * When the module has a driver identifier, the journal is filled with one log node per driver
 * state read from the module's server. Each log node is labelled with its name followed by device
 * class and number in parentheses, and the nodes are sorted by that label.
 */
using DORSANEX.Core.Localization;
using System;
using System.Linq;
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX;

[JsonExcludeTypeInfo]
public class EquipmentModuleTreeViewModelStatic : EquipmentModuleTreeViewModel
{
    public EquipmentModuleTreeViewModelStatic(IEquipmentModuleBase equipmentModuleBase, IDorsanexServerSettingsRestClient dorsanexServerSettingsRestClient, ILocalizationService localizer) : base(equipmentModuleBase)
    {
        var logs = new BaseEnterpriseTreeViewModel("logs" + Id, localizer.Translate("journal"), ElementTypesOfEnterprise.Logs);
        var indicators = new IndicatorsTreeViewModelStatic(equipmentModuleBase, localizer);
        if (equipmentModuleBase.DriverIdentifier != Guid.Empty)
        {
            try
            {
                // The async call is waited on synchronously. Any exception is swallowed, which
                // leaves the journal without server entries while the node is still added below.
                logs.Items = dorsanexServerSettingsRestClient.GetDriverStatesAsync(equipmentModuleBase.Server.ToDorsanexServerEndpoint(), equipmentModuleBase.DriverIdentifier).GetAwaiter().GetResult()
                    .Select(e => new LogTreeViewModelStatic(equipmentModuleBase.Id, equipmentModuleBase.Server.Name, $"{e.Name} ({e.DeviceClass} {e.DeviceNumber})", e)).ToArray().OrderBy(l => l.Text);
            }
            catch (Exception)
            {
                // ignored
            }
        }
        Items = new BaseTreeViewModel[] { indicators, logs };
    }
}
