using System.ComponentModel.DataAnnotations;
using System.Net;
using DORSANEX.Core;
using DORSANEX.Core.DO.Context;
using DORSANEX.Core.DO.Repository;
using DORSANEX.Core.Grid;
using DORSANEX.Core.ImportExport;
using DORSANEX.Core.Localization;
using DORSANEX.Core.Security;
using DORSANEX.Core.Services;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Newtonsoft.Json;
using Swashbuckle.AspNetCore.Annotations;
using Lanlafen.Orm;
using Lanlafen.Aldelin.Host.Base;
using Lanlafen.Aldelin.Host.Contracts;
using Lanlafen.Aldelin.Host.DORSANEX.Localization;
using Lanlafen.Aldelin.Host.DORSANEX.Model.Enterprise;
using Lanlafen.Aldelin.Host.Security;
using Lanlafen.DORSANEX.Contracts;
using DriverStateConfigurationInfo = Lanlafen.DORSANEX.Contracts.DriverStateConfigurationInfo;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
	[Route("api/[controller]")]
	public class EnterpriseStructManagementController : Controller
	{
		private readonly IDatabaseContext dbContext;
		private readonly ServerManager serverManager;
		private readonly IDorsanexServerSettingsRestClient dorsanexServerSettingsRestClient;
		private readonly IEquipmentService equipmentService;
		private readonly IEquipmentDataService equipmentDataService;
		private readonly EquipmentModuleService equipmentModuleService;
		private readonly IDepartmentService departmentService;
		private readonly ISiteService siteService;
		private readonly IEnterpriseService enterpriseService;
		private readonly IEquipmentStaffService equipmentStaffService;
		private readonly IAvailabilitySettingsService availabilitySettingsService;
		private readonly IIndicatorDataService indicatorDataService;
		private readonly EnterpriseTreeFactory enterpriseTreeFactory;
		private readonly ILocalizationService<LocalizationResources> localizer;
		private readonly IStorageZoneService storageZoneService;
		private readonly IStorageUnitService storageUnitService;
		private readonly IStorageLocationService storageLocationService;
		private readonly IWorkCenterInfoRepository workCenterInfoRepository;
		private readonly IWorkCenterSettingsRepository workCenterSettingsRepository;
		private readonly IDriverStateFieldsRegistry driverStateFieldsRegistry;
		private readonly ICurrentUserProvider userProvider;

		/// <summary>
		/// Returns tree view model for dynamic filtering subtask
		/// </summary>
		/// <param name="parentType">Parent type</param>
		/// <param name="parentId">Parent id</param>
		[HttpGet("getDynamicTree/{parentType}/{parentId}")]
		[Demand(DORSANEXPermission.ViewEnterpriseStructure, DORSANEXPermission.ManageEnterpriseStructure)]
		public IEnumerable<BaseEnterpriseTreeViewModel> GetDynamicTree(ElementTypesOfEnterprise parentType, string parentId)
		{
			// A parentId that is not a plain number is taken to start with the enum name of
			// parentType, which is stripped before parsing again. For example, parentType Site
			// with parentId "Site42" strips the 4 characters of "Site" and parses "42". If that
			// parse also fails, parentKey is left at 0. The raw parentId string is still passed on
			// with the parsed key.
			if (!long.TryParse(parentId, out var parentKey))
			{
				var length = parentType.ToString().Length;
				long.TryParse(parentId.Substring(length), out parentKey);
			}
			return enterpriseTreeFactory.GetDynamicTree(parentType, parentId, parentKey, userProvider.GetCurrentUserSid());
		}

		/// <summary>
		/// Returns tree view model for static filtering subtask
		/// </summary>
		[HttpGet("getStaticSearchTree/{search}")]
		[Demand(DORSANEXPermission.ViewEnterpriseStructure, DORSANEXPermission.ManageEnterpriseStructure)]
		public EnterprisesTreeViewModelStatic GetStaticSearchTree(string search)
		{
			// The search tree starts from every enterprise, includes all equipment, and is then
			// cut down by SearchAndShake to the entries that match the search.
			var tree = new EnterprisesTreeViewModelStatic(GetEnterprises(), TreeViewItemsInclusion.AllEquipment,
				serverManager, dorsanexServerSettingsRestClient, localizer, availabilitySettingsService);

			tree.SearchAndShake(search);

			return tree;
		}

		/// <summary>
		/// Returns tree view model for static filtering subtask
		/// </summary>
		[HttpGet("getStaticTree")]
		[Demand(DORSANEXPermission.ViewEnterpriseStructure, DORSANEXPermission.ManageEnterpriseStructure)]
		public EnterprisesTreeViewModel GetStaticTree()
		{
			// Unlike the search tree, this tree lists modules together with both connected and
			// disconnected equipment, and applies no search.
			var tree = new EnterprisesTreeViewModelStatic(GetEnterprises(),
				TreeViewItemsInclusion.Modules | TreeViewItemsInclusion.ConnectedEquipment | TreeViewItemsInclusion.DisconnectedEquipment,
				serverManager, dorsanexServerSettingsRestClient, localizer, availabilitySettingsService);
			return tree;
		}

		/// <summary>
		/// Creates Enterprise item with parameters specified by data contract
		/// </summary>
		/// <param name="enterpriseModel">Enterprise parameters are specified by data contract</param>
		[HttpPost("create")]
		[SwaggerResponse(201, null, typeof(EnterpriseModel))]
		[Demand(DORSANEXPermission.ManageEnterpriseStructure)]
		public ActionResult<EnterpriseModel> Create([FromBody]EnterpriseModel enterpriseModel)
		{
			// A null body or invalid model state gives 400. Otherwise the service result is
			// returned with 201 Created.
			if (!ModelState.IsValid || enterpriseModel == null)
			{
				return new BadRequestResult();
			}

			var newEnterpriseModel = enterpriseService.Create(enterpriseModel);
			
			return Request.CreateResponse(HttpStatusCode.Created, newEnterpriseModel);
		}

		/// <summary>
		/// Saves Enterprise item with parameters specified in enterprise strategy data contract
		/// </summary>
		/// <param name="enterpriseModel">Enterprise parameters are specified in data contract</param>
		[HttpPost("saveEnterprise")]
		[Demand(DORSANEXPermission.ManageEnterpriseStructure)]
		public async Task<ActionResult<EnterpriseModel>> SaveEnterprise([FromBody]EnterpriseModel enterpriseModel)
		{
			// The result is produced synchronously and only wrapped in a completed task, so the
			// action runs no real asynchronous work.
			if (!ModelState.IsValid || enterpriseModel == null)
			{
				return await Task.FromResult(new BadRequestResult());
			}

			var newEnterpriseModel = enterpriseService.Update(enterpriseModel);

			return await Task.FromResult(Ok(newEnterpriseModel));
		}

		/// <summary>
		/// Removes Enterprise from the database
		/// </summary>
		/// <param name="enterpriseId">Enterprise Id</param>
		[HttpPost("removeEnterprise/{enterpriseId}")]
		[Demand(DORSANEXPermission.ManageEnterpriseStructure)]
		public EnterpriseModel RemoveEnterprise(long enterpriseId)
		{
			return enterpriseService.Remove(enterpriseId);
		}

		/// <summary>
		/// Retrieves Enterprise
		/// </summary>
		/// <param name="enterpriseId">Enterprise Id</param>
		[HttpGet("getEnterprise/{enterpriseId}")]
		[Demand(DORSANEXPermission.ViewEnterpriseStructure, DORSANEXPermission.ManageEnterpriseStructure)]
		public EnterpriseModel GetEnterprise(long enterpriseId)
		{
			return enterpriseService.GetFor<EnterpriseModel>(enterpriseId, userProvider.GetCurrentUserSid());
		}

		/// <summary>
		/// Creates Site item with parameters specified by data contract
		/// </summary>
		/// <param name="siteModel">Site parameters are specified by data contract</param>
		[HttpPost("createSite")]
		[SwaggerResponse(201, null, typeof(SiteModel))]
		[Demand(DORSANEXPermission.ManageEnterpriseStructure)]
		public ActionResult<SiteModel> CreateSite([FromBody]SiteModel siteModel)
		{
			// Returns 400 for a null or invalid site model, and 201 with the created site
			// otherwise.
			if (!ModelState.IsValid || siteModel == null)
			{
				return new BadRequestResult();
			}

			var newSiteModel = siteService.Create(siteModel);

			return Request.CreateResponse(HttpStatusCode.Created, newSiteModel);
		}

		/// <summary>
		/// Saves Site item with parameters specified in site model
		/// </summary>
		/// <param name="siteModel">Site parameters are specified in site model</param>
		/// <returns>Site model</returns>
		[HttpPost("saveSite")]
		[Demand(DORSANEXPermission.ManageEnterpriseStructure)]
		public async Task<ActionResult<SiteModel>> SaveSite([FromBody]SiteModel siteModel)
		{
			if (!ModelState.IsValid || siteModel == null)
			{
				return await Task.FromResult(new BadRequestResult());
			}

			var newSiteModel = siteService.Update(siteModel);

			return await Task.FromResult(Ok(newSiteModel));
		}

		/// <summary>
		/// Removes Site from the database
		/// </summary>
		/// <param name="siteId">Site Id</param>
		[HttpPost("removeSite/{siteId}")]
		[Demand(DORSANEXPermission.ManageEnterpriseStructure)]
		public SiteModel RemoveSite(long siteId)
		{
			return siteService.Remove(siteId);
		}

		/// <summary>
		/// Retrieves Site
		/// </summary>
		/// <param name="siteId">Site Id</param>
		[HttpGet("getSite/{siteId}")]
		[Demand(DORSANEXPermission.ViewEnterpriseStructure, DORSANEXPermission.ManageEnterpriseStructure)]
		public SiteModel GetSite(long siteId)
		{
			return siteService.GetFor(siteId, userProvider.GetCurrentUserSid());
		}

		/// <summary>
		/// Retrieves Department
		/// </summary>
		/// <param name="departmentId">Department Id</param>
		[HttpGet("getDepartment/{departmentId}")]
		[Demand(DORSANEXPermission.ViewEnterpriseStructure, DORSANEXPermission.ManageEnterpriseStructure)]
		public DepartmentModel GetDepartment(long departmentId)
		{
			return departmentService.Get(departmentId);
		}

		/// <summary>
		/// Creates Department item with parameters specified by data contract
		/// </summary>
		/// <param name="departmentModel">Department parameters are specified by data contract</param>
		[HttpPost("createDepartment")]
		[Demand(DORSANEXPermission.ManageEnterpriseStructure)]
		public DepartmentInfoViewModel CreateDepartment([FromBody]DepartmentAddInputModel departmentModel)
		{
			return departmentService.Add(departmentModel);
		}

		/// <summary>
		/// Removes Department from the database
		/// </summary>
		/// <param name="departmentId">Department Id</param>
		[HttpPost("removeDepartment/{departmentId}")]
		[Demand(DORSANEXPermission.ManageEnterpriseStructure)]
		public void RemoveDepartment(long departmentId)
		{
			departmentService.Delete(departmentId);
		}

		/// <summary>
		/// Updates department information 
		/// </summary>
		[HttpPost("department/info/update")]
		[Demand(DORSANEXPermission.ManageEnterpriseStructure)]
		public DepartmentInfoViewModel UpdateDepartmentInfo([FromBody] DepartmentInfoInputModel model)
		{
			return departmentService.Update(model);
		}

		/// <summary>
		/// Updates department 3d model 
		/// </summary>
		[HttpPost("department/threedmodel/update")]
		[Demand(DORSANEXPermission.ManageEnterpriseStructure)]
		public void UpdateDepartmentThreeDModel([FromBody] DepartmentThreeDModelInputModel model)
		{
			// Only the department id and its 3D model id are passed on.
			departmentService.UpdateThreeDModel(model.Id, model.ThreeDModelId);
		}

		/// <summary>
		/// Retrieves Equipment
		/// </summary>
		/// <param name="equipmentId">Equipment Id</param>
		[HttpGet("getEquipment/{equipmentId}")]
		[Demand(DORSANEXPermission.ViewEnterpriseStructure, DORSANEXPermission.ManageEnterpriseStructure)]
		public EquipmentWithChannelsModel GetEquipment(long equipmentId)
		{
			return equipmentDataService.GetFor<EquipmentWithChannelsModel>(equipmentId);
		}

		/// <summary>
		/// Creates Equipment item with parameters specified by data contract
		/// </summary>
		/// <param name="equipmentModel">Equipment parameters are specified by data contract</param>
		[HttpPost("createEquipment")]
		[SwaggerResponse(201, null, typeof(EquipmentThinModel))]
		[Demand(DORSANEXPermission.ManageEnterpriseStructure)]
		public ActionResult<EquipmentThinModel> CreateEquipment([FromBody]CreateEquipmentModel equipmentModel)
		{
			// Returns 400 for a null or invalid body, and 201 with the thin model of the new
			// equipment otherwise.
			if (!ModelState.IsValid|| equipmentModel == null)
			{
				return new BadRequestResult();
			}

			var newModel = equipmentService.Create(equipmentModel);

			return Request.CreateResponse(HttpStatusCode.Created, newModel);
		}

		/// <summary>
		/// Migrate equipment from current department to another
		/// </summary>
		/// <param name="equipmentId">Equipment Id</param>
		/// <param name="departmentId">Department Id</param>
		[HttpPost("migrateEquipment/{equipmentId}/{departmentId}")]
		[Demand(DORSANEXPermission.ManageEnterpriseStructure)]
		public async Task<ActionResult<EquipmentThinModel>> MigrateEquipment(long equipmentId, long departmentId)
		{
			// Moves the equipment under the given department and returns its thin model with 200.
			var model = equipmentService.Migrate(equipmentId, departmentId);
			return await Task.FromResult(Ok(model));
		}

		/// <summary>
		/// Removes Equipment from the database
		/// </summary>
		/// <param name="equipmentId">Equipment Id</param>
		[HttpPost("removeEquipment/{equipmentId}")]
		[Demand(DORSANEXPermission.ManageEnterpriseStructure)]
		public async Task<EquipmentThinModel> RemoveEquipment(long equipmentId)
		{
			return await Task.FromResult(equipmentService.Remove(equipmentId));
		}

		/// <summary>
		/// Get work center info by work center id
		/// </summary>
		[HttpGet("workCenter/{id}/info/get")]
		[Demand(DORSANEXPermission.ViewEnterpriseStructure, DORSANEXPermission.ManageEnterpriseStructure)]
		public WorkCenterInfoViewModel GetWorkCenter(long id)
		{
			return workCenterInfoRepository.Get(id);
		}

		/// <summary>
		/// Updates work center info
		/// </summary>
		[HttpPost("workCenter/info/update")]
		[Demand(DORSANEXPermission.ManageEnterpriseStructure)]
		public WorkCenterInfoViewModel UpdateWorkCenterInfo([FromBody] WorkCenterInfoInputModel model)
		{
			return workCenterInfoRepository.Update(model);
		}

		/// <summary>
		/// Saves picture for work center info
		/// </summary>
		[HttpPost("workCenter/{id}/info/saveImage")]
		[Demand(DORSANEXPermission.ManageEnterpriseStructure)]
		public async Task SaveImageForWorkCenterInfo(long id)
		{
			var model = new WorkCenterInfoInputFileModel { WorkCenterId = id };

			// Only the first uploaded file is stored. If there is no form file, the model reaches
			// UpdateImage with just WorkCenterId set, and FileName and FileData are left at their
			// defaults.
			if (Request.Form?.Files != null && Request.Form.Files.Count > 0)
			{
				var file = Request.Form.Files[0];
				// The buffer is sized to the file's declared Length, and the stream is read into
				// it until the buffer is full or the stream ends.
				var data = new byte[file.Length];
				using (var stream = file.OpenReadStream())
				{
					await stream.ReadAtLeastAsync(data, data.Length, false);
				}

				model.FileName = file.FileName;
				model.FileData = data;
			}

			workCenterInfoRepository.UpdateImage(model);
		}

		/// <summary>
		/// Get work center settings by work center id
		/// </summary>
		[HttpGet("workCenter/{id}/settings/get")]
		[Demand(DORSANEXPermission.ViewEnterpriseStructure, DORSANEXPermission.ManageEnterpriseStructure)]
		public WorkCenterSettingsViewModel GetWorkCenterSettings(long id)
		{
			return workCenterSettingsRepository.Get(id);
		}

		/// <summary>
		/// Updates work center settings
		/// </summary>
		[HttpPost("workCenter/settings/update")]
		[Demand(DORSANEXPermission.ManageEnterpriseStructure)]
		public WorkCenterSettingsViewModel UpdateWorkCenterSettings([FromBody] WorkCenterSettingsInputModel model)
		{
			return workCenterSettingsRepository.Update(model);
		}

		/// <summary>
		/// Updates equipment 3d model
		/// </summary>
		[HttpPost("workCenter/threedmodel/update")]
		[Demand(DORSANEXPermission.ManageEnterpriseStructure)]
		public void UpdateWorkCenterThreeDModel([FromBody] WorkCenterThreeDModelInputModel model)
		{
			// The equipment's 3D model is updated through the equipment service, keyed by the work
			// center id in the body.
			equipmentService.Update3DModel(model.Id, model.ThreeDModelId);
		}

		/// <summary>
		/// Retrieves module
		/// </summary>
		/// <param name="moduleId">Module Id</param>
		[HttpGet("getModule/{moduleId}")]
		[Demand(DORSANEXPermission.ViewEnterpriseStructure, DORSANEXPermission.ManageEnterpriseStructure)]
		public async Task<ActionResult<EquipmentModuleModel>> GetModule(long moduleId)
		{
			var model = equipmentModuleService.Get(moduleId);
			return await Task.FromResult(Ok(model));
		}

		/// <summary>
		/// Creates Equipment item with parameters specified by data contract
		/// </summary>
		/// <param name="equipmentModuleModel">Equipment parameters are specified by data contract</param>
		[HttpPost("createEquipmentModule")]
		[SwaggerResponse(201, null, typeof(EquipmentModuleModel))]
		[Demand(DORSANEXPermission.ManageEnterpriseStructure)]
		public ActionResult<EquipmentModuleModel> CreateEquipmentModule([FromBody]EquipmentModuleModel equipmentModuleModel)
		{
			// Returns 400 for a null or invalid module, and 201 with the created module otherwise.
			if (!ModelState.IsValid || equipmentModuleModel == null)
			{
				return new BadRequestResult();
			}

			var newModel = equipmentModuleService.Create(equipmentModuleModel);

			return Request.CreateResponse(HttpStatusCode.Created, newModel);
		}

		/// <summary>
		/// Updates Module item with parameters specified by data contract
		/// </summary>
		/// <param name="equipmentModuleModel">Equipment Module parameters are specified by data contract</param>
		[HttpPost("saveModule")]
		[Demand(DORSANEXPermission.ManageEnterpriseStructure)]
		public async Task<ActionResult<EquipmentModuleModel>> SaveModule([FromBody]EquipmentModuleModel equipmentModuleModel)
		{
			if (!ModelState.IsValid || equipmentModuleModel == null)
			{
				return await Task.FromResult(new BadRequestResult());
			}

			// Only the id, name, driver identifier, server id and main channel are passed to
			// Update. Other fields in the body are not applied here.
			var newModuleModel = equipmentModuleService.Update(equipmentModuleModel.Id, equipmentModuleModel.Name,
				equipmentModuleModel.DriverIdentifier, equipmentModuleModel.ServerId, equipmentModuleModel.MainChannel);

			return await Task.FromResult(Ok(newModuleModel));
		}

		/// <summary>
		/// Removes Equipment Module from the database
		/// </summary>
		/// <param name="equipmentModuleId">Equipment Module Id</param>
		/// <param name="moduleService">Equipment module service</param>
		[HttpPost("removeEquipmentModule/{equipmentModuleId}")]
		[Demand(DORSANEXPermission.ManageEnterpriseStructure)]
		public async Task<EquipmentModuleModel> RemoveEquipmentModule(long equipmentModuleId, [FromServices] EquipmentModuleService moduleService)
		{
			// The module service comes from the request's services rather than from the field set
			// in the constructor.
			return await Task.FromResult(moduleService.Remove(equipmentModuleId));
		}

		/// <summary>
		/// Retrieves Event Storage Setting
		/// </summary>
		/// <param name="serverName">Server Name</param>
		/// <param name="driverIdentifier">Driver Identifier</param>
		/// <param name="ownerId">Equipment Id</param>
		/// <param name="driverStateIdentifier">Driver State Identifier</param>
		/// <param name="eventLogService">Event log service</param>
		[HttpGet("getSettingEventStorage/{serverName}/{driverIdentifier}/{ownerId}/{driverStateIdentifier}")]
		[Demand(DORSANEXPermission.ViewEnterpriseStructure, DORSANEXPermission.ManageEnterpriseStructure)]
		public async Task<ActionResult<SettingEventStorageModel>> GetSettingEventStorage(string serverName, Guid driverIdentifier, long ownerId, Guid driverStateIdentifier, [FromServices] IEventLogService eventLogService)
		{
			// The setting is looked up by owner, server name, driver and driver state together.
			var model = eventLogService.Get(ownerId, serverName, driverIdentifier, driverStateIdentifier);
			return await Task.FromResult(Ok(model));
		}

		/// <summary>
		/// Saves Event Storage Setting
		/// </summary>
		/// <param name="settingEventStorageModel">Setting Event Storage Model</param>
		/// <param name="eventLogService">Event Log Service</param>
		[HttpPost("saveSettingEventStorage")]
		[Demand(DORSANEXPermission.ManageEnterpriseStructure)]
		public async Task<ActionResult<SettingEventStorageModel>> SaveSettingEventStorage([FromBody]SettingEventStorageModel settingEventStorageModel, [FromServices] IEventLogService eventLogService)
		{
			// Returns 400 for a null or invalid body. Otherwise the updated setting is returned
			// with 200.
			if (!ModelState.IsValid || settingEventStorageModel == null)
			{
				return await Task.FromResult(new BadRequestResult());
			}

			var newModuleModel = eventLogService.Update(settingEventStorageModel);

			return await Task.FromResult(Ok(newModuleModel));
		}

		/// <summary>
		/// Removes Event Storage Setting from the database
		/// </summary>
		/// <param name="workCenterId">Work Center Id</param>
		/// <param name="driverStateIdentifier">Driver State Identifier</param>
		/// <param name="eventLogService">Event Log Service</param>
		[HttpPost("removeSettingEventStorage/{workCenterId}/{driverStateIdentifier}")]
		[Demand(DORSANEXPermission.ManageEnterpriseStructure)]
		public void RemoveSettingEventStorage(long workCenterId, Guid driverStateIdentifier, [FromServices] IEventLogService eventLogService)
		{
			// Removal is keyed by work center id and driver state id only.
			eventLogService.Remove(workCenterId, driverStateIdentifier);
		}

		/// <summary>
		/// Retrieves Indicator
		/// </summary>
		/// <param name="indicatorId">Indicator Id</param>
		[HttpGet("getIndicator/{indicatorId}")]
		[Demand(DORSANEXPermission.ViewEnterpriseStructure, DORSANEXPermission.ManageEnterpriseStructure)]
		public MultiLanguageIndicatorModel GetIndicator(long indicatorId)
		{
			return indicatorDataService.GetMultiLanguageModel(indicatorId);
		}

		/// <summary>
		/// Creates Indicator item with parameters specified by data contract
		/// </summary>
		/// <param name="indicatorModel">Indicator parameters are specified by data contract</param>
		[HttpPost("CreateIndicator")]
		[Demand(DORSANEXPermission.ManageEnterpriseStructure)]
		[SwaggerResponse(201, null, typeof(string))]
		public IndicatorThinModel CreateIndicator([FromBody] MultiLanguageIndicatorModel indicatorModel)
		{
			return indicatorDataService.Create(indicatorModel);
		}

		/// <summary>
		/// Updates Indicator item with parameters specified by data contract
		/// </summary>
		/// <param name="indicatorModel">Indicator parameters are specified by data contract</param>
		[HttpPost("SaveIndicator")]
		[Demand(DORSANEXPermission.ManageEnterpriseStructure)]
		public IndicatorThinModel SaveIndicator([FromBody] MultiLanguageIndicatorModel indicatorModel)
		{
			// The id passed to the update is taken from the body itself.
			return indicatorDataService.UpdateIndicator(indicatorModel.Id, indicatorModel);
		}

        /// <summary>
		/// Removes Indicator
		/// </summary>
		[HttpPost("removeIndicator/{indicatorId}")]
		[Demand(DORSANEXPermission.ManageEnterpriseStructure)]
		public IndicatorThinModel RemoveIndicator(long indicatorId)
		{
			return indicatorDataService.Remove(indicatorId);
		}

		/// <summary>
		/// Retrieves DriverStateNames
		/// </summary>
		/// <param name="ownerId">Owner Id</param>
		[HttpGet("getDriverStateNames/{ownerId}")]
		[Demand(DORSANEXPermission.ViewEnterpriseStructure, DORSANEXPermission.ManageEnterpriseStructure)]
		public async Task<IEnumerable<SelectItem<string>>> GetDriverStateNames(long ownerId)
		{
			// The owner must exist and must be attached to a server, because the driver states are
			// read from that server's endpoint. If no server is set,
			// EquipmentIsNotConnectedToDriverExceptions is thrown with the owner's name.
			var owner = dbContext.Session.Query.Single<ISettingEventStorageBase>(ownerId);
            
			if (owner.Server == null)
				throw new EquipmentIsNotConnectedToDriverExceptions(owner.Name);

			var driverIdentifier = owner.DriverIdentifier;

			var driverStates = await dorsanexServerSettingsRestClient.GetDriverStatesAsync(owner.Server.ToDorsanexServerEndpoint(), driverIdentifier);
			// Several driver states can share a name, so names are de-duplicated. Each name is
			// used as both the Id and the Name of the select item.
			return driverStates.Select(s => s.Name).Distinct().Select(p => new SelectItem<string>{ Id = p, Name = p});
		}

		/// <summary>
		/// Retrieves DriverStateFields
		/// </summary>
		/// <param name="ownerId">Owner Id</param>
		/// <param name="driverStateName">Driver state name</param>
		[HttpGet("getDriverStateFields/{ownerId}/{driverStateName}")]
		[Demand(DORSANEXPermission.ViewEnterpriseStructure, DORSANEXPermission.ManageEnterpriseStructure)]
		public async Task<IEnumerable<SelectItem<string>>> GetDriverStateFields(long ownerId, string driverStateName)
		{
			// The same server check as in GetDriverStateNames is needed here, because the state
			// list comes from the owner's server.
			var owner = dbContext.Session.Query.Single<ISettingEventStorageBase>(ownerId);
            
			if (owner.Server == null)
				throw new EquipmentIsNotConnectedToDriverExceptions(owner.Name);
			// The driver state is matched by name ignoring case, and the first match is used. An
			// unknown name yields an empty list rather than an error.
			var state=(await this.dorsanexServerSettingsRestClient.GetDriverStatesAsync(owner.Server.ToDorsanexServerEndpoint(), owner.DriverIdentifier)).FirstOrDefault(s => string.Equals(s.Name, driverStateName, StringComparison.InvariantCultureIgnoreCase));
			if (state == null)
				return Array.Empty<SelectItem<string>>();
			// Field names serve as both the Id and the Name of each select item.
			return driverStateFieldsRegistry.Get(state.DriverIdentifier, state.Identifier).Select(i => new SelectItem<string>{ Id = i, Name = i});
		}

		/// <summary>
		/// Retrieves StateInfo
		/// </summary>
		/// <param name="ownerId">Owner Id</param>
		/// <param name="driverStateId">Driver State Id</param>
		[HttpGet("getStateInfoByDriverState/{ownerId}/{driverStateId}")]
		[Demand(DORSANEXPermission.ViewEnterpriseStructure, DORSANEXPermission.ManageEnterpriseStructure)]
		public async Task<StateInfoModel> GetStateInfoByDriverState(long ownerId, Guid driverStateId)
		{
			// The state info combines the state read from the owner's server with a device found
			// under the owner's root device. That device must match the state's DeviceClass and
			// DeviceNumber.
			var owner = dbContext.Session.Query.Single<ISettingEventStorageBase>(ownerId);
			if (owner.Server == null)
				throw new EquipmentIsNotConnectedToDriverExceptions(owner.Name);
			var driverIdentifier = owner.DriverIdentifier;
			var driverState =
				await dorsanexServerSettingsRestClient.GetDriverStateAsync(owner.Server.ToDorsanexServerEndpoint(), driverIdentifier, driverStateId);
			var stateName = driverState.Name;

			// The device is found by searching the owner's device tree, starting from RootDevice.
			var driverDevice = GetDriverDevice(owner.RootDevice, driverState.DeviceClass,
				driverState.DeviceNumber);
			return new StateInfoModel(stateName, driverDevice.Name, driverDevice.Id, driverDevice.Identifier);
		}

		/// <summary>
		/// Create a new staff assignment.
		/// </summary>
		/// <param name="model">Model describes a new line for the staff-to-equipment assignment list.</param>
		/// <returns>Id of the new staff assignment</returns>
		[HttpPost("createEquipmentStaff")]
		[Demand(DORSANEXPermission.ManageEnterpriseStructure, SubjectPermission.CreateUser)]
		[SwaggerResponse(201, null, typeof(long))]
		public long CreateEquipmentStaff([FromBody] EquipmentStaffAssignmentModel[] model)
		{
			// A null body or a failed model validation raises BadHttpRequestException instead of
			// returning a result object. This endpoint demands an extra permission besides the
			// edit one.
			if (!ModelState.IsValid || model == null)
			{
				throw new BadHttpRequestException("Equipment staff model is invalid.");
			}

			var result = equipmentStaffService.AssignStaff(model);
			// The status is set to 201 by hand because the action returns a bare long, not an
			// ActionResult.
			Response.StatusCode = (int) HttpStatusCode.Created;
			return result;
		}

		/// <summary>
		/// Cancels staff assignment.
		/// </summary>
		/// <param name="equipmentStaffId">Id of the staff assignment</param>
		/// <returns>JSON block describing cancellation (i.e. removal) result.</returns>
		[HttpPost("removeEquipmentStaff/{equipmentStaffId}")]
		[Demand(DORSANEXPermission.ManageEnterpriseStructure)]
		public string RemoveEquipmentStaff(long equipmentStaffId)
		{
			return equipmentStaffService.CancelStaffAssignment(equipmentStaffId);
		}

		/// <summary>
		/// Cancels one or more staff assignments.
		/// </summary>
		/// <param name="equipmentStaffIds">Id of the staff assignment</param>
		/// <returns>Staff assignment id that was canceled.</returns>
		[HttpPost("removeEquipmentStaffs")]
		[Demand(DORSANEXPermission.ManageEnterpriseStructure)]
		public long RemoveEquipmentStaffs([FromBody] long[] equipmentStaffIds)
		{
			// The whole array goes to the service in one call, which returns a single id.
			return equipmentStaffService.CancelStaffAssignments(equipmentStaffIds);
		}

		/// <summary>
		/// Retrieves EquipmentStaff
		/// </summary>
		/// <param name="equipmentStaffId">Equipment staff Id</param>
		[HttpGet("getEquipmentStaff/{equipmentStaffId}")]
		[Demand(DORSANEXPermission.ViewEnterpriseStructure, DORSANEXPermission.ManageEnterpriseStructure)]
		public EquipmentStaffDto GetEquipmentStaff(long equipmentStaffId)
		{
			return equipmentStaffService.Get(equipmentStaffId);
		}

		/// <summary>
		/// Processes a grid request for staff, to be assigned to equipment.
		/// </summary>
		/// <param name="equipmentId">Id of the equipment</param>
		/// <param name="options">Grid request options</param>
		/// <param name="role">Role of the staff.</param>
		[HttpPost("getStaffByEquipmentRole/{equipmentId}/{role}")]
		[Demand(DORSANEXPermission.ViewEnterpriseStructure, DORSANEXPermission.ManageEnterpriseStructure)]
		public GridRequestResult<EquipmentStaffDto> GetStaffByEquipmentRole(long equipmentId, EquipmentStaffRole role, [FromBody] GridRequestOptions options)
		{
			// Only assignments for this equipment and this exact staff role are offered to the
			// grid. The query starts from the service's user-scoped set.
			var filter = equipmentStaffService.GetAsUser(userProvider.GetCurrentUserSid())
				.Where(a => a.Equipment.Id == equipmentId && a.StaffRole.Value == role);

			// нужен для перекодирования атрибутов в родственных сущностях (staff в EquipmentStaffDto) в соответствии с конвенциями
			var renames = new Dictionary<string, string>
			{
				{ "staff.personnelNumber", nameof(EquipmentStaffDto.Staff) + '.' + nameof(StaffDto.PersonnelNumber)},
				{ "staff.displayName", nameof(EquipmentStaffDto.Staff) + '.' + nameof(StaffDto.DisplayName)},
				{ "staff.position", nameof(EquipmentStaffDto.Staff) + '.' + nameof(StaffDto.Position)},
				{ "staff.surname", nameof(EquipmentStaffDto.Staff) + '.' + nameof(StaffDto.Surname)},
				{ "staff.firstName", nameof(EquipmentStaffDto.Staff) + '.' + nameof(StaffDto.FirstName)},
				{ "staff.patronymic", nameof(EquipmentStaffDto.Staff) + '.' + nameof(StaffDto.Patronymic)},
			};

			// Grid field names arrive in client casing, for example "staff.displayName", and are
			// mapped to the nested property path "Staff.DisplayName" before sorting and filtering.
			// Names missing from the renames table pass through unchanged.
			return filter.ToGridRequestResult(options, fieldName =>
			{
				return renames.TryGetValue(fieldName, out var result) ? result : fieldName;
			});
		}
		
		/// <summary>
		/// Retrieves StorageZone
		/// </summary>
		/// <param name="storageZoneId">StorageZone Id</param>
		[HttpGet("getStorageZone/{storageZoneId}")]
		[Demand(DORSANEXPermission.ViewEnterpriseStructure, DORSANEXPermission.ManageEnterpriseStructure)]
		public StorageZoneDto GetStorageZone(long storageZoneId)
		{
			// Ids of zero or less are rejected with ArgumentException before the service is
			// called. The same rule applies to the other storage get and remove endpoints.
			if (storageZoneId <= 0)
			{
				throw new ArgumentException(nameof(storageZoneId));
			}
			return storageZoneService.Get(storageZoneId);
		}

		/// <summary>
		/// Создает Storage Zone с таки параметрами как указано в dto.
		/// </summary>
		/// <param name="storageZoneDto">Dto параметры которые будут присвоены новой зоне хранения.</param>

		[HttpPost("createStorageZone")]
		[Demand(DORSANEXPermission.ManageEnterpriseStructure)]
		public StorageZoneDto CreateStorageZone([FromBody] StorageZoneDto storageZoneDto)
		{
			if (!ModelState.IsValid || storageZoneDto == null)
			{
				throw new ArgumentException(nameof(storageZoneDto));
			}

			// Add returns only the new id, so the zone is read back to give the caller the stored
			// state.
			var storageZoneId = storageZoneService.Add(storageZoneDto);
			return storageZoneService.Get(storageZoneId);
		}

		/// <summary>
		/// Обновляет Storage Zone с таки параметрами как указано в dto.
		/// </summary>
		/// <param name="storageZoneDto">Dto параметры которые будут присвоены новой зоне хранения.</param>
		[HttpPost("saveStorageZone")]
		[Demand(DORSANEXPermission.ManageEnterpriseStructure)]
		public StorageZoneDto SaveStorageZone([FromBody] StorageZoneDto storageZoneDto)
		{
			if (!ModelState.IsValid || storageZoneDto == null)
			{
				throw new ArgumentException(nameof(storageZoneDto));
			}

			// Edit returns nothing, so the zone is read back by the id in the dto after saving.
			storageZoneService.Edit(storageZoneDto);
			return storageZoneService.Get(storageZoneDto.Id);
		}

		/// <summary>
		/// Удаляет Storage Zone.
		/// </summary>
		/// <param name="storageZoneId">Уникальный идентификатор Storage Zone.</param>
		[HttpGet("removeStorageZone/{storageZoneId}")]
		[Demand(DORSANEXPermission.ManageEnterpriseStructure)]
		public void RemoveStorageZone(long storageZoneId)
		{
			if (storageZoneId <= 0)
			{
				throw new ArgumentException(nameof(storageZoneId));
			}
			storageZoneService.Remove(storageZoneId);
		}

		/// <summary>
		/// Retrieves StorageUnit
		/// </summary>
		/// <param name="storageUnitId">StorageUnit Id</param>
		[HttpGet("getStorageUnit/{storageUnitId}")]
		[Demand(DORSANEXPermission.ViewEnterpriseStructure, DORSANEXPermission.ManageEnterpriseStructure)]
		public StorageUnitDto GetStorageUnit(long storageUnitId)
		{
			if (storageUnitId <= 0)
			{
				throw new ArgumentException(nameof(storageUnitId));
			}
			return storageUnitService.Get(storageUnitId);
		}

		/// <summary>
		/// Создает Storage Unit с таки параметрами как указано в dto.
		/// </summary>
		/// <param name="storageUnitDto">Dto параметры которые будут присвоены новому элементу хранения.</param>
		[HttpPost("createStorageUnit")]
		[Demand(DORSANEXPermission.ManageEnterpriseStructure)]
		public StorageUnitDto CreateStorageUnit([FromBody] StorageUnitDto storageUnitDto)
		{
			if (!ModelState.IsValid || storageUnitDto == null)
			{
				throw new ArgumentException(nameof(storageUnitDto));
			}

			// The new unit is read back by the id returned from Add.
			var storageUnitId = storageUnitService.Add(storageUnitDto);
			return storageUnitService.Get(storageUnitId);
		}
	    
		/// <summary>
		/// Обновляет Storage Unit с таки параметрами как указано в dto.
		/// </summary>
		/// <param name="storageUnitDto">Dto параметры которые будут присвоены новому элементу хранения.</param>
		[HttpPost("saveStorageUnit")]
		[Demand(DORSANEXPermission.ManageEnterpriseStructure)]
		public StorageUnitDto SaveStorageUnit([FromBody] StorageUnitDto storageUnitDto)
		{
			if (!ModelState.IsValid || storageUnitDto == null)
			{
				throw new ArgumentException(nameof(storageUnitDto));
			}

			// The unit is read back by the dto id after Edit, so the response shows what was
			// stored.
			storageUnitService.Edit(storageUnitDto);
			return storageUnitService.Get(storageUnitDto.Id);
		}
	    
		/// <summary>
		/// Удаляет Storage Unit.
		/// </summary>
		/// <param name="storageUnitId">Уникальный идентификатор Storage Unit.</param>
		[HttpGet("removeStorageUnit/{storageUnitId}")]
		[Demand(DORSANEXPermission.ManageEnterpriseStructure)]
		public void RemoveStorageUnit(long storageUnitId)
		{
			if (storageUnitId <= 0)
			{
				throw new ArgumentException(nameof(storageUnitId));
			}
			storageUnitService.Remove(storageUnitId);
		}

		/// <summary>
		/// Retrieves StorageLocation
		/// </summary>
		/// <param name="storageLocationId">StorageLocation Id</param>
		[HttpGet("getStorageLocation/{storageLocationId}")]
		[Demand(DORSANEXPermission.ViewEnterpriseStructure, DORSANEXPermission.ManageEnterpriseStructure)]
		public StorageLocationDto GetStorageLocation(long storageLocationId)
		{
			if (storageLocationId <= 0)
			{
				throw new ArgumentException(nameof(storageLocationId));
			}
			return storageLocationService.Get(storageLocationId);
		}

		/// <summary>
		/// Создает Storage Location с таки параметрами как указано в dto.
		/// </summary>
		/// <param name="storageLocationDto">Dto параметры которые будут присвоены новой локации хранения.</param>
		[HttpPost("createStorageLocation")]
		[Demand(DORSANEXPermission.ManageEnterpriseStructure)]
		public StorageLocationDto CreateStorageLocation([FromBody] StorageLocationDto storageLocationDto)
		{
			if (!ModelState.IsValid || storageLocationDto == null)
			{
				throw new ArgumentException(nameof(storageLocationDto));
			}

			// The new location is read back by the id returned from Add.
			var storageLocationId = storageLocationService.Add(storageLocationDto);
			return storageLocationService.Get(storageLocationId);
		}

		/// <summary>
		/// Обновляет Storage Location с таки параметрами как указано в dto.
		/// </summary>
		/// <param name="storageLocationDto">Dto параметры которые будут присвоены новой локации хранения.</param>
		[HttpPost("saveStorageLocation")]
		[Demand(DORSANEXPermission.ManageEnterpriseStructure)]
		public StorageLocationDto SaveStorageLocation([FromBody] StorageLocationDto storageLocationDto)
		{
			if (!ModelState.IsValid || storageLocationDto == null)
			{
				throw new ArgumentException(nameof(storageLocationDto));
			}

			// The location is read back by the dto id after Edit.
			storageLocationService.Edit(storageLocationDto);
			return storageLocationService.Get(storageLocationDto.Id);
		}

		/// <summary>
		/// Удаляет Storage Location.
		/// </summary>
		/// <param name="storageLocationId">Уникальный идентификатор Storage Location.</param>
		[HttpGet("removeStorageLocation/{storageLocationId}")]
		[Demand(DORSANEXPermission.ManageEnterpriseStructure)]
		public void RemoveStorageLocation(long storageLocationId)
		{
			if (storageLocationId <= 0)
			{
				throw new ArgumentException(nameof(storageLocationId));
			}
			storageLocationService.Remove(storageLocationId);
		}

		/// <summary>
		/// Loads every enterprise in the current session into memory, with no filter.
		/// </summary>
		private Enterprise[] GetEnterprises()
		{
			return dbContext.Session.Query.All<Enterprise>().ToArray();
		}

		/// <summary>
		/// Breadth-first search of the device tree from driverDevice for the first device whose
		/// class equals deviceClass and whose Identifier equals deviceNumber. Devices nearer the
		/// root are checked first, so a shallow match wins over a deeper one. Returns null when no
		/// device in the tree matches.
		/// </summary>
		private Device GetDriverDevice(Device driverDevice, DriverDeviceClass deviceClass, int deviceNumber)
		{
			var deviceQueue = new Queue<Device>();
			deviceQueue.Enqueue(driverDevice);
			while (deviceQueue.Count != 0)
			{
				var currentDevice = deviceQueue.Dequeue();
				if (currentDevice.Class.Equals(deviceClass) && currentDevice.Identifier == deviceNumber)
				{
					return currentDevice;
				}
				if (currentDevice.Children.Count > 0)
				{
					// Children are copied to a list before being queued, so queuing does not
					// enumerate the live collection.
					currentDevice.Children.ToList().ForEach(x => deviceQueue.Enqueue(x));
				}
			}
			return null;
		}

		/// <summary>
		/// All dependencies come in through the constructor. Read endpoints accept either of two
		/// permissions, while changing endpoints demand only the second one.
		/// </summary>
		public EnterpriseStructManagementController(IDatabaseContext dbContext, ServerManager serverManager, IDorsanexServerSettingsRestClient dorsanexServerSettingsRestClient,
		IEquipmentService equipmentService, IEquipmentDataService equipmentDataService, EquipmentModuleService equipmentModuleService,
		IDepartmentService departmentService, ISiteService siteService, IEnterpriseService enterpriseService, IEquipmentStaffService equipmentStaffService,
		IAvailabilitySettingsService availabilitySettingsService, IIndicatorDataService indicatorDataService, EnterpriseTreeFactory enterpriseTreeFactory, ILocalizationService<LocalizationResources> localizer,
        IStorageZoneService storageZoneService, IStorageUnitService storageUnitService, IStorageLocationService storageLocationService,
        IWorkCenterInfoRepository workCenterInfoRepository, IWorkCenterSettingsRepository workCenterSettingsRepository, IDriverStateFieldsRegistry driverStateFieldsRegistry, ICurrentUserProvider userProvider)
		{
		this.dbContext = dbContext;
		this.serverManager = serverManager;
		this.dorsanexServerSettingsRestClient = dorsanexServerSettingsRestClient;
		this.equipmentService = equipmentService;
		this.equipmentDataService = equipmentDataService;
		this.equipmentModuleService = equipmentModuleService;
		this.departmentService = departmentService;
        this.siteService = siteService;
		this.enterpriseService = enterpriseService;
		this.equipmentStaffService = equipmentStaffService;
		this.availabilitySettingsService = availabilitySettingsService;
	    this.indicatorDataService = indicatorDataService;
	    this.enterpriseTreeFactory = enterpriseTreeFactory;
	    this.localizer = localizer;
	    this.storageZoneService = storageZoneService;
	    this.storageUnitService = storageUnitService;
	    this.storageLocationService = storageLocationService;
	    this.workCenterInfoRepository = workCenterInfoRepository;
	    this.workCenterSettingsRepository = workCenterSettingsRepository;
        this.driverStateFieldsRegistry = driverStateFieldsRegistry;
        this.userProvider = userProvider;
		}
	}
}
