/*
 * Serves user administration over HTTP: reading users, creating, updating, activating,
 * deactivating and deleting accounts, saving memberships, logins, contacts and work-center
 * assignments, and answering grid queries for users, staff per equipment, signal handlers and VNC
 * staff. Most actions receive their collaborators per call through [FromServices] and forward to
 * them. The controller holds only the injected database context and a fixed field-name map. Write
 * actions reread the user by the returned id before responding, and deletions close the user's
 * shifts before dropping the account. Grid actions build an IQueryable and hand it with the
 * client's GridRequestOptions to ToGridRequestResult or GetCount.
 */
using System;
using System.Linq;
using DORSANEX.Core.DO.Context;
using DORSANEX.Core.Grid;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Lanlafen.Orm;
using Lanlafen.Aldelin.Host.Security;
using System.Collections.Generic;
using DORSANEX.Core.Security;
using DORSANEX.Core.Services;
using AutoMapper;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  /// <summary>
  /// The [controller] token resolves to User, so each action template is appended to api/User, for
  /// example api/User/5/get.
  /// </summary>
  [Route("api/[controller]")]
  public class UserController : Controller
  {
    /// <summary>
    /// Used directly only by the profile, signal-handler and VNC queries; every other action
    /// reaches data through injected services.
    /// </summary>
    private readonly IDatabaseContext dbContext;

    public UserController(IDatabaseContext dbContext)
    {
      this.dbContext = dbContext;
    }

    [Authorize]
    [HttpGet("{id}/get")]
    public UserViewModel Get(long id, [FromServices] UserRepository repository)
    {
      // Returns whatever the repository yields for the id; this action does no not-found handling
      // of its own.
      return repository.Get(id);
    }

    [Authorize]
    [HttpGet("list")]
    public IEnumerable<UserViewModel> GetList([FromServices] UserRepository repository)
    {
      // ToArray runs the repository query inside the action, so the list is fully loaded before
      // the response is serialized.
      return repository.Get().ToArray();
    }

    /// <summary>
    /// Создает учетные данные пользователя
    /// </summary>
    /// <response code="200">Пользователь создан</response>
    /// <response code="500">Произошла серверная ошибка</response>
    [Authorize]
    [HttpPost("create")]
    [Demand(SubjectPermission.CreateUser)]
    public UserModel Create([FromBody] DorsanexUserModel model, [FromServices] IUserStore userStore, [FromServices] ISecurityService securityService)
    {
      // CreateUser returns the new id, and the user is then reloaded from the store, so the
      // response reflects the stored entity rather than the posted model.
      var id = securityService.CreateUser(model);
      var user = userStore.GetUser<User>(id);
      return new UserModel(user);
    }

    /// <summary>
    /// Обновляет пользователя
    /// </summary>
    /// <response code="200">Пользователь обновлен</response>
    /// <response code="500">Произошла серверная ошибка</response>
    [Authorize]
    [HttpPost("update")]
    [Demand(SubjectPermission.EditUser)]
    public UserModel Update([FromBody] DorsanexUserModel model, [FromServices] IUserStore userStore, [FromServices] ISecurityService securityService)
    {
      // Same order as Create: update first, then reload by the id returned from UpdateUser to
      // build the response.
      var id = securityService.UpdateUser(model);
      var user = userStore.GetUser<User>(id);
      return new UserModel(user);
    }

    /// <summary>
    /// Активирует пользователя
    /// </summary>
    /// <response code="200">Пользователь активирован</response>
    /// <response code="404">Пользователь не найден</response>
    /// <response code="500">Произошла серверная ошибка</response>
    [Authorize]
    [HttpGet("{id}/activate")]
    [Demand(SubjectPermission.EditUser)]
    public void Activate(long id, [FromServices] ISecurityService securityService)
    {      
      securityService.ActivateUser(id);      
    }

    /// <summary>
    /// Деактивирует пользователя
    /// </summary>
    /// <response code="200">Пользователь деактивирован</response>
    /// <response code="404">Пользователь не найден</response>
    /// <response code="500">Произошла серверная ошибка</response>
    [Authorize]
    [HttpGet("{id}/deactivate")]
    [Demand(SubjectPermission.EditUser)]
    public void Deactivate(long id, [FromServices] ISecurityService securityService)
    {      
      securityService.DeactivateUser(id);      
    }

    /// <summary>
    /// Удаляет пользователя
    /// </summary>
    /// <response code="200">Пользователь успешно удален</response>
    /// <response code="404">Пользователь не найден, не доступен для текущего пользователя или не может быть удален</response>
    /// <response code="409">Пользователя нельзя удалять</response>
    /// <response code="500">Произошла серверная ошибка</response>
    [Authorize]
    [HttpPost("{id}/delete")]
    [Demand(SubjectPermission.DropUser)]
    public long Delete(long id, [FromServices] ICurrentUserProvider userProvider, [FromServices] IDateTimeOffsetProvider timeProvider, [FromServices] IPersonalShiftService personalShiftService, [FromServices] ISecurityService securityService)
    {
      // The acting user and a single timestamp are read before any change and passed to
      // CloseUserShifts together with the target id.
      var currentUserId = userProvider.GetCurrentUserId();
      var end = timeProvider.Now;
      // Shifts are closed before DropUser, so CloseUserShifts still runs against an account that
      // has not been dropped yet.
      personalShiftService.CloseUserShifts(id, currentUserId, end);
      securityService.DropUser(id);
      // Echoes the requested id rather than a value produced by the services.
      return id;
    }

    /// <summary>
    /// Активируем пользователей
    /// </summary>
    /// <response code="200">Пользователи успешно активированы</response>
    /// <response code="404">Пользователи не найдены, не доступны для текущего пользователя или не могут быть активированы</response>
    /// <response code="409">Пользователей нельзя активировать</response>
    /// <response code="500">Произошла серверная ошибка</response>
    [Authorize]
    [HttpPost("bulkActivate")]
    [Demand(SubjectPermission.EditUser)]
    public void BulkActivate([FromBody] long[] userIds, [FromServices] ISecurityService securityService)
    {
      // Ids are processed one call at a time. An empty array does nothing. If one call throws,
      // earlier ids stay activated and later ids are skipped.
      foreach (var userId in userIds)
        securityService.ActivateUser(userId);
    }

    /// <summary>
    /// Деактивируем пользователей
    /// </summary>
    /// <response code="200">Пользователи успешно деактивированы</response>
    /// <response code="404">Пользователи не найдены, не доступны для текущего пользователя или не могут быть деактивированы</response>
    /// <response code="409">Пользователей нельзя деактивировать</response>
    /// <response code="500">Произошла серверная ошибка</response>
    [Authorize]
    [HttpPost("bulkDeactivate")]
    [Demand(SubjectPermission.EditUser)]
    public void BulkDeactivate([FromBody] long[] userIds, [FromServices] ISecurityService securityService)
    {
      // Same per-id loop as BulkActivate, so a failure part way through leaves earlier users
      // deactivated.
      foreach (var userId in userIds)
        securityService.DeactivateUser(userId);
    }

    /// <summary>
    /// Удаляет пользователей
    /// </summary>
    /// <response code="200">Пользователи успешно удалены</response>
    /// <response code="404">Пользователи не найдены, не доступны для текущего пользователя или не могут быть удалены</response>
    /// <response code="409">Пользователей нельзя удалять</response>
    /// <response code="500">Произошла серверная ошибка</response>
    [Authorize]
    [HttpPost("bulkDelete")]
    [Demand(SubjectPermission.DropUser)]
    public void BulkDelete([FromBody] long[] userIds, [FromServices] ICurrentUserProvider userProvider, [FromServices] IDateTimeOffsetProvider timeProvider, [FromServices] IPersonalShiftService personalShiftService, [FromServices] ISecurityService securityService)
    {
      // The actor and time are read once for the whole batch; for ids [4, 9] both users get their
      // shifts closed with the same end value, then each is dropped in turn.
      var currentUserId = userProvider.GetCurrentUserId();
      var end = timeProvider.Now;
      foreach (var id in userIds)
      {        
        personalShiftService.CloseUserShifts(id, currentUserId, end);
        securityService.DropUser(id);
      }
    }

    [Authorize]
    [HttpPost("grid")]
    public GridRequestResult<UserGridModel> GetGrid([FromBody] GridRequestOptions gridRequestOptions, [FromServices] IUserStore userStore, [FromServices] UserGridMapper userGridMapper, bool? includeDeleted = false)
    {
      var mapper = userGridMapper;
      // includeDeleted is nullable, and comparing it with true turns both null and false into
      // false, so deleted users appear only on an explicit true. The mapper projects the store
      // query before the grid options are applied.
      return mapper.MapQuery(userStore.GetUsersQuery<DorsanexUser>(includeDeleted == true)).ToGridRequestResult(gridRequestOptions);
    }

    [Authorize]
    [HttpGet("{id}/userInfo")]
    public UserInfo GetUserInfo(long id, [FromServices] IUserStore userStore, bool? includeDeleted)
    {
      // As in GetGrid, a missing includeDeleted counts as false.
      return userStore.GetUserInfo(id, includeDeleted == true, null);
    }

    [AllowAnonymous]
    [HttpGet("loggedIn")]
    public bool LoggedIn([FromServices] IUserStore userStore)
    {
      // The action allows anonymous callers. It returns false when there is no SID or when the
      // store cannot resolve it, and the resolved user info is discarded.
      var sid = this.HttpContext?.GetUserSID();
      if (sid != null && userStore.TryGetUserInfoBySid(sid, out _))
        return true;

      return false;
    }
    
    /// <summary>
    /// Сохраняет связки пользователя
    /// </summary>
    /// <response code="200">Связки сохранены</response>
    /// <response code="404">Пользователь, участники или связки пользователя не найдены</response>
    /// <response code="500">Произошла серверная ошибка</response>
    [HttpPost("{id}/saveMemberships")]
    [Demand(SubjectPermission.Inheritance)]
    [Authorize]
    public void SaveMemberships(long id, [FromBody] ChangeItems changeItems, [FromServices] ISecurityManagmentService securityManagmentService)
    {
      // Passes the whole change set to SubjectInheritance for the user in the route.
      securityManagmentService.SubjectInheritance(id, changeItems);
    }

    [HttpPost("{id}/saveLogins")]
    [Demand(SubjectPermission.EditUser)]
    [Authorize]
    public void SaveLogins(long id, [FromBody] UserLoginsInputModel model, [FromServices] ISecurityManagmentService securityManagmentService)
    {
      // All four login kinds from the body go to the service in one call.
      securityManagmentService.ChangeLogins(
        id,
        model.Forms,
        model.Barcodes,
        model.WinLogins,
        model.ApplicationLogins
      );
    }

    [HttpPost("{id}/saveContacts")]
    [Authorize]
    public void SaveContacts(long id, [FromBody] ChangesStateModel<ContactModel> model, [FromServices] ISecurityManagmentService securityManagmentService)
    {
      securityManagmentService.ChangeContacts(id, model);
    }

    [HttpPost("{id}/saveWorkCenters")]
    [Authorize]
    [Demand(DORSANEXPermission.ManageEnterpriseStructure, SubjectPermission.EditUser)]
    public void SaveWorkCenters(long id, [FromBody] EquipmentStaffAssignmentModel[] models, [FromServices] IEquipmentStaffService equipmentStaffService)
    {
      foreach (var model in models)
      {
        // Each posted assignment is stamped with the route id, overwriting any StaffId sent in the
        // body, so every model refers to the user in the URL before ReassignStaff runs.
        model.StaffId = id;
      }
      equipmentStaffService.ReassignStaff(id, models);
    }

    #region Profile

    [Authorize]
    [HttpGet("{id}/extension")]
    public UserExtensionDto GetExtension(long id)
    {
      // The projection is part of the query and reads the provider name through the
      // IdentityProvider navigation. The result is null when the user has no extension. With
      // several extensions, FirstOrDefault returns one without any ordering.
      return dbContext.Session.Query.All<UserExtension>()
        .Where(x => x.User.Id == id)
        .Select(x => new UserExtensionDto
        {
          Id = x.Id,
          ExternalIdentifier = x.ExternalIdentifier,
          IdentityProviderName = x.IdentityProvider.Name,
          UserName = x.UserName,
          LastModified = x.LastModified,
          Created = x.Created
        })
        .FirstOrDefault();
    }

    #endregion

    #region grid for staff
    [Authorize]
    [HttpGet("getUserGridRecord/{userId}")]
    public DorsanexUserModel GetUserGridRecord (long userId, [FromServices] ISecurityDataService securityDataService)
    {   
      return securityDataService.Get<DorsanexUserModel>(userId);
    }
    
    /// <summary>
    /// Passed to ToGridRequestResult for the staff grid. Names found in the map are swapped for
    /// their mapped form, for example staff.name becomes Staff.Name, and any other name is returned
    /// unchanged.
    /// </summary>
    private string StaffGridRecordRenamer(string fieldName)
    {     
      if (!staffGridRenamer.TryGetValue(fieldName, out var value))
        return fieldName;
      return value;
    }

    /// <summary>
    /// Lookups use the default string comparer, so keys match only with exactly this casing.
    /// </summary>
    private readonly Dictionary<string, string> staffGridRenamer = new() 
    { 
      {"staff.personnelNumber","Staff.PersonnelNumber" },
      {"staff.name","Staff.Name" },
      {"staff.firstName","Staff.FirstName" },
      {"staff.patronymic","Staff.Patronymic" },
      {"staff.surname","Staff.Surname" },
      {"staff.position","Staff.Position" }
    };

    [Authorize]
    [HttpPost("getAllUsersGridRecords")]
    public GridRequestResult<DorsanexUserModel> GetAllUsersGridRecords([FromBody] GridRequestOptions gridOptions, [FromServices] ISecurityDataService securityDataService)
    {
      // ToList loads every record from the data service first, so the grid options are then
      // applied in memory through AsQueryable, not by the data source.
      return securityDataService.Get<DorsanexUserModel>().ToList()
        .AsQueryable()
        .ToGridRequestResult(gridOptions);      
    }

    [Authorize]
    [HttpPost("getAllUsersGridRecordsTotalCount")]
    public int GetAllUsersGridRecordsTotalCount([FromBody] GridRequestOptions gridOptions, [FromServices] IUserStore userStore)
    {
      // Counts through the store's user query with no includeDeleted argument, not through the
      // data service that supplies the records action.
      return userStore.GetUsersQuery<DorsanexUser>().GetCount(gridOptions);
    }
    
    [Authorize]
    [HttpPost("getDistinctStaffForEquipmentsGridRecords/{role}")]
    public GridRequestResult<StaffDto> GetDistinctStaffForEquipmentsGridRecords(
      EquipmentStaffRole role,
      [FromBody]EquipmentIdsAndGridOptions equipmentIdsAndGridOptions,
      [FromServices] IEquipmentStaffService equipmentStaffService)
    {
      // Starts from all staff assignments for the role in the route.
      var query = equipmentStaffService.Get(role);
      //если equipmentIds передан, тогда берем по оборудованию
      if(equipmentIdsAndGridOptions.EquipmentIds != null && equipmentIdsAndGridOptions.EquipmentIds.Any())
      {
        // A null or empty id list skips this filter and keeps every assignment for the role.
        query = query.Where(c => equipmentIdsAndGridOptions.EquipmentIds.Contains(c.Equipment.Id));
      }
      //получаем list без повторений
      return query.Select(c => c.Staff).Distinct()
        .ToGridRequestResult(equipmentIdsAndGridOptions.GridOptions, StaffGridRecordRenamer);
    }
 
    [Authorize]
    [HttpPost("getUsersForSignalGridRecords/{signalHandlerId}")]
    public GridRequestResult<DorsanexUserModel> GetUsersForSignalGridRecords(long signalHandlerId,[FromBody] GridRequestOptions gridOptions, [FromServices] IUserMapper userMapper, [FromServices] IUserStore userStore)
    {
      // Single loads the handler by id. Its Users collection is cast to IQueryable and joined on
      // entity identity with the store's user query, so only users that query returns are kept.
      // userMapper then converts each one into a DorsanexUserModel.
      var signalHandler = dbContext.Session.Query.Single<NotificationSignalHandler>(signalHandlerId);
      var userQuery = ((IQueryable<User>)signalHandler.Users)
        .Join(userStore.GetUsersQuery<User>(), (x) => x, (y) => y, (x, y) => x)
        .ToGridRequestResult(gridOptions, userMapper.Map<DorsanexUserModel>);
      return userQuery;
    }    

    #endregion

    #region grid for vncUsers for Equipment

    /// <summary>
    /// All VNC staff rows for one equipment; both the projection and the grid actions build on this
    /// query.
    /// </summary>
    private IQueryable<VncStaff> GetVncUserQuery(long equipmentId) => 
      dbContext.Session.Query.All<VncStaff>()
          .Where(c => c.Equipment.Id == equipmentId);

    /// <summary>
    /// Id is the staff member's id, while VncUserId is the VncStaff row id. IsSystemUser is true
    /// when the staff SID equals User.SystemUser.
    /// </summary>
    private IQueryable<VncUserGridModel> GetVncUserGridModelQuery(long equipmentId)
    {
      return GetVncUserQuery(equipmentId)
        .Select(c => new VncUserGridModel()
        {
          Id = c.Staff.Id, 
          DisplayName = c.Staff.DisplayName,
          Name = c.Staff.Name,
          Surname = c.Staff.Surname,
          Patronymic = c.Staff.Patronymic,
          Language = c.Staff.Language,
          PersonnelNumber = c.Staff.PersonnelNumber,
          PositionId = c.Staff.Position.Id,
          PositionName= c.Staff.Position.Name,
          IsSystemUser = c.Staff.SID == Lanlafen.Aldelin.Host.Security.User.SystemUser,
          VncUserId = c.Id, 
          AllowControl = c.AllowControl
        });
    }

    [Authorize]
    [HttpGet("getVncUserGridRecord/{vncUserId}")]
    public VncUserGridModel GetVncUserGridRecord(long vncUserId)
    {      
      // Loads the row by id and lets the model constructor fill it, rather than using the grid
      // projection.
      return new VncUserGridModel(dbContext.Session.Query.Single<VncStaff>(vncUserId));
    }

    [Authorize]
    [HttpPost("getVncUsersForEquipmentGridRecords/{equipmentId}")]
    public GridRequestResult<VncUserGridModel> GetVncUsersForEquipmentGridRecords(long equipmentId, [FromBody] GridRequestOptions gridOptions)
    {
      // Records and the count below use the same projection, so the total matches the rows the
      // grid filters.
      return GetVncUserGridModelQuery(equipmentId).ToGridRequestResult(gridOptions);
    }

    [Authorize]
    [HttpPost("getVncUsersForEquipmentGridRecordsTotalCount/{equipmentId}")]
    public int GetVncUsersForEquipmentGridRecordsTotalCount(long equipmentId, [FromBody] GridRequestOptions gridOptions)
    {
      return GetVncUserGridModelQuery(equipmentId).GetCount(gridOptions);
    }
    #endregion
  }
}
