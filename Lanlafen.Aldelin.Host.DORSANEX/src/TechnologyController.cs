/*
 * Serves an authorized web API for technologies, their versions, stages and operations. The grid
 * endpoints build one query that left-joins each Technology with its versions into flat root rows.
 * GridRequestProcessor then filters and pages those rows, maps them to models, renames client
 * field paths to entity paths, and fills extra-field values in a post-processing pass. The other
 * endpoints load entities by id through the database session, or hand the id to an injected
 * service, for creation, updates, removal, cloning, reordering and life-cycle changes, and usually
 * return an id. Operation endpoints get ITechnologyOperationService per action through
 * [FromServices] rather than from the constructor.
 */
using Lanlafen.Aldelin.Host.Base;
using Lanlafen.Aldelin.Host.Security;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using DORSANEX.Core.DO.Context;
using DORSANEX.Core.Grid;
using DORSANEX.Core.Contracts;
using Lanlafen.DORSANEX.Host.Contracts;
using Microsoft.AspNetCore.Authorization;
using static Lanlafen.Aldelin.Host.Base.EnumExtensions;
using Lanlafen.Orm;
using Lanlafen.Orm.Linq;

#pragma warning disable 1591
namespace Lanlafen.Aldelin.Host.DORSANEX
{
    using global::DORSANEX.Core.ImportExport;
    using global::AutoMapper.QueryableExtensions;
    using System.Collections.Generic;
    using System.Collections.Immutable;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;

    /// <summary>
    /// Every action needs an authenticated user, and exceptions are routed through
    /// TechnologyExceptionsFilter. Most actions also demand ManageTechnology; the schema, grid,
    /// count and history endpoints do not.
    /// </summary>
    [Authorize]
    [TypeFilter(typeof(TechnologyExceptionsFilter))]
    [Route("api/[controller]")]
    public class TechnologyController : Controller
    {
        /// <summary>
        /// Session source for direct loads by id and for the grid query.
        /// </summary>
        private readonly IDatabaseContext dbContext;
        private readonly ITechnologyService technologyService;
        private readonly ITechnologyVersionService versionService;
        private readonly ITechnologyStageService stageService;
        private readonly ITechnologyBuilder technologyBuilder;
        private readonly ITechnologyCloner technologyCloner;
        /// <summary>
        /// Turns stage entities into the detail items returned by the stage endpoints.
        /// </summary>
        private readonly ITechnologyEditorDataMapper technologyEditorDataProvider;
        /// <summary>
        /// Applies life-cycle state changes to a technology version.
        /// </summary>
        private readonly ILifeCycleService<TechnologyVersion> lifeCycleService;
        /// <summary>
        /// Maps a current life-cycle state to the states it may move to.
        /// </summary>
        private readonly ILifeCycleTransitionService transitionService;
        /// <summary>
        /// Supplies extra-field definitions and values for technologies and versions, both for
        /// single items and for grid rows.
        /// </summary>
        private readonly IExtraFieldsService extraFieldsService;

        [HttpPost("getGridRecords")]
        public GridRequestResult<TechnologyGridRootModel> GetGridRecords([FromBody]GridRequestOptions gridOptions)
        {
            // Passes the shared root query to the processor, together with the model builder, the
            // renamer, the post-processor and the enum localizer, so this grid shows every
            // technology and every version row.
            return GridRequestProcessor.ToGridRequestResult<TechnologyGridRootEntity, TechnologyGridRootModel>
                (GetTechnologyGridQuery(),
                gridOptions,
                BuildTechnologyGridModel,
                TechnologyGridRenamer,
                TechnologyGridPostprocessorAction,
                EnumExtensions.GetLocalization);
        }

        [HttpPost("getGridRecordsTotalCount")]
        public int GetGridRecordsTotalCount([FromBody] GridRequestOptions gridOptions)
        {
            // Uses the same query and renamer as GetGridRecords so that filters resolve to the
            // same paths and the count matches the rows returned. The two must be changed
            // together.
            return GridRequestProcessor.GetCount(GetTechnologyGridQuery(), gridOptions, TechnologyGridRenamer);
        }

