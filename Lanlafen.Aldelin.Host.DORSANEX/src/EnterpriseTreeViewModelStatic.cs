/*
 * Builds the site level of one enterprise in the static tree. By default it keeps the sites
 * available to the given user and wraps each one in a site node that builds its own subtree. The
 * site nodes are then sorted by Text. With checkAvailabilityByEquipment set, it instead takes its
 * Items from a second tree built through the overload that works from equipment ids.
 */
using DORSANEX.Core.Contracts;
using DORSANEX.Core.Localization;
using System.Linq;
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.Orm;

namespace Lanlafen.Aldelin.Host.DORSANEX;

[JsonExcludeTypeInfo]
public partial class EnterpriseTreeViewModelStatic : EnterpriseTreeViewModel
{
    public EnterpriseTreeViewModelStatic(Enterprise enterprise, TreeViewItemsInclusion treeViewEquipmentInclusion, ServerManager serverManager,IDorsanexServerSettingsRestClient dorsanexServerSettingsRestClient, ILocalizationService<LocalizationResources> localizer, IAvailabilitySettingsService availabilitySettingsService, string userSid = null, bool checkAvailabilityByEquipment = false) : base(enterprise)
    {
        if (checkAvailabilityByEquipment == true)
        {
            // Every equipment id from the query is passed on, while treeViewEquipmentInclusion,
            // serverManager and the settings client are not used on this path.
            var equipments = Query.All<Equipment>().Select(eq => eq.Id).ToArray();
            var entrepriseTree = new EnterpriseTreeViewModelStatic(enterprise,  equipments, localizer,  availabilitySettingsService, userSid);
            Items = entrepriseTree.Items;
            return;
        }
        var sites = enterprise.Sites.ToArray();
        if (userSid != null)
        {
            sites = sites.Where(s => availabilitySettingsService.AvailableForUser(s, userSid)).ToArray();
        }
        Items = sites.Select(s => new SiteTreeViewModelStatic(s, treeViewEquipmentInclusion, serverManager, dorsanexServerSettingsRestClient, localizer, availabilitySettingsService, userSid)).ToArray().OrderBy(s => s.Text);
    }

    public EnterpriseTreeViewModelStatic(long id, string name) : base(id, name)
    {          
    }
}
