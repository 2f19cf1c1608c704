/*
 * Builds the sub-departments group of a department. Child departments are filtered through the
 * availability service when a user SID is given. Each one becomes a department node that builds
 * its own subtree, and the nodes are exposed in order of their Text.
 */
using DORSANEX.Core.Contracts;
using DORSANEX.Core.Localization;
using System.Linq;
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX;

[JsonExcludeTypeInfo]
public class DepartmentsTreeViewModelStatic : DepartmentsTreeViewModel
{
    public DepartmentsTreeViewModelStatic(DORSANEXDepartment department, TreeViewItemsInclusion treeViewEquipmentInclusion,
        ServerManager serverManager, IDorsanexServerSettingsRestClient dorsanexServerSettingsRestClient, ILocalizationService<LocalizationResources> localizer, IAvailabilitySettingsService availabilitySettingsService, string userSid = null) : base(department, localizer)
    {
        var departments = department.Departments.ToArray();
        if (userSid != null)
        {
            departments = departments.Where(d => availabilitySettingsService.AvailableForUser(d, userSid)).ToArray();
        }
        // ToArray builds the nodes once, but OrderBy is deferred, so the sort runs each time Items
        // is enumerated.
        Items = departments.Select(d => new DepartmentTreeViewModelStatic(d, treeViewEquipmentInclusion, serverManager, dorsanexServerSettingsRestClient, localizer, availabilitySettingsService, userSid)).ToArray().OrderBy(d => d.Text);
    }
}