        [HttpPost("getTechnologiesByProductGridRecords/{productVersionId}/{onlyValid}")]
        public GridRequestResult<TechnologyGridRootModel> GetTechnologiesByProductGridRecords(long productVersionId, bool onlyValid, [FromBody] GridRequestOptions gridOptions)
        {
            // A non-positive id short-circuits to an empty result with a zero count, so no query
            // runs.
            if (productVersionId <= 0)
            {
                return new GridRequestResult<TechnologyGridRootModel>
                {
                    Data = new TechnologyGridRootModel[0],
                    TotalCount = 0
                };
            }

            // Keeps only rows that have a version and belong to the requested product version.
            // Technologies with no versions therefore never show up in this grid.
            var query = GetTechnologyGridQuery().Where(technologyInfo =>
                technologyInfo.TechnologyVersion != null &&
                technologyInfo.Technology != null &&
                technologyInfo.ProductVersionId == productVersionId);

            if (onlyValid)
            {
                // Narrows the rows further to versions whose state is Valid. This is applied
                // before grid options, so client filters combine with it.
                query = query.Where(c => c.TechnologyVersion.LifeCycleState == LifeCycleState.Valid);
            }

            return GridRequestProcessor.ToGridRequestResult<TechnologyGridRootEntity, TechnologyGridRootModel>(
                query,
                gridOptions,
                BuildTechnologyGridModel,
                TechnologyGridRenamer,
                TechnologyGridPostprocessorAction,
                EnumExtensions.GetLocalization);
        }

        /// <summary>
        /// Builds one row per technology–version pair. A technology with no versions still gets one
        /// row, with a null version. RootId encodes the pair, for example technology 5 with
        /// versions 12 and 13 gives "5_12" and "5_13", while technology 7 with no version gives
        /// "7". The display name and author come from the version when there is one, otherwise from
        /// the technology. The product version always comes from the technology.
        /// </summary>
        private IQueryable<TechnologyGridRootEntity> GetTechnologyGridQuery()
        {
            var query = dbContext.Session.Query.All<Technology>()
                .LeftJoin<Technology, TechnologyVersion, Technology, TechnologyGridRootEntity>(
                    dbContext.Session.Query.All<TechnologyVersion>(),
                    left => left,
                    right => right.Technology,
                    (left, right) => new TechnologyGridRootEntity
                    {
                        RootId = right == null ? left.Id + string.Empty : left.Id + "_" + right.Id,
                        DisplayName = right == null ? left.Name : right.Name,
                        DisplayAuthorName = right == null ? left.Author.DisplayName : right.Author.DisplayName,
                        ProductVersionId = left.ProductVersion.Id,
                        ProductVersionName = left.ProductVersion.Name,
                        Technology = left,
                        TechnologyVersion = right
                    });
            return query;
        }

        /// <summary>
        /// Copies a root row into the client model. The technology part is always filled. The
        /// version part stays null for rows without a version, which the post-processor relies on.
        /// Extra fields are left empty here and are filled later in bulk.
        /// </summary>
        private TechnologyGridRootModel BuildTechnologyGridModel(TechnologyGridRootEntity rootEntity)
        {
            var result = new TechnologyGridRootModel
            {
                RootId = rootEntity.RootId,
                DisplayName = rootEntity.DisplayName,
                DisplayAuthorName = rootEntity.DisplayAuthorName,
                ProductVersionId = rootEntity.ProductVersionId,
                ProductVersionName = rootEntity.ProductVersionName,
                Technology = new TechnologyGridTechnologyModel
                {
                    Id = rootEntity.Technology.Id,
                    Name = rootEntity.Technology.Name,
                    Description = rootEntity.Technology.Description,
                    AuthorName = rootEntity.Technology.Author.DisplayName,
                    ProductVersionName = rootEntity.ProductVersionName
                },
                TechnologyVersion = rootEntity.TechnologyVersion == null ? null : new TechnologyGridTechnologyVersionModel
                {
                    Id = rootEntity.TechnologyVersion.Id,
                    Name = rootEntity.TechnologyVersion.Name,
                    Description = rootEntity.TechnologyVersion.VersionDescription,
                    AuthorName = rootEntity.TechnologyVersion.Author.DisplayName,
                    LifeCycleState = rootEntity.TechnologyVersion.LifeCycleState,
                    StateChangeAuthorName = rootEntity.TechnologyVersion.StateChangeAuthor.DisplayName,
                    ActiveFrom = rootEntity.TechnologyVersion.ActiveFrom,
                    ActiveTo = rootEntity.TechnologyVersion.ActiveTo
                }
            };
            return result;
        }

