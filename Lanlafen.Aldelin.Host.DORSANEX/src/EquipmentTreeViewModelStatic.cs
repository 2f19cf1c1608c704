/*
 * Builds the child nodes of one equipment node, adding only the groups whose flags are set in the
 * inclusion mask, always in this order: a journal group filled from the server's driver states, a
 * modules group, indicators, operators, foremen, then one node per magazine with its places. The
 * only server call is the blocking driver-state request; if it fails, the journal group is still
 * added, just without children, so one unreachable server does not break the whole tree.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DORSANEX.Core;
using DORSANEX.Core.Localization;
using Lanlafen.DORSANEX.Contracts;
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.Orm;

namespace Lanlafen.Aldelin.Host.DORSANEX;

/// <summary>
/// Статик для <see cref="EquipmentTreeViewModel"/>
/// </summary>
[JsonExcludeTypeInfo]
public class EquipmentTreeViewModelStatic : EquipmentTreeViewModel
{
  public EquipmentTreeViewModelStatic(Equipment equipment, TreeViewItemsInclusion treeViewEquipmentInclusion, ServerManager serverManager, IDorsanexServerSettingsRestClient dorsanexServerSettingsRestClient, ILocalizationService localizer)
    : base(equipment)
  {
    // Items points at this list before it is filled, so every Add and AddRange below shows up in
    // Items.
    var items = new List<BaseEnterpriseTreeViewModel>();
    Items = items;

    if (treeViewEquipmentInclusion.HasFlag(TreeViewItemsInclusion.Logs)) {
      // The key joins "logs" with the Id set by the base constructor, so for an Id of 7 it becomes
      // "logs7" and stays distinct per equipment.
      var logsItem = new BaseEnterpriseTreeViewModel("logs" + Id, localizer.Translate("journal"), ElementTypesOfEnterprise.Logs);
      if (equipment.DriverIdentifier != Guid.Empty) {
        try {
          // The async call is waited on synchronously, so the constructor blocks until the server
          // answers; journal entries are sorted by their display text "Name (DeviceClass
          // DeviceNumber)".
          var driverStateConfigurations = dorsanexServerSettingsRestClient.GetDriverStatesAsync(equipment.Server.ToDorsanexServerEndpoint(), equipment.DriverIdentifier).GetAwaiter().GetResult();
          logsItem.Items = driverStateConfigurations.Select(e => new LogTreeViewModelStatic(equipment.Id, equipment.Server.Name, $"{e.Name} ({e.DeviceClass} {e.DeviceNumber})", e)).ToArray().OrderBy(l => l.Text);
        }
        catch (Exception) {
          // Здесь не логируем исключения, чтобы клиентское приложение не начало формировать предупреждения о подключении к серверу
        }
      }
      items.Add(logsItem);
    }

    if (treeViewEquipmentInclusion.HasFlag(TreeViewItemsInclusion.Modules)) {
      items.Add(new BaseEnterpriseTreeViewModel("modules" + Id, localizer.Translate("modules"), ElementTypesOfEnterprise.Modules) {
        Items = equipment.EquipmentModules.ToArray().Select(em => new EquipmentModuleTreeViewModelStatic(em, dorsanexServerSettingsRestClient, localizer))
      });
    }

    if (treeViewEquipmentInclusion.HasFlag(TreeViewItemsInclusion.Indicators)) {
      items.Add(new IndicatorsTreeViewModelStatic(equipment, localizer));
    }

    if (treeViewEquipmentInclusion.HasFlag(TreeViewItemsInclusion.Operators)) {
      items.Add(new EquipmentOperatorsTreeViewModelStatic(equipment));
    }

    if (treeViewEquipmentInclusion.HasFlag(TreeViewItemsInclusion.Foremen)) {
      items.Add(new EquipmentForemenTreeViewModelStatic(equipment));
    }

    if (treeViewEquipmentInclusion.HasFlag(TreeViewItemsInclusion.MagazinesAndPlaces)) {
      // Each magazine is paired with the places whose OwnerDevice is that magazine and then
      // grouped by magazine, so every magazine yields exactly one node; the null check turns a
      // magazine without places into a node with no children.
      var magazines = equipment.GetDevices(DriverDeviceClass.Magazine)
        .LeftJoin(equipment.GetDevices(DriverDeviceClass.MagazinePlace),
          x => x,
          y => y.OwnerDevice,
          (x, y) => new {magazine = x, place = y})
        .GroupBy(x => x.magazine)
        .ToArray()
        .Select(x => new MagazineTreeViewModelStatic(
          equipment,
          x.Key,
          x.Where(y => y.place != null).Select(y => y.place)));
      items.AddRange(magazines);
    }
  }
}
