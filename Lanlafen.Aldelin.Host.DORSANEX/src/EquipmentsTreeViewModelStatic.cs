/*
 * Builds the equipment list of a department, optionally narrowed to the equipment a given user may
 * see, and splits it into connected and disconnected groups chosen by the inclusion flags.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DORSANEX.Core.Localization;
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX;

/// <summary>
/// Статик для <see cref="EquipmentsTreeViewModel"/>
/// </summary>
[JsonExcludeTypeInfo]
public class EquipmentsTreeViewModelStatic : EquipmentsTreeViewModel
{
  public EquipmentsTreeViewModelStatic(DORSANEXDepartment department, TreeViewItemsInclusion treeViewEquipmentInclusion, ServerManager serverManager, IDorsanexServerSettingsRestClient dorsanexServerSettingsRestClient, ILocalizationService<LocalizationResources> localizer, IAvailabilitySettingsService availabilitySettingsService, string userSid = null)
    : base(department, localizer)
  {
    var equipments = department.Equipments.ToArray();
    // A null userSid means no per-user filtering is applied.
    if (userSid != null)
      equipments = equipments.Where(e => availabilitySettingsService.AvailableForUser(e, userSid)).ToArray();
    
    var items = new List<BaseTreeViewModel>();
    Items = items;

    if (treeViewEquipmentInclusion.HasFlag(TreeViewItemsInclusion.ConnectedEquipment)) {
      // Connected means both a server and a non-empty driver id; disconnected means neither, so
      // equipment with only one of the two appears in no group. Each group is sorted by Text on
      // its own, and connected equipment comes first.
      items.AddRange(equipments.Where(e => e.Server != null && e.DriverIdentifier != Guid.Empty).Select(e => new EquipmentTreeViewModelStatic(e, treeViewEquipmentInclusion, serverManager, dorsanexServerSettingsRestClient, localizer)).ToArray().OrderBy(e => e.Text));
    }
    if (treeViewEquipmentInclusion.HasFlag(TreeViewItemsInclusion.DisconnectedEquipment)) {
      items.AddRange(equipments.Where(e => e.Server == null && e.DriverIdentifier == Guid.Empty).Select(e => new EquipmentTreeViewModelStatic(e, treeViewEquipmentInclusion, serverManager, dorsanexServerSettingsRestClient, localizer)).ToArray().OrderBy(e => e.Text));
    }
  }
}
