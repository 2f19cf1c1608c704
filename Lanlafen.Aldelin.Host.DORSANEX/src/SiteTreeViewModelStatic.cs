/*
 * Builds a site node whose children are the site's top-level departments, optionally filtered by
 * user access and sorted by text.
 */
using System.Linq;
using DORSANEX.Core.Localization;

namespace Lanlafen.Aldelin.Host.DORSANEX;

/// <summary>
/// Статик для <see cref="SiteTreeViewModel"/>
/// </summary>
public class SiteTreeViewModelStatic : SiteTreeViewModel
{
  public long EnterpriseId { get; set; }

  public SiteTreeViewModelStatic(Site site, TreeViewItemsInclusion treeViewEquipmentInclusion, ServerManager serverManager, IDorsanexServerSettingsRestClient dorsanexServerSettingsRestClient, ILocalizationService<LocalizationResources> localizer, IAvailabilitySettingsService availabilitySettingsService, string userSid = null)
    : base(site)
  {
    EnterpriseId = site.Enterprise.Id;
    var departments = site.Departments.ToArray();
    // Filtering runs before the top-level check, so a hidden top-level department drops its whole
    // branch from this node; userSid is passed on to each department node.
    if (userSid != null)
      departments = departments.Where(d => availabilitySettingsService.AvailableForUser(d, userSid)).ToArray();
    Items = departments.Where(d => d.OwnerDepartment == null).Select(d => new DepartmentTreeViewModelStatic(d, treeViewEquipmentInclusion, serverManager, dorsanexServerSettingsRestClient, localizer, availabilitySettingsService, userSid)).ToArray().OrderBy(d => d.Text);
  }

  /// <summary>
  /// These two constructors leave Items and EnterpriseId at their defaults.
  /// </summary>
  public SiteTreeViewModelStatic(long id, string name)
    : base(id, name)
  {
  }

  public SiteTreeViewModelStatic()
  {
  }
}