        /// <summary>
        /// Resolves a client field path to an entity path. Exact dictionary matches win. Otherwise
        /// only the extra-field prefixes are capitalized, for example
        /// "technologyVersion.extraFields.color" becomes "TechnologyVersion.extraFields.color". Any
        /// other name passes through unchanged.
        /// </summary>
        private string TechnologyGridRenamer(string fieldName)
        {
            if (technologyGridRenamer.TryGetValue(fieldName, out string result))
            {
                return result;
            }

            // Replace acts on every occurrence, not only at the start. The two patterns cannot
            // match each other's text, so their order does not matter.
            fieldName = fieldName.Replace("technology.extraFields.", "Technology.extraFields.");
            fieldName = fieldName.Replace("technologyVersion.extraFields.", "TechnologyVersion.extraFields.");

            return fieldName;
        }

        /// <summary>
        /// Receives the entity/model pairs for the current page.
        /// </summary>
        private void TechnologyGridPostprocessorAction((TechnologyGridRootEntity Entity, TechnologyGridRootModel Model)[] arg)
        {
            // Fills technology extra fields for every row.
            extraFieldsService.FillDomainExtraFieldValues(arg
                .Select(x => (x.Entity.Technology, x.Model.Technology)));
            // Version extra fields are filled only where a version exists, because the model's
            // version is null otherwise.
            extraFieldsService.FillDomainExtraFieldValues(arg
                .Where(c => c.Entity.TechnologyVersion != null)
                .Select(x => (x.Entity.TechnologyVersion, x.Model.TechnologyVersion)));
        }

        [HttpGet("getTechnology/{id}")]
        [Demand(DORSANEXPermission.ManageTechnology)]
        public TechnologyItem GetTechnology(long id)
        {
            // SingleOrDefault yields null for an unknown id, and that null is passed straight into
            // the item constructor.
            var entity = dbContext.Session.Query.SingleOrDefault<Technology>(id);

            // The extra-field dictionary is keyed by the names of all fields defined for the
            // Technology owner type. Each value is read with its own call by id and name. A
            // duplicate field name would make ToDictionary throw.
            var item = new TechnologyItem(entity)
            {
                ExtraFields = extraFieldsService.GetByOwnerFromDomain(ExtraFieldOwnerType.Technology)
                .ToDictionary(extraColumn => extraColumn.dto.Name,
                    extraColumn => extraFieldsService.GetExtraFieldValue<Technology>(id, extraColumn.dto.Name))
            };

            return item;
        }

        [HttpPost("createTechnology")]
        [Demand(DORSANEXPermission.ManageTechnology)]
        public long CreateTechnology([FromBody] TechnologyItem technologyItem)
        {
            // Only the name, product version, description and extra fields from the item reach the
            // service. The id of the created model is returned to the client.
            var technology = technologyService.Create<TechnologyThinModel>(technologyItem.Name,
                technologyItem.ProductVersionId, technologyItem.Description, technologyItem.ExtraFields, true);

            return technology.Id;
        }

        [HttpPut("updateTechnology")]
        [Demand(DORSANEXPermission.ManageTechnology)]
        public long UpdateTechnology([FromBody] TechnologyItem technologyItem)
        {
            // Only the description and extra fields are passed with the id. The item's name and
            // product version are not sent to the service here.
            var technology = technologyService.Update<TechnologyThinModel>(technologyItem.Id, technologyItem.Description,
                technologyItem.ExtraFields);

            return technology.Id;
        }

        [HttpDelete("removeTechnology/{key}")]
        [Demand(DORSANEXPermission.ManageTechnology)]
        public long RemoveTechnology(long key)
        {
            // Echoes the requested key back instead of a value from the service.
            technologyService.Remove(key);
            return key;
        }

        [HttpGet("getTechnologyTree/{key}")]
        [Demand(DORSANEXPermission.ManageTechnology)]
        public VersionsOfTechnologyTreeViewModel GetTechnologyTree(long key)
        {
            // Returns the older tree shape built from the technology and its versions.
            var technology = dbContext.Session.Query.SingleOrDefault<Technology>(key);
            return new VersionsOfTechnologyTreeViewModel(technology);
        }

