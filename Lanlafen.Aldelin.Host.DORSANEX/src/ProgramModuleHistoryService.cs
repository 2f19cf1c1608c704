/*
 * Builds a filtered, sorted grid of change-history records whose owner is a control program, a
 * subprogram, or a version of either. GetGrid starts from all history items and applies the
 * optional date bounds. It then left-joins the four program entity sets on the record's owner, so
 * whichever set holds the owner supplies its type id and department id. Department ids are joined
 * to structure-unit paths, and owner type id plus field name are joined to a field-title table
 * that GetProgramModuleQueryableFieldTitles builds in memory. Rows with no program owner are
 * dropped, the rest become ProgramModuleHistoryItemModel, and the grid processor gets them newest
 * first.
 */
using DORSANEX.Core.DO.Context;
using DORSANEX.Core.Grid;
using DORSANEX.Core.Localization;
using DORSANEX.Core.Extensions;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.DORSANEX.Host.Localization;
using Lanlafen.Orm;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class ProgramModuleHistoryService : BaseHistoryService, IProgramModuleHistoryService
{
    /// <summary>
    /// Set only by the constructor; GetGrid uses it for the query that maps department ids to their
    /// structure-unit path names.
    /// </summary>
    private readonly StructureUnitPathService structureUnitPathService;

    /// <summary>
    /// Reads the ORM model's numeric type id for T, the same kind of value each joined entity
    /// exposes as TypeId, so field titles can be matched to history owners by type.
    /// </summary>
    private int GetEntityTypeId<T>()
        where T : Entity
    {
        return dbContext.Session.Domain.Model.Types[typeof(T)].TypeId;
    }

    /// <summary>
    /// Tags every field title with its entity's type id. A field name shared by two program
    /// entities therefore yields one row per type, and the later join on both type id and field
    /// name picks the title of the owner's own type.
    /// </summary>
    private IQueryable<(int EntityTypeId, string OriginalFieldName, string Title)> GetProgramModuleQueryableFieldTitles()
    {
        var programFields = new List<(int EntityTypeId, string OriginalFieldName, string Title)>();
        programFields.AddRange(GetFieldTitles<ReferenceBookOfControlPrograms>().Select(item => (GetEntityTypeId<ReferenceBookOfControlPrograms>(), item.OriginalFieldName, item.FieldTitle)));
        programFields.AddRange(GetFieldTitles<VersionOfControlProgram>().Select(item => (GetEntityTypeId<VersionOfControlProgram>(), item.OriginalFieldName, item.FieldTitle)));
        programFields.AddRange(GetFieldTitles<ReferenceBookOfSubprograms>().Select(item => (GetEntityTypeId<ReferenceBookOfSubprograms>(), item.OriginalFieldName, item.FieldTitle)));
        programFields.AddRange(GetFieldTitles<SubprogramVersion>().Select(item => (GetEntityTypeId<SubprogramVersion>(), item.OriginalFieldName, item.FieldTitle)));

        // Store lifts the in-memory list into the session's query so it can take part in the
        // server-side join in GetGrid rather than being joined after materialisation.
        return dbContext.Session.Query.Store(programFields);
    }

    /// <summary>
    /// Chooses which fields of an entity snapshot accompany a history item; every case other than
    /// the file one below returns the entity's fields unchanged.
    /// </summary>
    protected override IEnumerable<HistoryEntityField> HistoryEntityFields(HistoryItemModel item, HistoryEntity entity)
    {
        var fileDataField = "Data";
        // if file then we should remove fileData field from entity's fields list
        // to send only metadata
        if (item is ProgramModuleHistoryItemModel programItem &&
            (programItem.ControlProgramVersionId != null || programItem.SubprogramVersionId != null) &&
            item.FieldName == "File")
        {
            // Applies only to a ProgramModuleHistoryItemModel that has a control program version
            // id or a subprogram version id and whose field name is "File". Every other field of
            // the entity is still returned.
            return entity.Fields.Where(field => field.FieldName != fileDataField);
        }

        return entity.Fields;
    }

    public GridRequestResult<HistoryItemModel> GetGrid(HistoryGridFilter filter)
    {
        // The query stays deferred: nothing runs until the grid processor enumerates it, so filter
        // values are read at that time.
        var histories = dbContext.Session.Query.All<HistoryItem>();
        // The department join is a left join, so a row whose department id is null or has no
        // matching path keeps a null DepartmentPath instead of being dropped.
        var structureUnitPathQuery = structureUnitPathService.GetStructureUnitPathQuery();

        // Each left join keeps every row and recomputes OwnerTypeId from its own match, falling
        // back to the earlier value. For a history item owned by a control program version, the
        // first join finds nothing and the second join sets the version's type id and its
        // program's department. The subprogram joins copy DepartmentId unchanged, so only the two
        // control-program joins set a department. The title join keys on owner type id and field
        // name. A missing title leaves FieldTitle null. The Where removes items owned by none of
        // the four types.
        var items = histories
            .WhereOnCondition(filter.StartDate.HasValue, x => x.TimeStamp >= filter.StartDate)
            .WhereOnCondition(filter.EndDate.HasValue, x => x.TimeStamp <= filter.EndDate)
            .LeftJoin(dbContext.Session.Query.All<ReferenceBookOfControlPrograms>(), left => left.Owner, right => right, (left, right) => new { HistoryItem = left, ControlProgram = right, OwnerTypeId = right.TypeId, DepartmentId = (long?)right.Department.Id })
            .LeftJoin(dbContext.Session.Query.All<VersionOfControlProgram>(), left => left.HistoryItem.Owner, right => right,
                (left, right) => new {
                    left.HistoryItem,
                    left.ControlProgram,
                    ControlProgramVersion = right,
                    OwnerTypeId = right != null
                        ? right.TypeId
                        : left.OwnerTypeId,
                    DepartmentId = right != null
                        ? (long?)right.ControlProgram.Department.Id
                        : left.DepartmentId
                })
            .LeftJoin(dbContext.Session.Query.All<ReferenceBookOfSubprograms>(), left => left.HistoryItem.Owner, right => right,
                (left, right) => new {
                    left.HistoryItem,
                    left.ControlProgram,
                    left.ControlProgramVersion,
                    Subprogram = right,
                    OwnerTypeId = right != null
                        ? right.TypeId
                        : left.OwnerTypeId,
                    DepartmentId = left.DepartmentId
                })
            .LeftJoin(dbContext.Session.Query.All<SubprogramVersion>(), left => left.HistoryItem.Owner, right => right,
                (left, right) => new {
                    left.HistoryItem,
                    left.ControlProgram,
                    left.ControlProgramVersion,
                    left.Subprogram,
                    SubprogramVersion = right,
                    OwnerTypeId = right != null
                        ? right.TypeId
                        : left.OwnerTypeId,
                    DepartmentId = left.DepartmentId
                })
            .LeftJoin(
                structureUnitPathQuery,
                left => left.DepartmentId,
                right => right.Id,
                (left, right) => new {
                    left.HistoryItem,
                    left.ControlProgram,
                    left.ControlProgramVersion,
                    left.Subprogram,
                    left.SubprogramVersion,
                    left.OwnerTypeId,
                    left.DepartmentId,
                    DepartmentPath = right.Name
                })
            .LeftJoin(
                GetProgramModuleQueryableFieldTitles(),
                left => new { left.OwnerTypeId, FieldName = left.HistoryItem.FieldName },
                right => new { OwnerTypeId = right.EntityTypeId, FieldName = (string)right.OriginalFieldName },
                (left, right) => new
                {
                    left.HistoryItem,
                    left.ControlProgram,
                    left.ControlProgramVersion,
                    left.Subprogram,
                    left.SubprogramVersion,
                    left.DepartmentId,
                    left.DepartmentPath,
                    FieldTitle = right.Title
                })
            .Where(item =>
                item.ControlProgram != null ||
                item.ControlProgramVersion != null ||
                item.Subprogram != null ||
                item.SubprogramVersion != null)
            .Select(item => new ProgramModuleHistoryItemModel {
                Id = item.HistoryItem.Id,
                TimeStamp = item.HistoryItem.TimeStamp,
                User = new IdNameModel {
                    Id = item.HistoryItem.Author.Id,
                    Name = item.HistoryItem.Author.DisplayName
                },
                ItemType = item.HistoryItem.ItemType,
                FieldName = item.HistoryItem.FieldName,
                FieldType = item.HistoryItem.FieldType,
                FieldTitle = item.FieldTitle!,
                OwnerId = (long?)item.HistoryItem.Owner.Id,
                OwnerType = item.ControlProgram != null
                    ? HistoryOwner.ControlProgram
                    : (item.ControlProgramVersion != null
                        ? HistoryOwner.ControlProgramVersion
                        : (item.Subprogram != null
                            ? HistoryOwner.Subprogram
                            : (item.SubprogramVersion != null
                                ? HistoryOwner.SubprogramVersion
                                : HistoryOwner.Other))),
                Value = item.HistoryItem.Value,
                OldValue = item.HistoryItem.OldValue,
                ControlProgramId = item.ControlProgramVersion != null
                    ? (long?)item.ControlProgramVersion.ControlProgram.Id
                    : (long?)item.ControlProgram.Id,
                ControlProgramVersionId = item.ControlProgramVersion != null
                    ? (long?)item.ControlProgramVersion.Id
                    : default,
                SubprogramId = item.SubprogramVersion != null
                    ? (long?)item.SubprogramVersion.Subprogram.Id
                    : (long?)item.Subprogram.Id,
                SubprogramVersionId = item.SubprogramVersion != null
                    ? (long?)item.SubprogramVersion.Id
                    : default,
                Name = item.ControlProgramVersion != null
                    ? item.ControlProgramVersion.Name
                    : (item.SubprogramVersion != null
                        ? item.SubprogramVersion.Name
                        : (item.ControlProgram != null
                            ? item.ControlProgram.Name
                            : item.Subprogram.Name)),
                FileName = item.ControlProgramVersion != null
                    ? item.ControlProgramVersion.FileName
                    : (item.SubprogramVersion != null ? item.SubprogramVersion.FileName : default),
                DepartmentId = (long?)item.DepartmentId,
                DepartmentPath = item.DepartmentPath
            });

        // Sorting by TimeStamp descending happens before the grid processor receives the query. In
        // the projection, a version takes precedence over its parent for Name and supplies the
        // parent's id as ControlProgramId or SubprogramId. FileName is set only for version
        // owners. ControlProgramVersionId and SubprogramVersionId stay null unless the owner is
        // that kind of version, which HistoryEntityFields relies on.
        return GridRequestProcessor.ToGridRequestResult(items.OrderByDescending(item => item.TimeStamp), filter, AddHumanReadableValues,
            GridRequestProcessor.CamelCaseRenamer);
    }

    /// <summary>
    /// The title, database, extra-field and localization services go to the base history service.
    /// Only the structure-unit path service is held by this class.
    /// </summary>
    public ProgramModuleHistoryService(
        ITitleService titleService,
        IDatabaseContext dbContext,
        IExtraFieldsService extraFieldsService,
        StructureUnitPathService structureUnitPathService,
        ILocalizationService<LocalizationResources> localizer)
        : base(titleService, dbContext, extraFieldsService, localizer)
    {
        this.structureUnitPathService = structureUnitPathService;
    }
}
