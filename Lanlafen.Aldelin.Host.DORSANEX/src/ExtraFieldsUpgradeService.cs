using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.DORSANEX.Host.Localization;
using Lanlafen.Orm;
using Lanlafen.Orm.Model;
using Lanlafen.Orm.Model.Stored;
using Lanlafen.Orm.Upgrade;
using Lanlafen.Aldelin.Host.Base;

namespace Lanlafen.Aldelin.Host.DORSANEX;

/// <summary>
/// Adds upgrade hints and runs direct SQL so that custom fields follow their owner types through a
/// schema upgrade.
/// </summary>
public class ExtraFieldsUpgradeService
{
    private readonly UpgradeContext upgradeContext;

    public ExtraFieldsUpgradeService(UpgradeContext upgradeContext)
    {
        this.upgradeContext = upgradeContext;
    }

    // Since the HandleTypesHierarchyChanges method probably is called before the schema
    // is updated, the upgradeContext.Configuration.Types may contain outdated information.
    // That is because Lanlafen.Aldelin.Host.Base.DomainUpgradeHandler.UpdateSchema
    // method updates the schema in accordance with hints.
    // So, I also pass a type map.
    private IEnumerable<(Type clonedType, Type originalType)>
        GetTypesWithChangedSingleTableHierarchySchema(Dictionary<string, Type> typesCache)
    {
        // Without an extracted model there is nothing to compare against, so no hierarchy changes
        // are reported.
        if (upgradeContext.ExtractedDomainModel is null)
            return Array.Empty<(Type, Type)>();
        // Yields a (root type, descendant type) pair for every descendant of a stored single-table
        // hierarchy whose root now declares a different inheritance schema; a descendant missing
        // from the cache pairs with the root itself.
        return upgradeContext.ExtractedDomainModel.Hierarchies
            .Where(x => x.InheritanceSchema == InheritanceSchema.SingleTable
                        && typesCache.ContainsKey(x.Root.UnderlyingType))
            .Select(x => (currentHierarchy: x, type: typesCache[x.Root.UnderlyingType]))
            .Select(x => (x.currentHierarchy, x.type,
                newHierarchyInheritanceSchema: x.type?.GetCustomAttributes<HierarchyRootAttribute>()?.Select(a => a.InheritanceSchema)
                    .FirstOrDefault()))
            .Where(x => x.newHierarchyInheritanceSchema != x.currentHierarchy.InheritanceSchema)
            .SelectMany(x =>
                x.currentHierarchy.Root.AllDescendants
                    .Select(r => (x.type,
                        typesCache.TryGetValue(r.UnderlyingType, out var type) ? type : x.type)))
            .Distinct();
    }
    
    private void HandleTypesHierarchyChanges(ISet<UpgradeHint> hints, Dictionary<string, Type> typesCache)
    {
        // Если изменилась схема наследования сущности на Single Table Inheritance, то все сущности_наследники копируют
        // дополнительные поля предка в DomainObjectExtention таблицу. Поэтому потомков надо добавить в хинты.
        // Здесь не будут удалены поля доп свойства потомков, т.к. они теперь наследуют
        foreach (var (clonedType, originalType) in GetTypesWithChangedSingleTableHierarchySchema(typesCache))
        {
            // Fields of the original type that the cloned type lacks get move hints; fields
            // already on the cloned type are left alone.
            var proxyExtraFields = ExtraFieldsSqlUtils.GetExtraFieldsForDomain(originalType.Name,
                upgradeContext?.Configuration?.ConnectionInfo);
            var extraFields =
                ExtraFieldsSqlUtils.GetExtraFieldsForDomain(clonedType.Name,
                    upgradeContext?.Configuration?.ConnectionInfo);
            foreach (var field in proxyExtraFields.Except(extraFields))
                hints.Add(new MoveFieldHint(originalType, field, clonedType, field));
        }
    }
    
    private void HandleTypesRenamings(ISet<UpgradeHint> hints)
    {
        // Если менялось имя типа-владельца для доп свойств, то надо, чтоб поля мигрировали. Это не сделать хинтом, т.к. он работает
        // на уровне доменной модели, мигрирует таблицы целиком, а Extra fields-типы есть только временно.
        if (upgradeContext.ExtractedDomainModel is null) return;
        // Maps stored type names to their previous names, because a rename hint carries the old
        // type only as a name string.
        var previousTypes = upgradeContext.ExtractedDomainModel.Types.ToDictionary(x => x.UnderlyingType, x => x.Name);
        var renameHints = hints.OfType<RenameTypeHint>();
        foreach (var renameHint in renameHints)
        {
            // Renames that refer to a type absent from the stored model are skipped.
            if (previousTypes.TryGetValue(renameHint.OldType, out var oldTypeName))
                ExtraFieldsSqlUtils.RenameExtraFieldsOwners(oldTypeName, renameHint.NewType.Name,
                    upgradeContext?.Configuration?.ConnectionInfo);
        }
    }
    
    private void HandleTypesRemovements(ISet<UpgradeHint> hints)
    {
        // Each removed type drops its custom field rows directly in the database.
        var removalHints = hints.OfType<RemoveTypeHint>();
        // По условию в хинтах выше уже должны быть включены все наследники
        foreach (var removalHint in removalHints)
            ExtraFieldsSqlUtils.RemoveExtraFieldsForOwner(removalHint.Type,
                upgradeContext?.Configuration?.ConnectionInfo);
    }

    private void HandleExtraFieldsRemovements(ISet<UpgradeHint> hints, Dictionary<string, Type> typesCache)
    {
        // Проверяем, имеет ли соответсвующую колонку тип из AwaitingForDeletion.
        // Если да -> генерируем хинт на удаление в основном запуске
        foreach (var item in ExtraFieldsSqlUtils.GetAwaitingForDeletionExtraFields(
                     upgradeContext?.Configuration?.ConnectionInfo))
        {
            // A removal hint is produced only when the physical column still exists, so the hint
            // never targets a missing column.
            if (UpgradeUtils.ColumnExists(item.ownerType, item.fieldName))
            {
                // First throws if no stored type has this mapping name.
                var proxyType = upgradeContext.ExtractedDomainModel.Types
                    .Where(x => x.MappingName == item.ownerType).Select(x => x.UnderlyingType).First();
                // Throws KeyNotFoundException when the stored type no longer exists among the
                // domain assemblies.
                _ = typesCache[proxyType];
                hints.Add(new RemoveFieldHint(proxyType, item.fieldName));
            }
        }
    }
    
    /// <summary>
    /// Order matters: hierarchy moves come first, then owner renames, then removals, so later steps
    /// see the owner names already updated.
    /// </summary>
    public void AddExtraFieldsUpgradeHints(ISet<UpgradeHint> hints)
    {
        if (upgradeContext.ExtractedDomainModel == null)
            return;
        var iEntityType = typeof(IEntity);
        // Keyed by full name; duplicates across assemblies are grouped so ToDictionary does not
        // throw, and the first type wins.
        Dictionary<string, Type> typesCache = DomainBuilder.DomainAssemblies
            .SelectMany(x => x.GetTypes())
            .Where(x => iEntityType.IsAssignableFrom(x))
            .GroupBy(x => x.FullName)
            .ToDictionary(x => x.Key, x => x.FirstOrDefault());
        HandleTypesHierarchyChanges(hints, typesCache);
        HandleTypesRenamings(hints);
        HandleTypesRemovements(hints);
        HandleExtraFieldsRemovements(hints, typesCache);
    }
}