        [HttpGet("getTechnologyTreeNew/{key}")]
        [Demand(DORSANEXPermission.ManageTechnology)]
        public TechnologyTreeTechnologyElement GetTechnologyTreeNew(long key)
        {
            // Returns the newer tree element shape for the same technology.
            var technology = dbContext.Session.Query.SingleOrDefault<Technology>(key);
            return new TechnologyTreeTechnologyElement(technology);
        }

        [HttpGet("technologyExtraFieldSchema")]
        public IEnumerable<ExtraFieldModel> GetTechnologyExtraFieldSchema()
        {
            // Describes the extra fields defined for technologies. The version schema endpoint
            // below does the same for versions.
            return ExtraFieldSchemaHelper.GetExtraFieldSchema(extraFieldsService, ExtraFieldOwnerType.Technology);
        }

        [HttpGet("getTechnologyVersion/{id}")]
        [Demand(DORSANEXPermission.ManageTechnology)]
        public TechnologyVersionItem GetTechnologyVersion(long id)
        {
            // Loaded the same way as GetTechnology, but extra fields are looked up under the
            // TechnologyVersion owner type.
            var entity = dbContext.Session.Query.SingleOrDefault<TechnologyVersion>(id);

            var item = new TechnologyVersionItem(entity)
            {
                ExtraFields = extraFieldsService.GetByOwnerFromDomain(ExtraFieldOwnerType.TechnologyVersion)
                .ToDictionary(extraColumn => extraColumn.dto.Name,
                    extraColumn => extraFieldsService.GetExtraFieldValue<TechnologyVersion>(id, extraColumn.dto.Name))
            };

            return item;
        }

        [HttpGet("getLifeCycleStates/{key}")]
        [Demand(DORSANEXPermission.ManageTechnology)]
        public LifeCycleState[] GetLifeCycleStates(long key)
        {
            // Reads the version's current state, then asks the transition service which states are
            // reachable from it.
            var technologyVersion = dbContext.Session.Query.SingleOrDefault<TechnologyVersion>(key);
            var lifeCycleState = technologyVersion.LifeCycleState;
            return transitionService.GetLifeCycleStateTransition(lifeCycleState);
        }

        [HttpPost("changeLifeCycleState/{key}")]
        [Demand(DORSANEXPermission.ManageTechnology)]
        public long ChangeLifeCycleState(long key, [FromBody] LifeCycleState state)
        {
            var technologyVersion = dbContext.Session.Query.SingleOrDefault<TechnologyVersion>(key);
            // Hands the loaded entity to the life-cycle service with fixed flags, then returns the
            // entity's id.
            lifeCycleService.SetLifeCycleState(technologyVersion, state, true, false);
            return technologyVersion.Id;
        }

        [HttpGet("getPossibleLifeCycleTransitions")]
        [Demand(DORSANEXPermission.ManageTechnology)]
        public LifeCycleStateTransitionModel[] GetPossibleLifeCycleTransitions()
        {
            // Builds the full transition table, one entry for each value of the enum, so the
            // client can check moves without calling once per state.
            return Enum.GetValues(typeof(LifeCycleState)).Cast<LifeCycleState>()
                .Select(lifeCycleState => new LifeCycleStateTransitionModel()
                {
                    CurrentState = lifeCycleState,
                    PossibleTransitions = transitionService.GetLifeCycleStateTransition(lifeCycleState)
                })
                .ToArray();
        }

        [HttpGet("getTechnologyVersionTemplate/{key}")]
        [Demand(DORSANEXPermission.ManageTechnology)]
        public string GetTechnologyVersionTemplate(long key)
        {
            var technologyVersion = dbContext.Session.Query.SingleOrDefault<TechnologyVersion>(key);
            // Returns the version's stored template string.
            return technologyVersion.Template;
        }

        [HttpPost("createTechnologyVersion/{technologyKey}")]
        [Demand(DORSANEXPermission.ManageTechnology)]
        public long CreateTechnologyVersion(long technologyKey)
        {
            //создаем версию с определенными полями по технологии
            var technology = dbContext.Session.Query.SingleOrDefault<Technology>(technologyKey);
            // The builder creates the new version from the loaded technology, and its id is
            // returned to the client.
            var technologyVersion = technologyBuilder.BuildSimpleTechnologyVersion(technology);

            return technologyVersion.Id;
        }

