/*
 * Builds grid results of change-history records for several kinds of owner entity. GetGrid picks
 * one of two paths by the filter's owner type. The generic path left-joins filtered history rows
 * to field captions for one entity type. The program-module path chains left joins to find which
 * of four entity kinds owns each row, that row's department path and its type-specific caption.
 * Captions come from properties marked with TitleAttribute plus extra fields prefixed "AF_", built
 * in memory and passed through Query.Store so the query can join them. Each resulting row then
 * goes through AddHumanReadableValues, which turns stored values into display text.
 */
using System.Reflection;
using System.Text;
using DORSANEX.Core.Grid;
using DORSANEX.Core.Localization;
using DORSANEX.Core.DO.Context;
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.Orm;
using DORSANEX.Messenger.Client;
using Lanlafen.Aldelin.Host.Base;
using Lanlafen.Aldelin.Host.Security;
using AutoMapper;
using Swashbuckle.AspNetCore.SwaggerGen;

namespace Lanlafen.Aldelin.Host.DORSANEX;

/// <summary>
/// The primary constructor captures the dependencies: entity type ids are read through
/// databaseContext, and the history rows are queried through dbContext.
/// </summary>
public class HistoryService(
    IDatabaseContext databaseContext,
    ITitleService titleService,
    IDatabaseContext dbContext,
    IExtraFieldsService extraFieldsService,
    StructureUnitPathService structureUnitPathService,
    ILocalizationService<CommonResources> localizer)
{
    /// <summary>
    /// Reads T's numeric type id from the domain model. The program-module grid uses it as the
    /// owner-type half of its caption join key, so it must equal the TypeId values read from the
    /// joined entities.
    /// </summary>
    private int GetEntityTypeId<T>()
        where T : Entity =>
        databaseContext.Session.Domain.Model.Types[typeof(T)].TypeId;

    /// <summary>
    /// Produces (field name, caption) pairs. Each property of T carrying TitleAttribute is paired
    /// with its title-service caption, and each extra field of T's owner type becomes ("AF_" +
    /// name, caption). Union drops only pairs that are identical in both items, so the same name
    /// with two different captions stays as two entries.
    /// </summary>
    private (string, string)[] GetFieldTitles<T>()
        where T : Entity
    {
        var type = typeof(T);
        var extraFields = ExtraFieldOwnerTypeExtensions.GetExtraFireldOwnerType<T>();
        var extraFieldsTitles =
            extraFieldsService.GetByOwnerFromDomain(extraFields)
                .Select(item => ("AF_" + item.Item1.Name, item.Item1.Caption));
        return type.GetProperties()
            .Where(info => info.HasAttribute<TitleAttribute>())
            .Select(info => (info.Name, titleService.GetCaption(type, info.Name)))
            .Union(extraFieldsTitles)
            .ToArray();
    }

    /// <summary>
    /// Gives the caption pairs of T in a queryable form, so GetBaseGrid can left-join history rows
    /// on FieldName against Name.
    /// </summary>
    private IQueryable<(string Name, string Title)> GetQueryableFieldTitles<T>()
        where T : Entity
    {
        var titles = new List<(string, string)>();
        // Because of GetFieldTitles() contains tuples with 'System.String' items,
        // they shouldn't by translated by context.
        // Error: 'The context does not contain translation for System.String'
        // Workaround: copy to the new array of tuples with string items instead of 'System.String'
        titles.AddRange(this.GetFieldTitles<T>().Select(item => (item.Item1, item.Item2)));
        // Query.Store wraps the in-memory list as a queryable, which lets it take part in the
        // LeftJoin with the history query.
        return Query.Store(titles);
    }

    /// <summary>
    /// Collects captions for all four program-module entity types, each tagged with that type's id.
    /// The same field name can carry different captions per type, so the program-module grid joins
    /// on the pair (type id, field name) rather than on the name alone.
    /// </summary>
    private IQueryable<(int OwnerType, string FieldName, string Title)> GetProgramModuleQueryableFieldTitles()
    {
        // Typed as named tuples so that the stored query exposes OwnerType, FieldName and Title to
        // the join selectors.
        var titles = new List<(int OwnerType, string FieldName, string Title)>();
        titles.AddRange(
            from item in this.GetFieldTitles<ReferenceBookOfControlPrograms>()
            select (this.GetEntityTypeId<ReferenceBookOfControlPrograms>(), item.Item1, item.Item2));
        titles.AddRange(
            from item in this.GetFieldTitles<VersionOfControlProgram>()
            select (this.GetEntityTypeId<VersionOfControlProgram>(), item.Item1, item.Item2));
        titles.AddRange(
            from item in this.GetFieldTitles<ReferenceBookOfSubprograms>()
            select (this.GetEntityTypeId<ReferenceBookOfSubprograms>(), item.Item1, item.Item2));
        titles.AddRange(
            from item in this.GetFieldTitles<SubprogramVersion>()
            select (this.GetEntityTypeId<SubprogramVersion>(), item.Item1, item.Item2));

        return Query.Store(titles);
    }

    /// <summary>
    /// Rewrites Value and OldValue in place from their serialized form into display text, using the
    /// row's FieldType to deserialize them, and returns the same instance. Rows with no FieldType
    /// are returned untouched, and a null or empty value is left as it is.
    /// </summary>
    private HistoryItemModel AddHumanReadableValues(HistoryItemModel item)
    {
        if (item.FieldType == null)
        {
            return item;
        }

        if (!string.IsNullOrEmpty(item.Value))
        {
            var value = HistorySerializer.DeserializeValue(item.FieldType.Value, item.Value);
            item.Value = GetDisplayValue(value, item);
        }

        if (!string.IsNullOrEmpty(item.OldValue))
        {
            var value = HistorySerializer.DeserializeValue(item.FieldType.Value, item.OldValue);
            item.OldValue = GetDisplayValue(value, item);
        }

        return item;
    }

    /// <summary>
    /// Turns a deserialized value into text. Null yields null, an enum yields its GetName result,
    /// and a bool yields the localized "Yes" or "No". Any other value that is not a HistoryEntity
    /// falls back to ToString.
    /// </summary>
    private string? GetDisplayValue(object? value, HistoryItemModel item)
    {
        if (value == null)
        {
            return null;
        }

        var type = value.GetType();
        if (type.IsEnum)
        {
            return ((Enum)value).GetName();
        }

        if (type == typeof(bool))
        {
            return (bool)value == false ? localizer.Translate("No") : localizer.Translate("Yes");
        }

        if (value is not HistoryEntity entity)
        {
            return value.ToString();
        }

        // A referenced entity becomes a caption header plus one tab-indented line per field.
        // Example: caption "Version", Id 5, field Name = "A" gives "Version (5)", then a new line
        // with a tab and "Name: A".
        try
        {
            var entityTypeTitle = titleService.GetCaption(entity.TypeName);
            // An entity flagged Unknown gets only its type caption and the localized "Unknown"
            // marker, with no id or field lines.
            if (entity.Unknown)
            {
                return entityTypeTitle + " (" + localizer.Translate("Unknown") + ")";
            }
            else
            {
                var result = new StringBuilder();
                result.AppendLine($"{entityTypeTitle} ({entity.Id})");
                // Name of the entity field holding file content; it is left out of the text in the
                // case checked below.
                var fileDataField = "Data";
                var programModuleHistoryItem = item as ProgramModuleHistoryItemModel;
                IEnumerable<HistoryEntityField> entityFields = entity.Fields;
                // For a program-module row whose change is to the "File" field of a
                // control-program version or subprogram version, the "Data" field is dropped from
                // the listed fields. Every other row lists all fields.
                if (programModuleHistoryItem is not null && (programModuleHistoryItem.ControlProgramVersionId is not null || programModuleHistoryItem.SubprogramVersionId is not null) && item.FieldName == "File")
                {
                    entityFields = entity.Fields.Where(field => field.FieldName != fileDataField);
                }
                foreach (var field in entityFields)
                {
                    var fieldTitle = titleService.GetCaption(entity.TypeName, field.FieldName);
                    result.AppendLine($"\t{fieldTitle}: {field.Value}");
                }

                return result.ToString();
            }
        }
        catch (Exception)
        {
            return $"{entity.TypeName} ({entity.Id})";
        }
    }

    /// <summary>
    /// Starts from every history item and narrows it by each filter value that is present. Both
    /// date bounds are inclusive, so StartDate = EndDate = t keeps only rows stamped exactly t.
    /// When no filter value is set, the query is unrestricted.
    /// </summary>
    private IQueryable<HistoryItem> GetBaseQuery(HistoryGridFilter filter)
    {
        var result = dbContext.Session.Query.All<HistoryItem>();

        if (filter.StartDate.HasValue)
        {
            result = result.Where(x => x.TimeStamp >= filter.StartDate);
        }

        if (filter.EndDate.HasValue)
        {
            result = result.Where(x => x.TimeStamp <= filter.EndDate);
        }

        if (filter.OwnerId.HasValue)
        {
            // This step narrows rows by owner id only; GetBaseQuery applies no condition on the
            // owner's entity type.
            result = result.Where(x => x.Owner.Id == filter.OwnerId.Value);
        }

        return result;
    }

    /// <summary>
    /// Single-type grid. A left join keeps history rows whose FieldName has no matching caption,
    /// leaving FieldTitle null for them. Rows are sorted newest first before ToGridRequestResult
    /// applies the grid options. Each row then passes through AddHumanReadableValues, and
    /// CamelCaseRenamer is passed as the naming hook.
    /// </summary>
    private GridRequestResult<HistoryItemModel> GetBaseGrid<T>(HistoryGridFilter filter)
        where T : Entity, IHistoryOwner
    {
        var query = this.GetBaseQuery(filter);
        var fieldTitles = this.GetQueryableFieldTitles<T>();
        var joined =
            query
                .LeftJoin(fieldTitles,
                    left => left.FieldName,
                    right => right.Name,
                    (left, right) =>
                        new HistoryItemModel
                        {
                            Id = left.Id,
                            TimeStamp = left.TimeStamp,
                            User = new IdNameModel
                            {
                                Id = left.Author.Id,
                                Name = left.Author.DisplayName
                            },
                            ItemType = left.ItemType,
                            FieldName = left.FieldName,
                            FieldType = left.FieldType,
                            FieldTitle = right.Title,
                            OwnerId = left.Owner.Id,
                            Value = left.Value,
                            OldValue = left.OldValue
                        })
                .OrderByDescending(item => item.TimeStamp);

        return joined.ToGridRequestResult(
            filter.GridOptions ?? GridRequestOptions.Empty,
            AddHumanReadableValues,
            GridRequestProcessor.CamelCaseRenamer);
    }

    /// <summary>
    /// Mixed grid for control programs, subprograms and their versions. Each stage left-joins the
    /// history owner against one entity set and keeps the earlier matches. A stage overrides
    /// OwnerTypeId only when its own side matched, so the final OwnerTypeId is the type of
    /// whichever set the owner belongs to.
    /// </summary>
    private GridRequestResult<HistoryItemModel> GetProgramModuleGrid(
        HistoryGridFilter filter)
    {
        var query = this.GetBaseQuery(filter);

        var structureUnitPathQuery = structureUnitPathService.GetStructureUnitPathQuery();
        var controlPrograms = Query.All<ReferenceBookOfControlPrograms>();

        // Collect control programs modifications
        var controlProgramHistory = query
            .LeftJoin(
                controlPrograms,
                left => left.Owner,
                right => right,
                (left, right) => new
                {
                    HistoryItem = left,
                    ControlProgram = right,
                    OwnerTypeId = right.TypeId,
                    DepartmentId = (long?)right.Department.Id,
                });

        // The version stage takes DepartmentId from the version's parent control program.
        // Otherwise it keeps the value from the control-program stage.
        var controlProgramVersions = Query.All<VersionOfControlProgram>();

        // Collect control programs versions modifications
        var controlProgramVersionHistory = controlProgramHistory
            .LeftJoin(
                controlProgramVersions,
                left => left.HistoryItem.Owner,
                right => right,
                (left, right) => new
                {
                    left.HistoryItem,
                    left.ControlProgram,
                    ControlProgramVersion = right,
                    OwnerTypeId = right != null ? right.TypeId : left.OwnerTypeId,
                    DepartmentId = right != null ?
                        (long?)right.ControlProgram.Department.Id :
                        left.DepartmentId,
                });

        // The subprogram stages carry DepartmentId forward unchanged. A subprogram row therefore
        // has a department only if the control-program stages supplied one.
        var subprograms = Query.All<ReferenceBookOfSubprograms>();

        // Collect subprograms modifications
        var subprogramHistory = controlProgramVersionHistory
            .LeftJoin(
                subprograms,
                left => left.HistoryItem.Owner,
                right => right,
                (left, right) => new
                {
                    left.HistoryItem,
                    left.ControlProgram,
                    left.ControlProgramVersion,
                    Subprogram = right,
                    OwnerTypeId = right != null ? right.TypeId : left.OwnerTypeId,
                    DepartmentId = left.DepartmentId,
                });

        var subprogramVersions = Query.All<SubprogramVersion>();

        // Collect subprograms versions modifications
        var subprogramVersionHistory = subprogramHistory
            .LeftJoin(
                subprogramVersions,
                left => left.HistoryItem.Owner,
                right => right,
                (left, right) => new
                {
                    left.HistoryItem,
                    left.ControlProgram,
                    left.ControlProgramVersion,
                    left.Subprogram,
                    SubprogramVersion = right,
                    OwnerTypeId = right != null ? right.TypeId : left.OwnerTypeId,
                    DepartmentId = left.DepartmentId,
                });

        // Department ids are matched to structure-unit entries to fill DepartmentPath. An
        // unmatched id leaves the path null.
        var structureUnitPaths = structureUnitPathQuery;

        // Collect structure unit paths
        var historyWithPaths = subprogramVersionHistory
            .LeftJoin(
                structureUnitPaths,
                left => left.DepartmentId,
                right => right.Id,
                (left, right) => new
                {
                    left.HistoryItem,
                    left.ControlProgram,
                    left.ControlProgramVersion,
                    left.Subprogram,
                    left.SubprogramVersion,
                    left.OwnerTypeId,
                    left.DepartmentId,
                    DepartmentPath = right.Name,
                });

        var fieldTitles = this.GetProgramModuleQueryableFieldTitles();

        // Captions are joined on (OwnerTypeId, FieldName). Rows whose owner matched none of the
        // four sets are then dropped. OwnerType is the first match, in the order control program,
        // version, subprogram, subprogram version. Name prefers version names over parent names,
        // and FileName is filled only for versions. ControlProgramId and SubprogramId fall back to
        // the version's parent.
        var historyWithFieldTitles = historyWithPaths
            .LeftJoin(
                fieldTitles,
                left => new
                {
                    left.OwnerTypeId,
                    FieldName = left.HistoryItem.FieldName,
                },
                right => new
                {
                    OwnerTypeId = right.OwnerType,
                    right.FieldName,
                },
                (left, right) => new
                {
                    left.HistoryItem,
                    left.ControlProgram,
                    left.ControlProgramVersion,
                    left.Subprogram,
                    left.SubprogramVersion,
                    left.DepartmentId,
                    left.DepartmentPath,
                    FieldTitle = right.Title,
                })
            .Where(item => item.ControlProgram != null || item.ControlProgramVersion != null ||
                item.Subprogram != null || item.SubprogramVersion != null)
            .Select(item =>
                new ProgramModuleHistoryItemModel
                {
                    Id = item.HistoryItem.Id,
                    TimeStamp = item.HistoryItem.TimeStamp,
                    User = new IdNameModel
                    {
                        Id = item.HistoryItem.Author.Id,
                        Name = item.HistoryItem.Author.DisplayName
                    },
                    ItemType = item.HistoryItem.ItemType,
                    FieldName = item.HistoryItem.FieldName,
                    FieldType = item.HistoryItem.FieldType,
                    FieldTitle = item.FieldTitle,
                    OwnerId = (long)item.HistoryItem.Owner.Id,
                    OwnerType = item.ControlProgram != null ?
                        HistoryOwner.ControlProgram :
                        item.ControlProgramVersion != null ?
                            HistoryOwner.ControlProgramVersion :
                            item.Subprogram != null ?
                                HistoryOwner.Subprogram :
                                item.SubprogramVersion != null ?
                                    HistoryOwner.SubprogramVersion :
                                    HistoryOwner.Other,
                    Value = item.HistoryItem.Value,
                    OldValue = item.HistoryItem.OldValue,
                    ControlProgramId = item.ControlProgram != null ?
                        item.ControlProgram.Id :
                        item.ControlProgramVersion != null ?
                            item.ControlProgramVersion.ControlProgram.Id :
                            (long?)null,
                    ControlProgramVersionId = item.ControlProgramVersion != null ?
                        item.ControlProgramVersion.Id :
                        (long?)null,
                    SubprogramId = item.Subprogram != null ?
                        item.Subprogram.Id :
                        item.SubprogramVersion != null ?
                            item.SubprogramVersion.Subprogram.Id :
                            (long?)null,
                    SubprogramVersionId = item.SubprogramVersion != null ?
                        item.SubprogramVersion.Id :
                        (long?)null,
                    Name = item.ControlProgramVersion != null ?
                        item.ControlProgramVersion.Name :
                        item.SubprogramVersion != null ?
                            item.SubprogramVersion.Name :
                            item.ControlProgram != null ?
                                item.ControlProgram.Name :
                                item.Subprogram != null ?
                                    item.Subprogram.Name :
                                    null,
                    FileName = item.ControlProgramVersion != null ?
                        item.ControlProgramVersion.FileName :
                        item.SubprogramVersion != null ?
                            item.SubprogramVersion.FileName :
                            null,
                    DepartmentId = item.DepartmentId,
                    DepartmentPath = item.DepartmentPath
                })
            .OrderByDescending(item => item.TimeStamp);

        // Sorted newest first like the base grid. Each row is converted by the same
        // AddHumanReadableValues, which treats these ProgramModuleHistoryItemModel rows specially
        // for the "File" field.
        return historyWithFieldTitles.ToGridRequestResult(
            filter.GridOptions ?? GridRequestOptions.Empty,
            this.AddHumanReadableValues,
            GridRequestProcessor.CamelCaseRenamer);
    }

    /// <summary>
    /// Entry point: maps each supported owner type to the grid builder for its entity.
    /// ProgramModule uses the mixed four-type grid. Any other owner type throws
    /// NotSupportedException carrying the enum value's name.
    /// </summary>
    public GridRequestResult<HistoryItemModel> GetGrid(HistoryGridFilter filter)
    {
        return filter.OwnerType switch
        {
            HistoryOwner.Product => this.GetBaseGrid<ReferenceBookOfProducts>(filter),
            HistoryOwner.ProductVersion => this.GetBaseGrid<ProductVersion>(filter),
            HistoryOwner.ControlProgram => this.GetBaseGrid<ReferenceBookOfControlPrograms>(filter),
            HistoryOwner.ControlProgramVersion => this.GetBaseGrid<VersionOfControlProgram>(filter),
            HistoryOwner.Subprogram => this.GetBaseGrid<ReferenceBookOfSubprograms>(filter),
            HistoryOwner.SubprogramVersion => this.GetBaseGrid<SubprogramVersion>(filter),
            HistoryOwner.ProgramModule => this.GetProgramModuleGrid(filter),
            _ => throw new NotSupportedException(filter.OwnerType.GetName()),
        };
    }
}
