using DORSANEX.Core.Localization;
using System.Linq;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public partial class EnterpriseTreeViewModelStatic
{
    /// <summary>
    /// Enterprise node whose sites are those holding at least one of the given equipment that is
    /// available to the user (every given equipment when no SID is given).
    /// </summary>
    public EnterpriseTreeViewModelStatic(Enterprise enterprise, long[] equipmentIds, ILocalizationService<LocalizationResources> localizer, IAvailabilitySettingsService availabilitySettingsService, string userSid = null) : base(enterprise)
    {
        var availableIds = equipmentIds
            .Where(id => userSid == null || availabilitySettingsService.AvailableForUser(id, userSid))
            .ToHashSet();
        Items = enterprise.Sites
            .Where(s => s.Departments.Any(d => d.Equipments.Any(e => availableIds.Contains(e.Id))))
            .Select(s => new SiteTreeViewModelStatic(s, TreeViewItemsInclusion.Default, null, null, localizer, availabilitySettingsService, userSid))
            .ToArray()
            .OrderBy(s => s.Text);
    }
}
