/*
 * Abstract base for the nodes of the navigation trees. Each node has an id, text, icon, style,
 * group and child Items. The search method prunes a tree in place so that only the branches
 * leading to matching text remain. The JSON converter and the KnownType list together let a tree
 * typed as BaseTreeViewModel be written and read back with each node's concrete subtype.
 */
using System.Runtime.Serialization;
using NJsonSchema.NewtonsoftJson.Converters;
using Newtonsoft.Json;

namespace Lanlafen.Aldelin.Host.DORSANEX;

// JsonInheritanceConverter resolves subtypes through these KnownType attributes, so a new node
// subtype must be added here or its concrete type cannot be restored when read back.
[JsonConverter(typeof(JsonInheritanceConverter))]
[KnownType(typeof(BaseEnterpriseTreeViewModelWithPath))]
[KnownType(typeof(BaseEnterpriseTreeViewModel))]
[KnownType(typeof(DepartmentsTreeViewModel))]
[KnownType(typeof(DepartmentTreeViewModel))]
[KnownType(typeof(EnterprisesTreeViewModel))]
[KnownType(typeof(EnterpriseTreeViewModel))]
[KnownType(typeof(EquipmentForemenTreeViewModel))]
[KnownType(typeof(EquipmentModulesTreeViewModel))]
[KnownType(typeof(EquipmentModuleTreeViewModel))]
[KnownType(typeof(EquipmentOperatorsTreeViewModel))]
[KnownType(typeof(EquipmentOperatorTreeViewModel))]
[KnownType(typeof(EquipmentForemanTreeViewModel))]
[KnownType(typeof(EquipmentMechanicTreeViewModel))]
[KnownType(typeof(EquipmentStaffTreeViewModel))]
[KnownType(typeof(EquipmentMechanicsTreeViewModel))]
[KnownType(typeof(EquipmentsTreeViewModel))]
[KnownType(typeof(EquipmentTreeViewModel))]
[KnownType(typeof(EquipmentVideoTreeViewModel))]
[KnownType(typeof(IndicatorsTreeViewModel))]
[KnownType(typeof(IndicatorsOfDeviceTreeViewModel))]
[KnownType(typeof(DeviceClassIndicatorsTreeViewModel))]
[KnownType(typeof(IndicatorTreeViewModel))]
[KnownType(typeof(LogDataTreeViewModel))]
[KnownType(typeof(LogTreeViewModel))]
[KnownType(typeof(SiteTreeViewModel))]
[KnownType(typeof(DepartmentsTreeViewModelStatic))]
[KnownType(typeof(DepartmentTreeViewModelStatic))]
[KnownType(typeof(EnterprisesTreeViewModelStatic))]
[KnownType(typeof(EnterpriseTreeViewModelStatic))]
[KnownType(typeof(EquipmentForemenTreeViewModelStatic))]
[KnownType(typeof(EquipmentModuleTreeViewModelStatic))]
[KnownType(typeof(EquipmentOperatorsTreeViewModelStatic))]
[KnownType(typeof(EquipmentOperatorTreeViewModelStatic))]
[KnownType(typeof(EquipmentForemanTreeViewModelStatic))]
[KnownType(typeof(EquipmentMechanicTreeViewModelStatic))]
[KnownType(typeof(EquipmentMechanicsTreeViewModelStatic))]
[KnownType(typeof(EquipmentsTreeViewModelStatic))]
[KnownType(typeof(EquipmentTreeViewModelStatic))]
[KnownType(typeof(IndicatorsTreeViewModelStatic))]
[KnownType(typeof(IndicatorTreeViewModelStatic))]
[KnownType(typeof(LogTreeViewModelStatic))]
[KnownType(typeof(MagazinePlaceTreeViewModelStatic))]
[KnownType(typeof(MagazineTreeViewModelStatic))]
[KnownType(typeof(SiteTreeViewModelStatic))]
[KnownType(typeof(StorageLocationTreeViewModelStatic))]
[KnownType(typeof(StorageUnitTreeViewModelStatic))]
[KnownType(typeof(StorageZoneTreeViewModelStatic))]
[KnownType(typeof(StorageLocationTreeViewModel))]
[KnownType(typeof(StorageUnitTreeViewModel))]
[KnownType(typeof(StorageZonesTreeViewModel))]
[KnownType(typeof(StorageZoneTreeViewModel))]
[KnownType(typeof(ExternalInterfaceDorsanexTreeViewModel))]
public abstract class BaseTreeViewModel
{
    public string Id { get; set; }
    public string Text { get; set; }
    public string IconSrc { get; set; }
    public string Icon => IconSrc;
    public string Style { get; set; }

    public string Group { get; set; }
    public IEnumerable<BaseTreeViewModel> Items { get; set; }

    /// <summary>
    /// Фуннкция ищет вложения во всех точках дерева, проверяет текст узла и возвращает N показывающих вложенных ячеек.
    /// </summary>
    /// <param name="search">поисковый запрос</param>
    /// <returns>Количество показанных вложенных ячеек</returns>
    public int SearchAndShake(string search)
    {
        // A node with null Items returns 0 even when its own Text matches. Such a leaf is kept
        // only because its parent checks the child's Text as well as the returned count.
        if (Items == null) { return 0; }

        // When this node's own text matches, all children are kept unfiltered and the subtree
        // below is not searched.
        if(Text.IndexOf(search, StringComparison.InvariantCultureIgnoreCase) != -1)
        {
            return Items.Count();
        }

        Items = Items.Where(i => i.SearchAndShake(search) != 0 || i.Text.IndexOf(search, StringComparison.InvariantCultureIgnoreCase) != -1).ToList();

        if (Items == null)
        {
            return 0;
        }

        return Items.Count();
    }
}
