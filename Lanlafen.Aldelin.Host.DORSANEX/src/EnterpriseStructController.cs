/*
 * Serves the enterprise structure to the web client over HTTP. It covers department and equipment
 * lookups, hierarchical trees, grids of equipment and event logs, and the import and export of
 * driver and event-log settings. Most actions resolve the caller's SID and pass it, with the
 * request's ids, to an injected service that limits results to what that user may see. Grid
 * actions turn GridRequestOptions into FilterOptions and apply them once for the page and, when a
 * total is requested, again as a filter-only count. The event-log data and column actions resolve
 * the same storage and entity type, so data keys line up with grid columns.
 */
using DocumentFormat.OpenXml.Packaging;
using DORSANEX.Audit.Common;
using DORSANEX.Core;
using DORSANEX.Core.DO.Context;
using DORSANEX.Core.DO.Repository;
using DORSANEX.Core.Grid;
using DORSANEX.Core.Localization;
using DORSANEX.Core.Security;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Reactive.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Linq;
using Lanlafen.DORSANEX.Contracts;
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.DORSANEX.Host.WorkCenterContext;
using Lanlafen.DORSANEX.RealtimeContext.JsonDynamicTree;
using Lanlafen.Orm;
using Lanlafen.Aldelin.Host.Base;
using Lanlafen.Aldelin.Host.Security;
using DorsanexSettings = Lanlafen.Aldelin.Host.DORSANEX.DorsanexSettings;
using MessageType = Lanlafen.Aldelin.Host.DORSANEX.MessageType;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    /// <summary>
    /// Every action needs an authenticated user, and some also demand a DORSANEX permission. By the
    /// standard controller-name convention the route prefix becomes api/EnterpriseStruct.
    /// </summary>
    [Authorize]
    [Route("api/[controller]")]
    public class EnterpriseStructController : Controller
    {
        #region Controllers

        /// <summary>
        /// Gives direct access to the database session. Actions use it when they need entities
        /// (equipment, servers, event storages, control programs) rather than the user-filtered
        /// models that the services return.
        /// </summary>
        private readonly IDatabaseContext dbContext;

        private readonly IIndicatorDataService indicatorDataService;

        /// <summary>
        /// Passed on to the static tree view models and to XmlLogConfiguration when log settings
        /// are exported. It is not queried directly in this class.
        /// </summary>
        private readonly ServerManager serverManager;

        private readonly IGridColumnService gridColumnService;

        private readonly ILocalizationService<LocalizationResources> localizer;

        private readonly IDepartmentService departmentService;

        private readonly IEquipmentService equipmentService;

        private readonly IEquipmentDataService equipmentDataService;

        private readonly IEventLogService eventLogService;

        private readonly IAvailabilitySettingsService availabilitySettingsService;

        /// <summary>
        /// Builds the lazily expanded tree: GetDynamicTree hands it one parent node at a time
        /// together with the caller's SID.
        /// </summary>
        private readonly EnterpriseTreeFactory enterpriseTreeFactory;

        /// <summary>
        /// Source of the current user's SID for most actions. GetStaticTreeWithoutEquipment reads
        /// the SID from the HttpContext instead.
        /// </summary>
        private readonly ICurrentUserProvider userProvider;

        private readonly IWorkCenterContextService workCenterContextService;

        private readonly IWorkCenterSettingsRepository workCenterSettingsRepository;

        /// <summary>
        /// Client for the remote DORSANEX servers. It is used to list each server's drivers, fetch
        /// driver configurations and export driver settings as XML.
        /// </summary>
        private readonly IDorsanexServerSettingsRestClient dorsanexServerSettingsRestClient;

        /// <summary>
        /// Конструктор
        /// </summary>
        public EnterpriseStructController(IDatabaseContext dbContext, IIndicatorDataService indicatorDataService, ServerManager serverManager, IGridColumnService gridColumnService, ILocalizationService<LocalizationResources> localizer, IEnterpriseMapper enterpriseMapper, IDepartmentService departmentService, IEquipmentService equipmentService, IEquipmentDataService equipmentDataService, IStorageZoneService storageZoneService, IEventLogService eventLogService, IAvailabilitySettingsService availabilitySettingsService, EnterpriseTreeFactory enterpriseTreeFactory, ICurrentUserProvider userProvider, IWorkCenterContextService workCenterContextService, IWorkCenterSettingsRepository workCenterSettingsRepository, IDorsanexServerSettingsRestClient dorsanexServerSettingsRestClient)
        {
            this.dbContext = dbContext;
            this.indicatorDataService = indicatorDataService;
            this.serverManager = serverManager;
            this.gridColumnService = gridColumnService;
            this.localizer = localizer;
            this.departmentService = departmentService;
            this.equipmentService = equipmentService;
            this.equipmentDataService = equipmentDataService;
            this.eventLogService = eventLogService;
            this.availabilitySettingsService = availabilitySettingsService;
            this.enterpriseTreeFactory = enterpriseTreeFactory;
            this.userProvider = userProvider;
            this.workCenterContextService = workCenterContextService;
            this.workCenterSettingsRepository = workCenterSettingsRepository;
            this.dorsanexServerSettingsRestClient = dorsanexServerSettingsRestClient;
        }

        #endregion

        #region Методы для дерева комбинированного иерархического списка

        /// <summary>
        /// Both the user provider and the structure provider are resolved per request from the
        /// container rather than from the constructor. A null role is passed through unchanged, so
        /// the provider decides what no role means.
        /// </summary>
        [HttpPost("structure")]
        public Task<EnterpriseStructureDto> GetEnterpriseStructure(EquipmentStaffRole? role, [FromServices] ICurrentUserProvider currentUserProvider, [FromServices] EnterpriseStructureProvider enterpriseTreeProvider, CancellationToken cancellationToken)
        {
            var userSid = currentUserProvider.GetCurrentUserSid();
            return enterpriseTreeProvider.GetStructureAsync(userSid, role, cancellationToken);
        }


        /// <summary>
        /// Returns one node together with the text shown as its path. For a department that is the
        /// department's Path; for equipment it is the name of the department that owns it. Any
        /// other element type is rejected with NotImplementedException carrying the type name.
        /// </summary>
        [HttpGet("getTreeItemWithFullPath/{itemType}/{itemId}")]
        public BaseEnterpriseTreeViewModel GetTreeItemWithFullPath(ElementTypesOfEnterprise itemType, long itemId)
        {
            switch (itemType)
            {
                case ElementTypesOfEnterprise.Department:
                    {
                        var userSid = userProvider.GetCurrentUserSid();
                        var dep = departmentService.Get(itemId, userSid);
                        return new BaseEnterpriseTreeViewModelWithPath(itemId, dep.Name, itemType, dep.Path);
                    }

                case ElementTypesOfEnterprise.Equipment:
                    {
                        // TryGetAvailableEquipment returns false when the id is not among the
                        // equipment available to the caller. That is reported as
                        // HasNoRightsForEquipment rather than as a missing item.
                        if (!equipmentDataService.TryGetAvailableEquipment<EquipmentThinModel>(itemId, out var equipment)) 
                            throw new HasNoRightsForEquipment(itemId);

                        return new BaseEnterpriseTreeViewModelWithPath(itemId, equipment.Name, itemType, equipment.DepartmentName);
                    }

                default:
                    throw new NotImplementedException(itemType.ToString());
            }
        }

        /// <summary>
        /// Получить дерево предприятия.
        /// Подразделения, рабочие центры, оборудование
        /// </summary>
        /// <returns>Дерево предприятия</returns>
        [HttpGet("getDynamicTree/{parentType}/{parentId}")]
        public IEnumerable<BaseEnterpriseTreeViewModel> GetDynamicTree(ElementTypesOfEnterprise parentType, string parentId)
        { 

            // parentId arrives either as a bare number or prefixed with the type name. For
            // example, with parentType Department and parentId "Department42", the offset is 10
            // and Substring(10) gives "42", so the id is 42. If the second parse also fails,
            // TryParse leaves intParentId at 0. The factory receives both the raw string and the
            // parsed number.
            if (!long.TryParse(parentId, out var intParentId))
            {
                var offset = parentType.ToString().Length;
                long.TryParse(parentId.Substring(offset), out intParentId);
            }
            var userSid = userProvider.GetCurrentUserSid();
            return enterpriseTreeFactory.GetDynamicTree(parentType, parentId, intParentId, userSid);
        }

        /// <summary>
        /// Получить дерево предприятия.
        /// Подразделения, рабочие центры без оборудования
        /// </summary>
        /// <returns>Дерево предприятия</returns>
        [HttpGet("getStaticTreeWithoutEquipment")]
        public EnterprisesTreeViewModel GetStaticTreeWithoutEquipment()
        {
            // Only enterprises the availability settings allow for this SID are passed to the view
            // model. TreeViewItemsInclusion.Default yields the departments and work centres
            // without equipment.
            var user = Request.HttpContext.GetUserSID();
            return new EnterprisesTreeViewModelStatic(GetEnterprises().Where(e => availabilitySettingsService.AvailableForUser(e, user)).ToArray(), TreeViewItemsInclusion.Default, serverManager, dorsanexServerSettingsRestClient, localizer, availabilitySettingsService, user);
        }

        /// <summary>
        /// Получить дерево предприятия.
        /// кладовые, ячейки, подключенное оборудование, отключенное оборудование
        /// </summary>
        /// <returns>Дерево предприятия</returns>
        [HttpGet("getStaticTreeWithStorage")]
        public EnterprisesTreeViewModel GetStaticTreeWithStorage()
        {
            var user = userProvider.GetCurrentUserSid();

            // The combined flags ask the view model to add storages, magazines and places, and
            // both connected and disconnected equipment, under the same user-filtered enterprises.
            return new EnterprisesTreeViewModelStatic(GetEnterprises().Where(e => availabilitySettingsService.AvailableForUser(e, user)).ToArray(),
                TreeViewItemsInclusion.Storage | TreeViewItemsInclusion.MagazinesAndPlaces | TreeViewItemsInclusion.ConnectedEquipment | TreeViewItemsInclusion.DisconnectedEquipment, serverManager, dorsanexServerSettingsRestClient, localizer, availabilitySettingsService, user);
        }
              
        #endregion

        [HttpGet("getDepartmentName/{departmentId}")]
        public string GetDepartmentName(long departmentId)
        {
            var userSid = userProvider.GetCurrentUserSid();
            // The department is loaded through the service with the caller's SID, and only its
            // Name is returned.
            return departmentService.Get(departmentId, userSid).Name;
        }

        [HttpPost("getDepartmentNames")]
        public DepartmentWithPath[] GetDepartmentNames() 
        {
            var userSid = userProvider.GetCurrentUserSid();
            // A POST with no body that returns the whole department list the service yields for
            // this user, each item carrying its path.
            return departmentService.GetList(userSid, null);
        }

        [HttpGet("getDepartment/{departmentId}")]
        public DepartmentModel GetDepartment(long departmentId)
        {
            var userSid = userProvider.GetCurrentUserSid();
            return departmentService.Get(departmentId, userSid);
        }

        [HttpPost("getDepartmentsGrid")]
        public GridRequestResult<DepartmentWithPath> GetDepartmentsGrid([FromBody]GridRequestOptions gridRequestOptions)
        {
            var userSid = userProvider.GetCurrentUserSid();
            // Paging, sorting and filtering are done by the department service. The caller's SID
            // is passed so the grid only counts departments that user can reach.
            return departmentService.GetGrid(userSid, gridRequestOptions);
        }

        /// <summary>
        /// Метод для получения списка оборудования по идентификаторам
        /// </summary>
        /// <param name="equipmentIds">Идентификаторы оборудования</param>
        /// <returns>Список оборудования <see cref="EquipmentModel"/></returns>
        [HttpPost("getEquipmentsByIds")]
        public EquipmentModel[] GetEquipmentsByIds([FromBody] long[] equipmentIds)
        {
            // The service limits the ids to accessible equipment. The result is then sorted by
            // name, so the order of the ids sent has no effect on the output.
            return equipmentDataService.GetAvailableEquipments<EquipmentModel>(equipmentIds).OrderBy(eq => eq.Name).ToArray();
        }

        /// <summary>
        /// Получение списка оборудования для грида
        /// </summary>
        /// <param name="gridOptions">Параметры грида</param>
        /// <returns></returns>
        [HttpPost("getEquipments")]
        public GridRequestResult<EquipmentModel> GetEquipments([FromBody]GridRequestOptions gridOptions)
        {
            // ToList loads every accessible equipment item first. GridRequestProcessor then
            // filters, sorts and pages that list in memory rather than in the database.
            var equipments = equipmentDataService.GetAvailableEquipments<EquipmentModel>().ToList().AsQueryable();
            return GridRequestProcessor.ToGridRequestResult(equipments, gridOptions);
        }

        /// <summary>
        /// Метод для получения списка рабочих центров по идентификаторам
        /// </summary>
        /// <param name="workCenterIds">Идентификаторы рабочих центров</param>
        /// <returns>Список рабочих центров <see cref="EquipmentModel"/></returns>
        [HttpPost("getWorkCenters")]
        public IEnumerable<EquipmentIdent> GetWorkCenters([FromBody] long[] workCenterIds)
        {
            // A null or empty id array means "all available work centres", not "none". Only a
            // non-empty array narrows the result.
            if (workCenterIds != null && workCenterIds.Any())
            {
                return equipmentDataService.GetAvailableEquipments<EquipmentIdent>(workCenterIds);
            }
            else
            {
                return equipmentDataService.GetAvailableEquipments<EquipmentIdent>();
            }
        }

        /// <summary>
        /// Метод для получения списка оборудования по идентификатору управляющей программы
        /// </summary>
        /// <param name="controlProgramId">Идентификатор управляющей программы</param>
	    /// <param name="productVersionId">Идентификатор версии изделия</param>
        /// <param name="gridOptions">Параметры грида</param>
        /// <returns>Список оборудования <see cref="EquipmentDriverInfoModel"/></returns>
        [HttpPost("getEquipmentsByControlProgram/{controlProgramId}/{productVersionId}")]
        public ActionResult GetEquipmentsByControlProgram(long controlProgramId, long productVersionId, [FromBody] GridRequestOptions gridOptions)
        {
            IQueryable<EquipmentDriverInfoModel> equipmentQuery;

            // A control program id of 0 selects every available equipment item. In that case
            // productVersionId is ignored.
            if (controlProgramId == 0)
            {
                equipmentQuery = equipmentDataService.GetAvailableEquipments<EquipmentDriverInfoModel>().AsQueryable();
            }
            else
            {
                // Both entities are loaded so the association query below can compare them as
                // entities instead of by id.
                var controlProgram = dbContext.Session.Query.Single<ReferenceBookOfControlPrograms>(controlProgramId);
                var productVersion = dbContext.Session.Query.Single<ProductVersion>(productVersionId);


                // Finds the associations whose operation belongs to a technology of this product
                // version and whose control-program version belongs to this program. It keeps the
                // stage-equipment entry of each.
                var selectedNcEquipmentIds = dbContext.Session.Query.All<NCProgramEquipmentTechnologyOperationAssociation>().Where(nc =>
                        nc.Operation.Stage.TechnologyVersion.Technology.ProductVersion == productVersion &&
                        nc.VersionOfControlProgram.ControlProgram == controlProgram
                    ).Select(nc => nc.TechnologyStageEquipment);

                // A stage-equipment entry points either to a single equipment item or to a group.
                // Direct ids are joined with the ids of every work centre in the groups, and Union
                // removes repeats. For example, direct {5, 7} and a group holding {7, 9} give {5,
                // 7, 9}. The availability filter is applied afterwards.
                var arrayOfEquipmentIds = selectedNcEquipmentIds.Where(a => a.Equipment != null).Select(a => a.Equipment.Id).Union(selectedNcEquipmentIds.Where(a => a.Group != null).SelectMany(a => a.Group.WorkCentres).Select(eq => eq.Id)).ToArray();
                equipmentQuery = equipmentDataService.GetAvailableEquipments<EquipmentDriverInfoModel>(arrayOfEquipmentIds).AsQueryable();
            }

            var filterOptions = gridOptions.ToFilterOptions(typeof(EquipmentDriverInfoModel));
            // Without RequireTotalCount set to true, the response body is the bare filtered page.
            // With it, the page is wrapped in a GridRequestResult together with a count, so
            // clients must expect either shape.
            if (!gridOptions.RequireTotalCount.HasValue || !gridOptions.RequireTotalCount.Value)
            {
                return RequestHelper.CreateResponse(Request, HttpStatusCode.OK, equipmentQuery.Options(filterOptions));
            }

            // TotalCount applies only the filter, not paging, so it is the size of all matching
            // rows. Data holds just the requested page.
            var q = new GridRequestResult<EquipmentDriverInfoModel>
            {
                Data = equipmentQuery.Options(filterOptions).ToArray(),
                TotalCount = equipmentQuery.Where(filterOptions.Filter).Count(),
            };
            return RequestHelper.CreateResponse(Request, HttpStatusCode.OK, q);
        }

        /// <summary>
        /// Метод получения списка оборудования для грида
        /// </summary>
        /// <param name="driverIdentifier">Идентификатор драйвера</param>
        /// <param name="gridOptions">Параметры грида</param>
        /// <returns></returns>
        [HttpPost("getEquipmentsForDriver/{driverIdentifier}")]
        public GridRequestResult<EquipmentForDriverModel> GetEquipmentsForDriver(Guid driverIdentifier, [FromBody]GridRequestOptions gridOptions)
        {
            // Whole equipment items and equipment modules bound to the same driver are projected
            // into one model type. They are merged and sorted by name, then filtered and paged in
            // memory. TotalCount is computed here whether or not the client asked for it.
            var equipmentsTemp = dbContext.Session.Query.All<Equipment>().Where(e =>e.DriverIdentifier == driverIdentifier).Select(e => new EquipmentForDriverModel(e)).ToList();
            var modulesTemp = dbContext.Session.Query.All<EquipmentModule>().Where(e => e.DriverIdentifier == driverIdentifier).Select(e => new EquipmentForDriverModel(e))
                .ToList();
            var query = (equipmentsTemp.Concat(modulesTemp).OrderBy(e=>e.Name)).AsQueryable();
                
            var filterOptions = gridOptions.ToFilterOptions(typeof(EquipmentForDriverModel));
            return new GridRequestResult<EquipmentForDriverModel>
            {
                Data = DynamicLinqService.Options(query, filterOptions).ToArray(),
                TotalCount = query.Where(filterOptions.Filter).Count(),
            };
        }




        /// <summary>
        /// Получить оборудование по идентификатору
        /// </summary>
        [HttpGet("getEquipment/{equipmentId}")]
        public EquipmentWithChannelsModel GetEquipment(long equipmentId)
        {
            // Returns the equipment model with its channels only when the caller may access it.
            // Otherwise it throws HasNoRightsForEquipment.
            if (!equipmentDataService.TryGetAvailableEquipment<EquipmentWithChannelsModel>(equipmentId, out var equipment)) throw new HasNoRightsForEquipment(equipmentId);

            return equipment;
        }

        /// <summary>
        /// Метод получения списка оборудования
        /// </summary>
        [HttpGet("getEquipmentList")]
        public EquipmentWithPath[] GetEquipmentList()
        {
            // Returns every equipment item available to the caller, each with its path, in the
            // order the service gives.
            return equipmentDataService.GetAvailableEquipments<EquipmentWithPath>().ToArray();
        }

        /// <summary>
        /// Получить настройки рабочего центра по идентификатору рабочего центра
        /// </summary>
        /// <param name="id">Идентификатор рабочего центра</param>
        [HttpGet("workCenter/{id}/settings/get")]
        public WorkCenterSettingsViewModel GetWorkCenterSettings(long id)
        {
            // Returns whatever the repository holds for the work centre id. No user-based
            // availability check is made here.
            return workCenterSettingsRepository.Get(id);
        }


        /// <summary>
        /// Метод для получения списка оборудования по идентификаторам подразделений
        /// </summary>
        /// <param name="departmentIds">Идентификаторы подразделений</param>
        /// <returns>Список оборудования <see cref="EquipmentShortModel"/></returns>
        [HttpPost("getEquipmentsByDepartment")]
        public IEnumerable<EquipmentShortModel> GetEquipmentsByDepartment([FromBody] long[] departmentIds)
        {
            // The first argument is null, so no equipment ids are given and the department ids
            // alone select the equipment.
            return equipmentDataService.GetAvailableEquipments<EquipmentShortModel>(null, departmentIds);
        }

        #region Методы для формы привязок

        /// <summary>
        /// Получить список всех журналов событий
        /// </summary>
        [HttpPost("getEventLogs")]
        public GridRequestResult<EventLogBaseModel> GetEventLogs([FromBody]GridRequestOptions gridOptions)
        {
            // Lists the persistent types in the current domain that derive from EventLogBase,
            // wraps each in a model and sorts them by name. The grid options are then applied to
            // this in-memory sequence.
            var query = Domain.Current.Configuration.Types.PersistentTypes.Where(t => t.IsSubclassOf(typeof(EventLogBase))).Select(dldt => new EventLogBaseModel(dldt))
                        .OrderBy(dldt => dldt.Name).AsQueryable();

            return GridRequestProcessor.ToGridRequestResult(query, gridOptions);
        }

        /// <summary>
        /// Добавление журнала событий для оборудования
        /// </summary>
        [HttpPost("getIndicatorEvents/{equipmentId}")]
        public ActionResult GetIndicatorEvents(long equipmentId, [FromBody] GridRequestOptions gridOptions)
        {
            // Loads the equipment to read the entity names its event storages point at. Only
            // EventLogBase subclasses whose type Name is one of those names are listed.
            Equipment equipment = this.dbContext.Session.Query.Single<Equipment>(equipmentId);

            IQueryable<string> entityNames = equipment.SettingEventStorages.Select(ses => ses.EntityName);
            IQueryable<EventLogBaseModel> query = Domain.Current.Configuration.Types.PersistentTypes.Where(t => t.IsSubclassOf(typeof(EventLogBase))).Where(iet => entityNames.Contains(iet.Name))
                                                         .Select(dldt => new EventLogBaseModel(dldt)).OrderBy(dldt => dldt.Name).AsQueryable();
            FilterOptions parameters = gridOptions.ToFilterOptions(typeof(EventLogBaseModel));

            // As in GetEquipmentsByControlProgram, a missing or false RequireTotalCount returns
            // the bare page. Otherwise it returns a GridRequestResult with a filter-only count.
            if (!gridOptions.RequireTotalCount.HasValue || !gridOptions.RequireTotalCount.Value)
            {
                return RequestHelper.CreateResponse(this.Request, HttpStatusCode.OK, query.Options(parameters));
            }

            GridRequestResult<EventLogBaseModel> gridResult = new GridRequestResult<EventLogBaseModel>
            {
                Data = query.Options(parameters).ToArray(),
                TotalCount = query.Where(parameters.Filter).Count(),
            };

            return RequestHelper.CreateResponse(this.Request, HttpStatusCode.OK, gridResult);
        }

        /// <summary>
        /// Получить список полей для журнала события
        /// </summary>
        [HttpPost("getEventLogFields/{eventLogTypeName}")]
        public GridRequestResult<EventLogBaseFieldModel> GetEventLogFields(string eventLogTypeName, [FromBody]GridRequestOptions gridOptions)
        {
            // Single throws unless exactly one EventLogBase subclass has this name. Listed fields
            // are public instance properties marked with FieldAttribute, not marked Recycled, and
            // allowed by IsAllowed. They are sorted by name before the grid options are applied.
            var query = Domain.Current.Configuration.Types.PersistentTypes
                        .Single(t => t.IsSubclassOf(typeof(EventLogBase)) && t.Name == eventLogTypeName).GetProperties(BindingFlags.Public | BindingFlags.Instance).Where(f => f.GetCustomAttribute<FieldAttribute>() != null && f.GetCustomAttribute<Lanlafen.Orm.Upgrade.RecycledAttribute>() == null && f.IsAllowed())
                        .Select(dldf => new EventLogBaseFieldModel(dldf)).OrderBy(dldf => dldf.Name).AsQueryable();

            return GridRequestProcessor.ToGridRequestResult(query, gridOptions);
        }
        #endregion


        /// <summary>
        /// Метод для получения списка индикаторов
        /// </summary>
        /// <param name="workCenterId">Идентификатор рабочего центра</param>
        /// <returns>Список индикаторов <see cref="IdNameModel"/></returns>
        [HttpPost("getWorkCenterIndicators/{workCenterId}")]
        public IdNameModel[] GetWorkCenterIndicators(long workCenterId, [FromQuery] bool includeThresholds = false)
        {
            // includeThresholds comes from the query string and defaults to false. The indicators
            // are sorted by name before they are returned.
            return indicatorDataService.GetIndicatorItems(workCenterId, includeThresholds).OrderBy(model => model.Name).ToArray();
        }

        /// <summary>
        /// Метод для получения списка индикаторов
        /// </summary>
        /// <param name="indicatorIdList">Идентификаторы индикаторов</param>
        /// <returns>Список индикаторов <see cref="IdNameModel"/></returns>
        [HttpPost("getIndicators")]
        public IndicatorSimpleModel[] GetIndicators(long[] indicatorIdList)
        {
            // Returns the service's models for the given indicator ids as they are, with no
            // sorting.
            return indicatorDataService.Get(indicatorIdList);
        }

        /// <summary>
        /// Очищает устаревшие файлы
        /// </summary>
        /// <returns></returns>
        [HttpGet("clearIndicatorFileLog/{indicatorId}/{daysCount}")]
        public int ClearIndicatorFileLog(long indicatorId, int daysCount, [FromServices]IClearIndicatorService clearService, [FromServices]DorsanexSettings dorsanexSettings)
        {
            // The log folder for one indicator is the configured indicator log folder joined with
            // the indicator id, for example <folder>/15 for indicator 15. The clear service
            // receives that path and daysCount, and only the number of removed items is returned.
            var pathLogFolder = System.IO.Path.Combine(dorsanexSettings.Indicators.IndicatorLogFolder.Value, indicatorId.ToString());
            var results = clearService.Clear(pathLogFolder, daysCount);
            return results.RemovedItemsCount;
        }

        /// <summary>
        /// Получить данные журнала для визуализации
        /// </summary>
        [HttpPost("getEventLogDataModel/{ownerId}/{driverStateIdentifier}")]
        public GridRequestResult<object> GetEventLogDataModel(long ownerId, Guid driverStateIdentifier, [FromBody]GridRequestOptions gridOptions)
        {
            // Single requires exactly one event storage for this owner and driver state. The
            // entity type is then looked up by name among the persistent types implementing
            // IEvent. A missing type raises ArgumentException.
            var settingEventStorage = dbContext.Session.Query.All<SettingEventStorage>().Single(ses => ses.Owner.Id == ownerId && ses.DriverStateIdentifier == driverStateIdentifier);

            List<Dictionary<string, object>> result = new List<Dictionary<string, object>>();
            var type = Domain.Current.Configuration.Types.PersistentTypes.Where(t => t.GetInterfaces().Contains(typeof(IEvent)))
                .SingleOrDefault(t => t.Name == settingEventStorage.EntityName) ?? throw new ArgumentException("Type not found");
            // The unpaged query is kept after the branch below so the total count can be taken
            // from it.
            IQueryable<IEvent> query = default;
            FilterOptions filterOptions = gridOptions.ToFilterOptions(type);
            // Message events get a fixed set of keys built straight from typed properties. A
            // missing EndTimeStamp is sent as the default value of its type instead of null.
            if (type == typeof(MessageEvent))
            {
                // Events of this driver state are sorted newest first. Options then applies the
                // grid filter, sort and page, and is given EnumExtensions.GetLocalization for enum
                // values.
                var messageEvents = dbContext.Session.Query.All<MessageEvent>().Where(me => me.DriverStateIdentifier == driverStateIdentifier).OrderByDescending(m => m.TimeStamp);
                query = messageEvents;
                foreach (MessageEvent messageEvent in messageEvents.Options<MessageEvent>(typeof(MessageEvent), filterOptions, EnumExtensions.GetLocalization))
                {
                    result.Add(new Dictionary<string, object>
                    {
                      {
                        "class",
                        messageEvent.Class
                      },
                      {
                        "number",
                        messageEvent.Number
                      },
                      {
                        "type",
                        messageEvent.Type
                      },
                      {
                        "messageType",
                        messageEvent.MessageType
                      },
                      {
                        "code",
                        messageEvent.Code
                      },
                      {
                        "text",
                        messageEvent.Text
                      },
                      {
                        "category",
                        messageEvent.Category
                      },
                      {
                        "timeStamp",
                        messageEvent.TimeStamp
                      },
                      {
                        "endTimeStamp",
                        messageEvent.EndTimeStamp.GetValueOrDefault()
                      },
                      {
                        "id",
                        messageEvent.Id
                      }
                    });
                }
            }
            else
            {
                // For other event types the untyped query for the entity type is treated as
                // IEvent, so it can be filtered by driver state and sorted newest first before the
                // grid options are applied.
                query = ((IQueryable<IEvent>)dbContext.Session.Query.All(type)).Where(e => e.DriverStateIdentifier == driverStateIdentifier).OrderByDescending(e => e.TimeStamp);

                foreach (IEvent @event in query.Options(type, filterOptions, EnumExtensions.GetLocalization))
                {
                    Dictionary<string, object> newItem = new Dictionary<string, object>();

                    // The class and number keys are added only when the event type implements the
                    // matching interface. The grid columns built in GetEventLogColumns follow the
                    // same rule.
                    if (type.GetInterfaces().Contains(typeof(IDriverDeviceClass)))
                    {
                        newItem.Add("class", ((IDriverDeviceClass)@event).Class);
                    }

                    if (type.GetInterfaces().Contains(typeof(IDriverDeviceNumber)))
                    {
                        newItem.Add("number", ((IDriverDeviceNumber)@event).Number);
                    }

                    // Adds one key per configured storage field that has a non-empty entity field
                    // name and a matching property on the event type. Properties missing on the
                    // type are skipped silently. Dictionary.Add throws if a field name repeats or
                    // equals a key already added.
                    foreach (SettingsValueStorage settingsValueStorage in settingEventStorage.SettingsValueStorages.Where(svs => !string.IsNullOrEmpty(svs.EntityFieldName)))
                    {
                        PropertyInfo field = type.GetProperty(settingsValueStorage.EntityFieldName);
                        if (field != null)
                        {
                            newItem.Add(settingsValueStorage.EntityFieldName, field.GetValue(@event));
                        }
                    }
                    {
                        newItem.Add("timeStamp", @event.TimeStamp);
                        newItem.Add("id", @event.Id);
                    }
                    result.Add(newItem);
                }
            }
            // The count applies the filter to the unpaged query only when the client asks for it.
            // Otherwise TotalCount is 0. In both cases Data holds the rows built above.
            if (gridOptions.RequireTotalCount.HasValue && gridOptions.RequireTotalCount.Value)
            {
                GridRequestResult<object> gridResult = new GridRequestResult<object>
                {
                    TotalCount = query.Where(type, filterOptions.Filter).Count()
                };
                gridResult.Data = result.ToArray();
                return gridResult;
            }
            GridRequestResult<object> gridRequestResult = new GridRequestResult<object>()
            {
                TotalCount = 0

            };
            gridRequestResult.Data = result.ToArray();
            return gridRequestResult;
        }

        /// <summary>
        /// Получить колонки для грида журнала
        /// </summary>
        [HttpGet("getEventLogColumns/{ownerId}/{driverStateIdentifier}")]
        public GridColumnOptions[] GetEventLogColumns(long ownerId, Guid driverStateIdentifier)
        {
            // Resolves the same storage and entity type as GetEventLogDataModel, so the columns
            // returned here describe the keys that action puts in each row.
            var settingEventStorage = dbContext.Session.Query.All<SettingEventStorage>().Single(ses => ses.Owner.Id == ownerId && ses.DriverStateIdentifier == driverStateIdentifier);

            var type = Domain.Current.Configuration.Types.PersistentTypes.Where(t => t.GetInterfaces().Contains(typeof(IEvent)))
                .SingleOrDefault(t => t.Name == settingEventStorage.EntityName) ?? throw new ArgumentException("Type not found");

            List<GridColumnOptions> columns = new List<GridColumnOptions>();

            if (type.GetInterfaces().Contains(typeof(IDriverDeviceClass)))
            {
                // Each column is created from the property's type, the event type and the property
                // name, and null is passed as the last argument.
                columns.Add(gridColumnService.CreateColumnWithCaption(typeof(DriverDeviceClass), type, "Class", null));
            }

            if (type.GetInterfaces().Contains(typeof(IDriverDeviceNumber)))
            {
                columns.Add(gridColumnService.CreateColumnWithCaption(typeof(int), type, "Number", null));
            }

            // Message events use a fixed column list that mirrors the fixed keys built for them.
            // For all other types, columns come from the storage's configured fields, followed by
            // TimeStamp.
            if (type == typeof(MessageEvent))
            {
                columns.Add(gridColumnService.CreateColumnWithCaption(typeof(Lanlafen.DORSANEX.Contracts.MachineMessageType), type, "Type", null));
                columns.Add(gridColumnService.CreateColumnWithCaption(typeof(MessageType), type, "MessageType", null));
                columns.Add(gridColumnService.CreateColumnWithCaption(typeof(string), type, "Code", null));
                columns.Add(gridColumnService.CreateColumnWithCaption(typeof(string), type, "Text", null));
                columns.Add(gridColumnService.CreateColumnWithCaption(typeof(string), type, "Category", null));
                columns.Add(gridColumnService.CreateColumnWithCaption(typeof(DateTimeOffset), type, "TimeStamp", null));
                columns.Add(gridColumnService.CreateColumnWithCaption(typeof(DateTimeOffset), type, "EndTimeStamp", null));
            }
            else
            {
                foreach (SettingsValueStorage settingsValueStorage in settingEventStorage.SettingsValueStorages.Where(svs => !string.IsNullOrEmpty(svs.EntityFieldName)))
                {
                    // Configured field names with no matching property are skipped, as in the data
                    // action, so columns and keys stay aligned.
                    PropertyInfo field = type.GetProperty(settingsValueStorage.EntityFieldName);

                    if (field != null)
                    {
                        columns.Add(gridColumnService.CreateColumnWithCaption(field.PropertyType, type, settingsValueStorage.EntityFieldName, null));
                    }
                }

                columns.Add(gridColumnService.CreateColumnWithCaption(typeof(DateTimeOffset), type, "TimeStamp", null));
            }

            return columns.ToArray();
        }

        #region Загрузка и выгрузка настроек драйвера

        /// <summary>
        /// Получить список серверов с драйверами
        /// </summary>
        [HttpPost("getServersWithDrivers")]
        public async Task<GridRequestResult<DriverWithServerModel>> GetServersWithDrivers([FromBody]GridRequestOptions gridOptions, CancellationToken cancellationToken)
        {
            // Drivers are collected from every reachable server and sorted by server name.
            // TotalCount stays null unless the client set RequireTotalCount to true.
            var q = (await GetAllDriversAsync(cancellationToken)).OrderBy(dWs => dWs.ServerName).AsQueryable();
            var filterOptions = gridOptions.ToFilterOptions(typeof(DriverWithServerModel));
            return new GridRequestResult<DriverWithServerModel>
            {
                Data = q.Options(filterOptions).ToArray(),
                TotalCount = gridOptions.RequireTotalCount == true ? q.Where(filterOptions.Filter).Count() : null
            };
        }


        /// <summary>
        /// Загрузка настроек драйвера
        /// </summary>
        [Demand(DORSANEXPermission.ManageDrivers)]
        [HttpPost("importSettings/{serverId}/{driverIdentifier}/{ownerId}/{driverConfigurationType}/{driverKnowledgeBaseName}")]
        public async Task<string> ImportSettings(long serverId, Guid driverIdentifier, long ownerId, DriverConfigurationType driverConfigurationType, string driverKnowledgeBaseName)
        {
            // Requires the ManageDrivers permission. The settings owner and the server are loaded
            // by id. An uploaded file, the first one in the request, is read only for the
            // Downloaded configuration type; otherwise null is passed. The fetched driver
            // configuration is then applied with the log settings, and the owner's name is
            // returned.
            var owner = dbContext.Session.Query.Single<ISettingEventStorageBase>(ownerId);
            var server = dbContext.Session.Query.Single<Server>(serverId);
            var file = driverConfigurationType == DriverConfigurationType.Downloaded ? await ControllerUtils.GetUploadedFileAsync(Request, 0) : null;
            var driverSettings = await DORSANEXController.GetDriverConfiguration(dorsanexServerSettingsRestClient, server.ToDorsanexServerEndpoint(), driverIdentifier, driverConfigurationType, driverKnowledgeBaseName, file, DriverKnowledgeBaseType.Undefined);
            equipmentService.UpdateWithLogSettings(owner, server, driverIdentifier, driverSettings);
            return owner.GetName();
        }

        [HttpGet("exportSettings/{equipmentId}/{exportDriverSettings}/{exportLogSettings}")]
        public async Task<FileContentResult> ExportSettings(long equipmentId, bool exportDriverSettings, bool exportLogSettings, CancellationToken cancellationToken)
        {
            // The settings text is sent as UTF-8 bytes under the name of the equipment with an
            // .xml extension. When neither part was exported the data is null, and the file is
            // empty.
            var equipment = dbContext.Session.Query.Single<ISettingEventStorageBase>(equipmentId);
            var data = await ExportSettingsAsync(dorsanexServerSettingsRestClient, serverManager, equipment.Server, equipment.DriverIdentifier, equipment, exportDriverSettings, exportLogSettings, cancellationToken);

            return new FileContentResult(Encoding.UTF8.GetBytes(data ?? string.Empty), "application/octet-stream")
            {
                FileDownloadName = string.Format("{0}.xml", equipment.Name)
            };
        }

        /// <summary>
        /// Static, so other callers can reuse it without a controller instance. When both parts are
        /// exported, the driver XML is the base and the child nodes of the log XML root are
        /// appended into its root. For example, &lt;A&gt;&lt;d/&gt;&lt;/A&gt; and
        /// &lt;B&gt;&lt;l/&gt;&lt;/B&gt; give &lt;A&gt;&lt;d/&gt;&lt;l/&gt;&lt;/A&gt;. When only
        /// one part is requested it is returned unchanged. With neither part the result is null.
        /// </summary>
        public static async Task<string> ExportSettingsAsync(IDorsanexServerSettingsRestClient dorsanexServerSettingsRestClient, ServerManager serverManager, Server server, Guid driverIdentifier, ISettingEventStorageBase equipment, bool exportDriverSettings, bool exportLogSettings, CancellationToken cancellationToken = default)
        {
            string driverSettings = null;
            string logSettings = null;
            if (exportDriverSettings)
            {
                driverSettings = await dorsanexServerSettingsRestClient.ExportDriverAsync(server.ToDorsanexServerEndpoint(), driverIdentifier, cancellationToken);
            }
            if (exportLogSettings)
            {
                var dorsanexConfig = new XmlLogConfiguration(equipment, serverManager);
                logSettings = XmlDorsanexUtility<XmlLogConfiguration>.CreateStringFromXmlContent(dorsanexConfig);
            }
            string data = null;
            if (driverSettings is not null && logSettings is not null)
            {
                var x = XDocument.Parse(driverSettings);
                var y = XDocument.Parse(logSettings);
                x.Root?.Add(y.Root?.Nodes());
                data = x.ToString();
            }
            else if (driverSettings is not null)
            {
                data = driverSettings;
            }
            else if (logSettings is not null)
            {
                data = logSettings;
            }
            return data;
        }

        /// <summary>
        /// Requires ManageDrivers. The settings text comes from the route and goes to the event log
        /// service for the given storage, with true as the third argument.
        /// </summary>
        [Demand(DORSANEXPermission.ManageDrivers)]
        /// <summary>
        /// Загрузка настроек журнала событий
        /// </summary>
        [HttpPost("importLogSettings/{settingEventStorageId}/{data}")]
        public void ImportLogSettings(long settingEventStorageId, string data)
        {
            eventLogService.Update(settingEventStorageId, data, true);
        }

        /// <summary>
        /// Проверить, заполнены ли настройки драйвера и журнала событий для оборудования
        /// </summary>
        [HttpGet("checkDriverAndLogSettings/{equipmentId}")]
        public DriverAndLogSettingsStatus CheckDriverAndLogSettings(long equipmentId)
        {
            // EnableLogSettings is true when the equipment has any indicators or event storages.
            // EnableDriverSettings is true when a driver identifier is set, meaning it is not
            // Guid.Empty.
            var equipment = dbContext.Session.Query.Single<ISettingEventStorageBase>(equipmentId);

            var isEmptyLogSettings = equipment.Indicators.Any() || equipment.SettingEventStorages.Any();
            var isEmptyDriverSettings = equipment.DriverIdentifier != Guid.Empty;

            return new DriverAndLogSettingsStatus
            {
                EnableLogSettings = isEmptyLogSettings,
                EnableDriverSettings = isEmptyDriverSettings,
            };
        }

        #endregion

        /// <summary>Возвращает список всех предприятий</summary>
        private Enterprise[] GetEnterprises()
        {
            // Returns every enterprise with no user filtering. The tree actions apply the
            // availability check themselves.
            return dbContext.Session.Query.All<Enterprise>().ToArray();
        }

        /// <summary>
        /// Получить список всех драйверов со всех серверов
        /// </summary>
        /// <returns>Драйверы</returns>
        private async Task<DriverWithServerModel[]> GetAllDriversAsync(CancellationToken cancellationToken)
        {
            // Servers are read through the static Query and contacted one at a time. Any exception
            // from one server, including a cancellation, is caught, so that server adds no drivers
            // and the loop moves on to the next.
            var serverArray = Query.All<Server>().ToArray();
            var drivers = new List<DriverWithServerModel>();

            foreach (var server in serverArray)
            {
                try
                {
                    var dorsanexDrivers = await dorsanexServerSettingsRestClient.GetDriversAsync(server.ToDorsanexServerEndpoint(), cancellationToken);
                    drivers.AddRange(dorsanexDrivers.Select(driver =>
                        new DriverWithServerModel(server.Name, server.Id, driver)));
                }
                catch
                {
                    // ignored
                }
            }

            return drivers.ToArray();
        }


        #region Methods
        /// <summary>
        /// Метод для получения наименования оборудования.
        /// </summary>
        /// <param name="equipmentId">Идентификатор оборудования для которого получаем имя.</param>
        /// <returns>Наименование оборудования.</returns>
        /// <exception cref="HasNoRightsForEquipment">Оборудование отсутствует среди доступных пользователю.</exception>
        [HttpGet("getEquipmentName/{equipmentId}")]
        public string GetEquipmentName(long equipmentId)
        {
            // Returns only the name, and only for equipment available to the caller. Otherwise it
            // throws HasNoRightsForEquipment.
            if (!equipmentDataService.TryGetAvailableEquipment<EquipmentIdent>(equipmentId, out var equipment)) throw new HasNoRightsForEquipment(equipmentId);

            return equipment.Name;
        }

        /// <summary>
        /// Метод для получения наименований оборудования.
        /// </summary>
        /// <param name="idArray">Массив с идентификаторами оборудования, для которых нужно получить наименования</param>
        /// <returns>Список наименований оборудования.</returns>
        [HttpPost("getEquipmentNames")]
        public EquipmentWithPath[] GetEquipmentNames([FromBody] IdArray idArray)
        {
            // Ids the caller cannot access are left to the service to drop. The rest are sorted by
            // enterprise path and then by name, so equipment from the same branch appears
            // together.
            return equipmentDataService.GetAvailableEquipments<EquipmentWithPath>(idArray.Ids)
                .OrderBy(x => x.EnterprisePath)
                .ThenBy(x => x.Name)
                .ToArray();
        }

        /// <summary>
        /// Метод для получения всех наименований оборудования.
        /// </summary>
        /// <returns>Список наименований оборудования.</returns>
        [HttpGet("getEquipmentNames")]
        public EquipmentWithPath[] GetEquipmentNames()
        {
            // The same ordering as the POST overload, applied to all equipment available to the
            // caller.
            return equipmentDataService.GetAvailableEquipments<EquipmentWithPath>()
                .OrderBy(x => x.EnterprisePath)
                .ThenBy(x => x.Name)
                .ToArray();
        }

        /// <summary>
        /// Коллекция идентификаторов объектов
        /// </summary>
        [JsonExcludeTypeInfo]
        public class IdArray
        {
            /// <summary>
            /// Идентификаторы оборудования
            /// </summary>
            public long[] Ids { get; set; }
        }

        /// <summary>
        /// Метод для формирования списка оборудования и смен с указанным периодом
        /// </summary>
        [JsonExcludeTypeInfo]
        public class EquipmentsWithShiftsPeriod
        {
            /// <summary>
            /// Идентификаторы оборудования
            /// </summary>
            public long[] EquipmentIds { get; set; }

            /// <summary>
            /// Идентификаторы смен
            /// </summary>
            public long[] ShiftIds { get; set; }

            /// <summary>
            /// Начало периода
            /// </summary>
            public DateTimeOffset Start { get; set; }

            /// <summary>
            /// Конец периода
            /// </summary>
            public DateTimeOffset End { get; set; }
        }

        /// <summary>
        /// Requires ManageWorkCenterCustomData. The JSON body is bound as an object and passed on
        /// in its string form, and a missing body becomes null. The service's status value becomes
        /// the HTTP status code, and any merge-rule violations it reports form the response body.
        /// </summary>
        [Demand(DORSANEXPermission.ManageWorkCenterCustomData)]
        [HttpPost("updateWorkCenterCustomData/{workCenterId}")]
        public MergeRuleViolation[] UpdateWorkCenterCustomData(long workCenterId, [FromBody] object customData)
        {            
            Response.StatusCode = (int)workCenterContextService.UpdateWorkCenterCustomData(workCenterId, customData?.ToString(), out MergeRuleViolation[] mergeRuleViolations);
            return mergeRuleViolations;
        }

        #endregion 
    }
}
