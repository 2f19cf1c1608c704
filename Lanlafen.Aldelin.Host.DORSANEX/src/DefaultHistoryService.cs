/*
 * Serves the history grid of one owner. It loads the owner by id and picks the field-title set for
 * its concrete entity type. It then left-joins the owner's history rows to those titles, sorts
 * them newest first and hands them to the grid processor. Each returned row is made readable by
 * the base class's AddHumanReadableValues.
 */
using DORSANEX.Core.DO.Context;
using DORSANEX.Core.Grid;
using DORSANEX.Core.Localization;
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.Orm;
using Lanlafen.Aldelin.Host.Base;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class DefaultHistoryService : BaseHistoryService, IHistoryService
    {
        public DefaultHistoryService(ITitleService titleService, IDatabaseContext dbContext, IExtraFieldsService extraFieldsService, ILocalizationService<LocalizationResources> localizer)
            : base(titleService, dbContext, extraFieldsService, localizer)
        {
        }

        public virtual GridRequestResult<HistoryItemModel> GetGrid(long ownerId, GridRequestOptions gridRequestOptions)
        {
            // Single throws when no owner has this id, so an unknown id fails here instead of
            // returning an empty grid.
            var owner = dbContext.Session.Query.All<IHistoryOwner>().Single(x => x.Id == ownerId);
            var fieldTitles = GetTitleQuery(owner);

            // The left join keeps rows whose FieldName has no matching title, including entries
            // without any field name; their FieldTitle is then null.
            var query = dbContext.Session.Query.All<HistoryItem>()
                .Where(x => x.Owner.Id == ownerId)
                .LeftJoin(fieldTitles, left => left.FieldName, right => right.key, (left, right) => new HistoryItemModel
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
                    FieldTitle = right.value,
                    OwnerId = left.Owner.Id,
                    Value = left.Value,
                    OldValue = left.OldValue
                })
                .OrderByDescending(item => item.TimeStamp);

            // AddHumanReadableValues is passed as the per-item converter, together with
            // GridRequestProcessor's camel-case renamer.
            return query.ToGridRequestResult(gridRequestOptions, AddHumanReadableValues, GridRequestProcessor.CamelCaseRenamer);
        }

        private IQueryable<(string key, string value)> GetTitleQuery(IHistoryOwner owner)
        {
            // Switch arms are tested from top to bottom, so a type that derives from another
            // listed type must sit above it. An owner type not listed throws NotSupportedException
            // carrying its full name, so each new history-owning entity needs its own arm here.
            return owner switch
            {
                ReferenceBookOfProducts _ => GetQueryableFieldTitles<ReferenceBookOfProducts>(),
                ProductVersion _ => GetQueryableFieldTitles<ProductVersion>(),
                ReferenceBookOfControlPrograms _ => GetQueryableFieldTitles<ReferenceBookOfControlPrograms>(),
                VersionOfControlProgram _ => GetQueryableFieldTitles<VersionOfControlProgram>(),
                ReferenceBookOfSubprograms _ => GetQueryableFieldTitles<ReferenceBookOfSubprograms>(),
                SubprogramVersion _ => GetQueryableFieldTitles<SubprogramVersion>(),
                MaintenanceRuleVersion _ => GetQueryableFieldTitles<MaintenanceRuleVersion>(),
                MaintenanceRule _ => GetQueryableFieldTitles<MaintenanceRule>(),
                Technology _ => GetQueryableFieldTitles<Technology>(),
                TechnologyStage _ => GetQueryableFieldTitles<TechnologyStage>(),
                DataInputTechnologyOperation _ => GetQueryableFieldTitles<DataInputTechnologyOperation>(),
                TextTechnologyOperation _ => GetQueryableFieldTitles<TextTechnologyOperation>(),
                NCProgramTechnologyOperation _ => GetQueryableFieldTitles<NCProgramTechnologyOperation>(),
                QualityControlTechnologyOperation _ => GetQueryableFieldTitles<QualityControlTechnologyOperation>(),
                _ => throw new NotSupportedException(owner.GetType().FullName)
            };
        }
    }
}