        [HttpPut("updateTechnologyVersion")]
        [Demand(DORSANEXPermission.ManageTechnology)]
        public long UpdateTechnologyVersion([FromBody] TechnologyVersionItem technologyVersionItem)
        {
            // The builder applies the item to its version and returns it, so the caller gets that
            // version's id.
            var technologyVersion = technologyBuilder.UpdateTechnologyVersion(technologyVersionItem);
            return technologyVersion.Id;
        }

        [HttpDelete("removeTechnologyVersion/{key}")]
        [Demand(DORSANEXPermission.ManageTechnology)]
        public long RemoveTechnologyVersion(long key)
        {
            versionService.Remove(key);
            return key;
        }

        [HttpPost("cloneTechnologyVersion/{key}")]
        [Demand(DORSANEXPermission.ManageTechnology)]
        public long CloneTechnologyVersion(long key)
        {
            var technologyVersion = dbContext.Session.Query.SingleOrDefault<TechnologyVersion>(key);
            // Returns the id of the copy, not the source id.
            var newTechnologyVersion = technologyCloner.CloneTechnologyVersion(technologyVersion);

            return newTechnologyVersion.Id;
        }

        [HttpGet("technologyVersionExtraFieldSchema")]
        public IEnumerable<ExtraFieldModel> GetTechnologyVersionExtraFieldSchema()
        {
            return ExtraFieldSchemaHelper.GetExtraFieldSchema(extraFieldsService, ExtraFieldOwnerType.TechnologyVersion);
        }

        [HttpGet("getStage")]
        [Demand(DORSANEXPermission.ManageTechnology)]
        public TechnologyStageDetailItem GetStage(long technologyStageId)
        {
            var technologyStage = dbContext.Session.Query.Single<TechnologyStage>(technologyStageId);
            return technologyEditorDataProvider.GetTechnologyStageDetailItem(technologyStage);
        }


        [HttpGet("getDetailStages/{technologyVersionId}")]
        [Demand(DORSANEXPermission.ManageTechnology)]
        public IEnumerable<TechnologyStageDetailItem> GetDetailStages(long technologyVersionId)
        {
            var technologyVersion = dbContext.Session.Query.Single<TechnologyVersion>(technologyVersionId);
            // Maps the stages first and then sorts by the detail item's Order. The response
            // therefore follows stage order rather than the order of the collection.
            return technologyVersion.Stages.Select(o => technologyEditorDataProvider.GetTechnologyStageDetailItem(o)).OrderBy(x => x.Order).ToArray();

        }

        [HttpPost("createStage/{technologyVersionKey}")]
        [Demand(DORSANEXPermission.ManageTechnology)]
        public TechnologyStageDetailItem CreateStage(long technologyVersionKey, [FromBody] TechnologyStageItem stageItem)
        {
            var version = dbContext.Session.Query.SingleOrDefault<TechnologyVersion>(technologyVersionKey);
            // Creates a stage from only the name and description, then returns its full detail
            // item so the client can show it without a second request.
            var createdStage = technologyBuilder.BuildSimpleStage(version, stageItem.Name, stageItem.Description);
            return technologyEditorDataProvider.GetTechnologyStageDetailItem(createdStage);
        }

        [HttpDelete("removeStage/{key}")]
        [Demand(DORSANEXPermission.ManageTechnology)]
        public long RemoveStage(long key)
        {
            stageService.Remove(key);
            return key;
        }

        [HttpPut("updateStage")]
        [Demand(DORSANEXPermission.ManageTechnology)]
        public long UpdateStage([FromBody] TechnologyStageItem technologyStageItem)
        {
            var stage = technologyBuilder.UpdateStage(technologyStageItem);
            return stage.Id;
        }

        [HttpPut("addStageEquipment/{key}")]
        [Demand(DORSANEXPermission.ManageTechnology)]
        public void AddStageEquipment(long key, [FromBody] long[] ids)
        {
            // Adds the listed equipment ids to the stage.
            stageService.AddEquipment(key, ids);
        }

        [HttpPut("addStageEquipmentGroup/{key}")]
        [Demand(DORSANEXPermission.ManageTechnology)]
        public void AddStageEquipmentGroup(long key, [FromBody] long[] groupIds)
        {
            // Adds the listed equipment group ids to the stage.
            stageService.AddEquipmentGroup(key, groupIds);
        }

