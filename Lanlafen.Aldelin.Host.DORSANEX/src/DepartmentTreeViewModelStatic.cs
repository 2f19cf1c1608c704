/*
 * Builds the children of one department node in the static enterprise tree. The constructor fills
 * Items in a fixed order. First comes a sub-departments group when the department has child
 * departments. Next comes an equipment group when ShouldIncludeEquipments allows it. Last comes
 * one storage zone node per zone of the department, sorted by name, when the Storage flag is set.
 * The inclusion flags, services and user SID are passed unchanged to the group nodes, and the
 * sub-departments group builds a node of this class for each child department.
 */
using DORSANEX.Core.Contracts;
using DORSANEX.Core.Localization;
using System.Collections.Generic;
using System.Linq;
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.Orm;

namespace Lanlafen.Aldelin.Host.DORSANEX;

[JsonExcludeTypeInfo]
public class DepartmentTreeViewModelStatic : DepartmentTreeViewModel
{
    public DepartmentTreeViewModelStatic(DORSANEXDepartment department, TreeViewItemsInclusion treeViewEquipmentInclusion,
        ServerManager serverManager, IDorsanexServerSettingsRestClient dorsanexServerSettingsRestClient, ILocalizationService<LocalizationResources> localizer, IAvailabilitySettingsService availabilitySettingsService, string userSid = null) : base(department)
    {
        var items = new List<BaseEnterpriseTreeViewModel>();
        // Items is assigned the list before it is filled, so the adds below are what this node
        // exposes.
        Items = items;
        if (department.Departments.Any())
        {
            var departmentsTreeViewModel = new DepartmentsTreeViewModelStatic(department, treeViewEquipmentInclusion, serverManager, dorsanexServerSettingsRestClient, localizer, availabilitySettingsService, userSid);
            items.Add(departmentsTreeViewModel);
        }

        if (ShouldIncludeEquipments(department, treeViewEquipmentInclusion))
        {
            var equipmentsTreeViewModel = new EquipmentsTreeViewModelStatic(department, treeViewEquipmentInclusion, serverManager, dorsanexServerSettingsRestClient, localizer, availabilitySettingsService, userSid);
            items.Add(equipmentsTreeViewModel);
        }

        if (treeViewEquipmentInclusion.HasFlag(TreeViewItemsInclusion.Storage))
        {
            // Zones come from a query over all storage zones and are kept when their department id
            // equals this node's DepartmentId. No user availability check is applied to them.
            items.AddRange(Query.All<StorageZone>().Where(storageZone => storageZone.Department.Id == DepartmentId)
                .OrderBy(storageZone => storageZone.Name).Select(storageZone => new StorageZoneTreeViewModelStatic(storageZone)).ToList());
        }
    }

    private bool ShouldIncludeEquipments(DORSANEXDepartment department, TreeViewItemsInclusion treeViewEquipmentInclusion)
    {
        if (treeViewEquipmentInclusion.HasFlag(TreeViewItemsInclusion.DisconnectedEquipment) || treeViewEquipmentInclusion.HasFlag(TreeViewItemsInclusion.DisconnectedEquipment))
        {
            return true;
        }
        else
        {
            // Without the disconnected-equipment flag, a department with no equipment gets no
            // equipment group; in every other case the method returns true.
            if (!department.Equipments.Any())
            {
                return false;
            }
        }
        return true;
    }

    // Constructors
    public DepartmentTreeViewModelStatic(long identifier, string text) : base(identifier, text)
    {
    }

    // Constructors
    public DepartmentTreeViewModelStatic()
    {
    }
}
