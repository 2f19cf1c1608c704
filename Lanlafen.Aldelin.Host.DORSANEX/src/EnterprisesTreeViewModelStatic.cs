/*
 * Turns an array of enterprises into the top level of the static tree. When a SID is given, it
 * keeps only the enterprises available to that user, then sorts the enterprise nodes by Text.
 */
using DORSANEX.Core.Contracts;
using DORSANEX.Core.Localization;
using System.Linq;
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.Orm;

namespace Lanlafen.Aldelin.Host.DORSANEX;

[JsonExcludeTypeInfo]
public class EnterprisesTreeViewModelStatic : EnterprisesTreeViewModel
{
    public EnterprisesTreeViewModelStatic(Enterprise[] enterprises, TreeViewItemsInclusion treeViewEquipmentInclusion, ServerManager serverManager,IDorsanexServerSettingsRestClient dorsanexServerSettingsRestClient, ILocalizationService<LocalizationResources> localizer, IAvailabilitySettingsService availabilitySettingsService, string userSid = null) : base(enterprises)
    {
        // The trailing ToArray makes the sort happen once here, unlike the lower levels, whose
        // Items stay a deferred ordering.
        Items = enterprises.Where(enterprise => userSid == null || availabilitySettingsService.AvailableForUser(enterprise, userSid)).Select(enterprise => new EnterpriseTreeViewModelStatic(enterprise, treeViewEquipmentInclusion, serverManager, dorsanexServerSettingsRestClient, localizer, availabilitySettingsService, userSid)).ToArray().OrderBy(model => model.Text).ToArray();
    }
}