        [HttpGet("getStageEquipments/{key}")]
        [Demand(DORSANEXPermission.ManageTechnology)]
        public WorkCenterGroupItemModel[] GetStageEquipments(long key)
        {
            // Lists the work center items linked to the stage.
            return stageService.GetStageWorkCenterItems(key);
        }

        [HttpDelete("removeEquipmentFromStage/{key}")]
        [Demand(DORSANEXPermission.ManageTechnology)]
        public void RemoveEquipmentFromStage(long key, [FromBody] long[] itemIds)
        {
            // The ids to remove come from the body of a DELETE request.
            stageService.RemoveEquipment(key, itemIds);
        }

        [HttpPut("reorderStage/{key}/{order}")]
        [Demand(DORSANEXPermission.ManageTechnology)]
        public bool ReorderStage(long key, int order)
        {
            // Returns the service's own success flag for moving the stage to the given position.
            return stageService.ReorderStage(key, order);
        }

        [HttpGet("getOperation")]
        [Demand(DORSANEXPermission.ManageTechnology)]
        public TechnologyOperationItem GetOperation(long technologyOperationId, [FromServices] ITechnologyOperationService service)
        {
            // Like every operation endpoint below, this one resolves the operation service from
            // the request's services.
            return service.Get(technologyOperationId);
        }

        [HttpPost("addOperation/{stageKey}")]
        [Demand(DORSANEXPermission.ManageTechnology)]
        public TechnologyOperationItem AddOperation(long stageKey,
            [FromBody] CreateTechnologyOperationRequest operationItem, [FromServices] ITechnologyOperationService service)
        {
            return service.Create(stageKey, operationItem);
        }

        [HttpPut("reorderOperation/{key}")]
        [Demand(DORSANEXPermission.ManageTechnology)]
        public bool ReorderOperation(long key, [FromBody] int order, [FromServices] ITechnologyOperationService service)
        {
            // The new position is read from the body as a raw integer.
            return service.Reorder(key, order);
        }

        [HttpPut("moveToStage/{operationKey}/{stageKey}")]
        [Demand(DORSANEXPermission.ManageTechnology)]
        public bool MoveToStage(long operationKey, long stageKey, [FromBody] int order, [FromServices] ITechnologyOperationService service)
        {
            // Moves the operation to another stage at the position given in the body.
            return service.MoveToStage(operationKey, stageKey, order);
        }

        [HttpPut("updateOperation")]
        [Demand(DORSANEXPermission.ManageTechnology)]
        public TechnologyOperationItem UpdateOperation([FromBody] TechnologyOperationItem item, [FromServices] ITechnologyOperationService service)
        {
            return service.Update(item);
        }

        [HttpDelete("removeOperation/{operationId}")]
        [Demand(DORSANEXPermission.ManageTechnology)]
        public long RemoveOperation(long operationId, [FromServices] ITechnologyOperationService service)
        {
            return service.Remove(operationId);
        }

        [HttpPost("getNcOperationProgramGrid/{operationId}")]
        [Demand(DORSANEXPermission.ManageTechnology)]
        public GridRequestResult<TechnologyControlProgramOperationModel> GetOperationProgramGrid(long operationId,
            [FromBody] GridRequestOptions gridOptions, [FromServices] ITechnologyOperationService service)
        {
            // The route says "Nc", but the call fetches the operation's program items through the
            // standard grid options.
            return service.GetOperationProgramItems(operationId, gridOptions);
        }

        [HttpPost("setNcProgramForOperation/{operationId}/{programVersionId}")]
        [Demand(DORSANEXPermission.ManageTechnology)]
        public void SetNcProgramForOperation(long operationId, long programVersionId, [FromBody] long[] structureIds,
            [FromServices] ITechnologyOperationService service)
        {
            // Links the program version to the operation for the structure ids given in the body.
            service.SetProgramForOperation(operationId, programVersionId, structureIds);
        }

        [HttpPost("setOperationTime/{id}")]
        [Demand(DORSANEXPermission.ManageTechnology)]
        public bool SetOperationTime(long id, [FromBody] TimeSpan duration, [FromServices] ITechnologyOperationService service)
        {
            // The duration is read from the body as a TimeSpan, and the service's flag is
            // returned.
            return service.SetOperationTime(id, duration);
        }

