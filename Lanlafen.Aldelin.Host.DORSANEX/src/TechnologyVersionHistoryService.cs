/*
 * Builds the change-history grid for one technology version, covering history items recorded on
 * the version itself, on its stages and on the operations of those stages. GetGridAsync left-joins
 * every history item to each of six owner entity types and keeps the type id of whichever one
 * matched. It then joins that type id and the item's field name against the title table from
 * GetQueryableFieldTitles. The rows are filtered to those tracing back to the requested version,
 * projected to HistoryItemModel and passed to the grid helper.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading;
using System.Threading.Tasks;
using DORSANEX.Core.DO.Context;
using DORSANEX.Core.Grid;
using DORSANEX.Core.Localization;
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.DORSANEX.Host.Localization;
using Lanlafen.Orm;

namespace Lanlafen.Aldelin.Host.DORSANEX;

/// <summary>
/// Implements ITechnologyVersionHistoryService on top of BaseHistoryService, whose dbContext and
/// GetFieldTitles are used below.
/// </summary>
public class TechnologyVersionHistoryService : BaseHistoryService, ITechnologyVersionHistoryService
{
    public TechnologyVersionHistoryService(ITitleService titleService, IDatabaseContext dbContext,
        IExtraFieldsService extraFieldsService, ILocalizationService<LocalizationResources> localizer)
        : base(titleService, dbContext, extraFieldsService, localizer)
    {
    }

    /// <summary>
    /// Returns the ORM domain model's numeric type id for T, the same kind of value an entity's
    /// TypeId holds, so titles can be matched against the OwnerTypeId computed in GetGridAsync.
    /// </summary>
    private int GetEntityTypeId<T>() where T : Entity
    {
        return dbContext.Session.Domain.Model.Types[typeof(T)].TypeId;
    }

    /// <summary>
    /// Each tuple is (entity type id, field name, field title). GetFieldTitles supplies the last
    /// two items, and the type id is put in front so that equal field names on different entity
    /// types keep separate titles.
    /// </summary>
    private IQueryable<(int, string, string)> GetQueryableFieldTitles()
    {
        var titles = new List<(int, string, string)>();

        // The same six entity types appear here and in the joins of GetGridAsync. A type added to
        // one place but not the other gets either no title or no rows.
        titles.AddRange(GetFieldTitles<TechnologyVersion>()
            .Select(item => (GetEntityTypeId<TechnologyVersion>(), item.Item1, item.Item2)));

        titles.AddRange(GetFieldTitles<TechnologyStage>()
            .Select(item => (GetEntityTypeId<TechnologyStage>(), item.Item1, item.Item2)));

        titles.AddRange(GetFieldTitles<DataInputTechnologyOperation>()
            .Select(item => (GetEntityTypeId<DataInputTechnologyOperation>(), item.Item1, item.Item2)));

        titles.AddRange(GetFieldTitles<TextTechnologyOperation>()
            .Select(item => (GetEntityTypeId<TextTechnologyOperation>(), item.Item1, item.Item2)));

        titles.AddRange(GetFieldTitles<QualityControlTechnologyOperation>()
            .Select(item => (GetEntityTypeId<QualityControlTechnologyOperation>(), item.Item1, item.Item2)));

        titles.AddRange(GetFieldTitles<NCProgramTechnologyOperation>()
            .Select(item => (GetEntityTypeId<NCProgramTechnologyOperation>(), item.Item1, item.Item2)));


        // Store wraps the in-memory list as a queryable so it can take part as the last join in
        // GetGridAsync.
        var queryable = dbContext.Session.Query.Store(titles);

        return queryable;
    }

    /// <summary>
    /// ownerId names the technology version. A row is kept when its matched owner is that version,
    /// a stage whose TechnologyVersion it is, or an operation whose Stage belongs to it. OwnerType
    /// is chosen by checking the joined entities in join order, and rows are sorted newest first
    /// before the grid options are applied.
    /// </summary>
    public async Task<GridRequestResult<HistoryItemModel>> GetGridAsync(long ownerId,
        GridRequestOptions gridRequestOptions, CancellationToken cancellationToken = default)
    {
        // OwnerTypeId is carried through the joins: each later join replaces it with the TypeId of
        // its matched entity and otherwise keeps the earlier value. For an item owned by a
        // TextTechnologyOperation, the first three joins find nothing, and the fourth sets
        // OwnerTypeId to that operation's TypeId. The last two leave it unchanged, so the title
        // join looks up the pair (that TypeId, FieldName).
        var result = await dbContext.Session.Query.All<HistoryItem>()
            // Выполняем left join для получения неких данных для каждого HistoryItem из TechnologyVersion. Так как в данной сущности может не быть указанного поля
            .LeftJoin(dbContext.Session.Query.All<TechnologyVersion>(),
                left => left.Owner, right => right,
                (left, right) => new {HistoryItem = left, TechnologyVersion = right, OwnerTypeId = right.TypeId})
            .LeftJoin(dbContext.Session.Query.All<TechnologyStage>(), left => left.HistoryItem.Owner, right => right,
                (left, right) => new {left.HistoryItem, left.TechnologyVersion, TechnologyStage = right, OwnerTypeId = right != null ? right.TypeId : left.OwnerTypeId})
            .LeftJoin(dbContext.Session.Query.All<DataInputTechnologyOperation>(), left => left.HistoryItem.Owner, right => right,
                (left, right) => new {left.HistoryItem, left.TechnologyVersion, left.TechnologyStage, DataInputTechnologyOperation = right, OwnerTypeId = right != null ? right.TypeId : left.OwnerTypeId})
            .LeftJoin(dbContext.Session.Query.All<TextTechnologyOperation>(), left => left.HistoryItem.Owner, right => right,
                (left, right) => new {left.HistoryItem, left.TechnologyVersion, left.TechnologyStage, left.DataInputTechnologyOperation, TextTechnologyOperation = right, OwnerTypeId = right != null ? right.TypeId : left.OwnerTypeId})
            .LeftJoin(dbContext.Session.Query.All<QualityControlTechnologyOperation>(), left => left.HistoryItem.Owner, right => right,
                (left, right) => new {left.HistoryItem, left.TechnologyVersion, left.TechnologyStage, left.DataInputTechnologyOperation, left.TextTechnologyOperation, QualityControlTechnologyOperation = right, OwnerTypeId = right != null ? right.TypeId : left.OwnerTypeId})
            .LeftJoin(dbContext.Session.Query.All<NCProgramTechnologyOperation>(), left => left.HistoryItem.Owner, right => right,
                (left, right) => new {left.HistoryItem, left.TechnologyVersion, left.TechnologyStage, left.DataInputTechnologyOperation, left.TextTechnologyOperation, left.QualityControlTechnologyOperation, NCProgramTechnologyOperation = right, OwnerTypeId = right != null ? right.TypeId : left.OwnerTypeId})
            .LeftJoin(GetQueryableFieldTitles(),
                left => new {left.OwnerTypeId, left.HistoryItem.FieldName}, 
                right => new {OwnerTypeId = right.Item1, FieldName = (string)right.Item2 },
                (left, right) => new
                {
                    left.HistoryItem, left.TechnologyVersion, left.TechnologyStage,
                    left.DataInputTechnologyOperation, left.TextTechnologyOperation, left.QualityControlTechnologyOperation, left.NCProgramTechnologyOperation,
                    FieldTitle = right.Item3
                })
            .Where(item => 
                item.TechnologyVersion.Id == ownerId || item.TechnologyStage.TechnologyVersion.Id == ownerId ||
                item.DataInputTechnologyOperation.Stage.TechnologyVersion.Id == ownerId || item.TextTechnologyOperation.Stage.TechnologyVersion.Id == ownerId || 
                item.QualityControlTechnologyOperation.Stage.TechnologyVersion.Id == ownerId || item.NCProgramTechnologyOperation.Stage.TechnologyVersion.Id == ownerId)
            .Select(item => new HistoryItemModel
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
                OwnerId = item.HistoryItem.Owner.Id,
                OwnerType = item.TechnologyVersion != null ? HistoryOwner.TechnologyVersion :
                    item.TechnologyStage != null ? HistoryOwner.TechnologyStage :
                    item.DataInputTechnologyOperation != null ? HistoryOwner.DataInputTechnologyOperation :
                    item.TextTechnologyOperation != null ? HistoryOwner.TextTechnologyOperation :
                    item.QualityControlTechnologyOperation != null ? HistoryOwner.QualityControlTechnologyOperation :
                    item.NCProgramTechnologyOperation != null ? HistoryOwner.NCProgramTechnologyOperation : HistoryOwner.Other,
                Value = item.HistoryItem.Value,
                OldValue = item.HistoryItem.OldValue
            })
            .OrderByDescending(item => item.TimeStamp)
            .ToGridRequestResultAsync(gridRequestOptions, AddHumanReadableValues, GridRequestProcessor.CamelCaseRenamer, null, null, cancellationToken);

        // result is what ToGridRequestResultAsync builds from the sorted query under
        // gridRequestOptions, with AddHumanReadableValues and
        // GridRequestProcessor.CamelCaseRenamer passed in as callbacks. It is returned unchanged.
        return result;
    }
}