        [HttpGet("getIndicatorsNames/{operationId}")]
        [Demand(DORSANEXPermission.ManageTechnology)]
        public string[] GetIndicatorsNames(long operationId, [FromServices] ITechnologyOperationService service)
        {
            // Returns the indicator names for the operation.
            return service.GetIndicatorsNames(operationId);
        }

        [HttpPost("operation/{operationId}/availableIndicators")]
        [Demand(DORSANEXPermission.ManageTechnology)]
        public GridRequestResult<TechnologyOperationIndicatorGroupModel> GetAvailableIndicators(
            long operationId,
            [FromBody] GridRequestOptions gridRequestOptions,
            [FromServices] ITechnologyOperationService service)
        {
            // Pages the indicator groups that can still be attached to the operation.
            return service.GetAvailableIndicators(operationId, gridRequestOptions);
        }

        [HttpPost("operation/{operationId}/availableWorkCenters")]
        [Demand(DORSANEXPermission.ManageTechnology)]
        public TechnologyOperationWorkCenterGroupModel[] GetAvailableWorkCenters(
            long operationId,
            [FromServices] ITechnologyOperationService service)
        {
            // Returns the work center groups that are available for the operation.
            return service.GetAvailableWorkCenters(operationId);
        }

        [HttpPost("technologyVersion/{id}/history")]
        public Task<GridRequestResult<HistoryItemModel>> TechnologyVersionHistoryGrid(
            long id,
            [FromBody] GridRequestOptions gridRequestOptions,
            [FromServices] ITechnologyVersionHistoryService historyService,
            CancellationToken cancellationToken = default)
        {
            // Returns the service's task directly. The cancellation token is bound by ASP.NET Core
            // to request abort, so a dropped request can stop the query.
            return historyService.GetGridAsync(id, gridRequestOptions, cancellationToken);
        }

        /// <summary>
        /// Maps the client's camelCase column paths to entity paths, including aliases such as
        /// authorName to Author.DisplayName and the version description to VersionDescription.
        /// Lookups are case-sensitive, and keys not listed fall back to the extra-field handling in
        /// TechnologyGridRenamer.
        /// </summary>
        private readonly Dictionary<string, string> technologyGridRenamer = new Dictionary<string, string>
        {
            { "technology.id", "Technology.Id" },
            { "technology.name", "Technology.Name" },
            { "technology.description", "Technology.Description" },
            { "technology.authorName", "Technology.Author.DisplayName" },

            { "technologyVersion.id", "TechnologyVersion.Id" },
            { "technologyVersion.name", "TechnologyVersion.Name" },
            { "technologyVersion.description", "TechnologyVersion.VersionDescription" },
            { "technologyVersion.authorName", "TechnologyVersion.Author.DisplayName" },
            { "technologyVersion.lifeCycleState", "TechnologyVersion.LifeCycleState" },
            { "technologyVersion.stateChangeAuthorName", "TechnologyVersion.StateChangeAuthor.DisplayName" },
            { "technologyVersion.activeFrom", "TechnologyVersion.ActiveFrom" },
            { "technologyVersion.activeTo", "TechnologyVersion.ActiveTo" }
        };

        /// <summary>
        /// Stores the injected services. Only the builder and the cloner are checked for null.
        /// </summary>
        public TechnologyController(
            IDatabaseContext dbContext,
            ITechnologyService technologyService,
            ITechnologyVersionService versionService,
            ITechnologyStageService stageService,
            ITechnologyBuilder technologyBuilder,
            ITechnologyCloner technologyCloner,
            ITechnologyEditorDataMapper technologyEditorDataProvider,
            ILifeCycleService<TechnologyVersion> lifeCycleService,
            ILifeCycleTransitionService transitionService,
            IExtraFieldsService extraFieldsService)
        {
            this.dbContext = dbContext;
            this.technologyService = technologyService;
            this.versionService = versionService;
            this.stageService = stageService;
            // A missing builder or cloner fails at construction rather than at the first request
            // that uses them.
            this.technologyBuilder = technologyBuilder ?? throw new ArgumentNullException(nameof(technologyBuilder));
            this.technologyCloner = technologyCloner ?? throw new ArgumentNullException(nameof(technologyCloner));
            this.technologyEditorDataProvider = technologyEditorDataProvider;
            this.lifeCycleService = lifeCycleService;
            this.transitionService = transitionService;
            this.extraFieldsService = extraFieldsService;
        }
    }
}
