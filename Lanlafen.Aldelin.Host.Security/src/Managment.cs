using DORSANEX.Audit.Common;
using DORSANEX.Core.Localization;
using DORSANEX.Core.Grid;
using DORSANEX.Core.Security;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Claims;
using Lanlafen.Aldelin.Host.Base;
using Lanlafen.Orm;

namespace Lanlafen.Aldelin.Host.Security
{
	/// <summary>
	/// Provides method of security management such as users, logins and contacts managment.
	/// </summary>
	[Authorize]
	[Route("api/[controller]")]    
	public class SecurityManagmentController: Controller
	{
		/// <summary>
		/// Dependencies are injected by the host; only localizer and securityService are
		/// null-checked here, the others are stored as given.
		/// </summary>
		private readonly IUserStore userStore;
		private readonly ISecurityService securityService;
		private readonly ISecurityManagmentService securityManagementService;
		private readonly ISecurityDataService securityDataService;
		private readonly IStringPasswordValidator passwordValidator;
		private readonly ILocalizationService<LocalizationResources> localizer;
		private readonly IPermissionService permissionService;
		private readonly ISecurityPermissionService securityPermissionService;

		/// <summary>
		/// Initialize managment service
		/// </summary>
		/// <param name="userStore">Store to manage users</param>
		/// <param name="securityService">Service to add login when new users created.</param>
		/// <param name="securityManagementService">Security management service.</param>
		/// <param name="securityDataService">Service to manage contact security objects.</param>
		/// <param name="passwordValidator">Service to validate password.</param>
		public SecurityManagmentController(
			ILocalizationService<LocalizationResources> localizer,
			IUserStore userStore, 
			ISecurityService securityService,
			ISecurityManagmentService securityManagementService,
			ISecurityDataService securityDataService,
			IStringPasswordValidator passwordValidator,
			IPermissionService permissionService,
			ISecurityPermissionService securityPermissionService
			)
		{
			this.localizer = localizer ?? throw new ArgumentNullException(nameof(localizer));
			this.userStore = userStore;
			// Every login and group change below goes through securityService, so a null here
			// fails at construction rather than on the first request.
			this.securityService = securityService ?? throw new ArgumentNullException("securityService");
			this.securityManagementService = securityManagementService;
			this.securityDataService = securityDataService;
			this.passwordValidator = passwordValidator;
			this.permissionService = permissionService;
			this.securityPermissionService = securityPermissionService;
		}        

		#region Group methods

		/// <summary>
		/// Change group member and memberOf group inheritance,
		/// </summary>
		/// <param name="groupId">Group Identifier</param>
		/// <param name="groupPermissionModel">New group inheritance lists</param>
		/// <returns></returns>
		[HttpPost("groupInheritance/{groupId}")]
		[Demand(SubjectPermission.Inheritance, new string[] { })]
		public SelectItem GroupInheritance(long groupId, [FromBody] GroupPermissionModel groupPermissionModel)
		{
			// Query.Single throws when no group has this id, so an unknown group fails before any
			// membership is touched.
			var group = Query.Single<Group>(groupId);
            // A null model or null lists are skipped, so an empty body only echoes the group back.
            if (groupPermissionModel != null)
            {
                if (groupPermissionModel.Memebers != null)
                {
                    if (groupPermissionModel.Memebers.Added != null)
                    {
                        // Each id is resolved separately; a missing subject throws partway, after
                        // earlier includes in this loop have been applied.
                        foreach (var subjectId in groupPermissionModel.Memebers.Added)
                        {
                            securityService.Include(Query.Single<Subject>(subjectId), group);
                        }
                    }

                    // Removals run after additions, so an id present in both lists ends up
                    // excluded.
                    if (groupPermissionModel.Memebers.Removed != null)
                    {
                        foreach (var subjectId in groupPermissionModel.Memebers.Removed)
                        {
                            securityService.Exclude(Query.Single<Subject>(subjectId), group);
                        }
                    }
                }

                // MemberOf is the reverse direction: this group is included into or excluded from
                // the listed parent groups.
                if (groupPermissionModel.MemberOf != null)
                {
                    if (groupPermissionModel.MemberOf.Added != null)
                    {
                        foreach (var groupId2 in groupPermissionModel.MemberOf.Added)
                        {
                            securityService.Include(group, Query.Single<Group>(groupId2));
                        }
                    }

                    if (groupPermissionModel.MemberOf.Removed != null)
                    {
                        foreach (var groupId2 in groupPermissionModel.MemberOf.Removed)
                        {
                            securityService.Exclude(group, Query.Single<Group>(groupId2));
                        }
                    }
                }
            }

            // The group is returned as a select item so the caller can refresh its label after the
            // change.
            return new SelectItem { Id = group.Id, Name = group.DisplayName };
		}

		#endregion

		#region

		/// <summary>
		/// Can current user view or edit permissions
		/// </summary>
		/// <returns></returns>
		[HttpGet("canUserViewOrManage")]
		public bool CanUserViewOrManage()
		{			
			// Any one of the four permissions is enough; the first one is also the primary
			// permission on the user endpoints below.
			return securityPermissionService.IsSubjectHasPermission(ControllerContext.HttpContext, SubjectPermission.ViewSecurity)
				|| securityPermissionService.IsSubjectHasPermission(ControllerContext.HttpContext, SubjectPermission.CreateUser)
				|| securityPermissionService.IsSubjectHasPermission(ControllerContext.HttpContext, SubjectPermission.EditUser)
				|| securityPermissionService.IsSubjectHasPermission(ControllerContext.HttpContext, SubjectPermission.DropUser);			
		}

		/// <summary>
		/// Can current user view or edit groups
		/// </summary>
		/// <returns></returns>
		[HttpGet("canGroupViewOrManage")]
		public bool CanGroupViewOrManage()
		{			
			// Same pattern as for users: the shared first permission or any of the three
			// group-specific ones grants access.
			return securityPermissionService.IsSubjectHasPermission(ControllerContext.HttpContext, SubjectPermission.ViewSecurity)
				|| securityPermissionService.IsSubjectHasPermission(ControllerContext.HttpContext, SubjectPermission.CreateGroup)
				|| securityPermissionService.IsSubjectHasPermission(ControllerContext.HttpContext, SubjectPermission.EditGroup)
				|| securityPermissionService.IsSubjectHasPermission(ControllerContext.HttpContext, SubjectPermission.DropGroup);
		}

		/// <summary>
		/// Can current user view or edit permissions
		/// </summary>
		/// <returns></returns>
		[HttpGet("canPermissionViewOrManage")]
		public bool CanPermissionViewOrManage()
		{
			// The guid is written in mixed case; it is passed on as written.
			return securityPermissionService.IsSubjectHasPermission(ControllerContext.HttpContext, SubjectPermission.ViewSecurity)
				|| securityPermissionService.IsSubjectHasPermission(ControllerContext.HttpContext, SubjectPermission.GrantRevoke);
		}

		#endregion
		#region Login methods

		/// <summary>
		/// Get Login Options.
		/// </summary>
		/// <returns>Login options for creating and search</returns>
		[HttpGet("getLoginOptions")]
		public LoginOptions GetLoginOptions()
		{
			return securityService.GetLoginOptions();
		}

		/// <summary>
		/// Get all user logins
		/// </summary>
		/// <param name="subjectId">Subject Identifier</param>
		/// <param name="gridOptions">Options for extjs grid</param>
		/// <returns>List <see cref="E:Lanlafen.Aldelin.Host.Security.UserLoginModel"/></returns>
		[HttpPost("loginRecords/{subjectId}")]
		[Demand(SubjectPermission.ViewSecurity, new[] { SubjectPermission.CreateUser, SubjectPermission.EditUser, SubjectPermission.DropUser })]
		public ActionResult LoginRecords(long subjectId, [FromBody] GridRequestOptions gridOptions)
		{
			// The full login set is loaded first and paging, sorting and filtering are applied by
			// the grid processor.
			var logins = securityManagementService.GetLogins(subjectId);

			var result = GridRequestProcessor.ToGridRequestResult(logins, gridOptions);
			return new ObjectResult(result);
		}


        /// <summary>
        /// Get logins count.
        /// </summary>
        /// <param name="subjectId">User Identifier.</param>
        /// <param name="gridOptions">Grid options <see cref="T:DORSANEX.Core.Grid.GridRequestOptions"/></param>
        /// <returns>Count.</returns>
        [HttpPost("loginCount/{subjectId}")]
		[Demand(SubjectPermission.ViewSecurity, new[] { SubjectPermission.CreateUser, SubjectPermission.EditUser, SubjectPermission.DropUser })]
		public int LoginCount(long subjectId, [FromBody] GridRequestOptions gridOptions)
		{
            // Counting uses the user's Logins collection rather than GetLogins, so the count and
            // the record list come from different sources.
            var user = userStore.GetUser<User>(subjectId, false);            
            return GridRequestProcessor.GetCount<Login>(user.Logins, gridOptions);
		}

		/// <summary>
		/// Session database login.
		/// </summary>
		/// <param name="loginId">Login ID</param>
		/// <returns><see cref="E:Lanlafen.Aldelin.Host.Security.UserLoginModel"/></returns>
		[HttpGet("loginGet/{loginId}")]
		[Demand(SubjectPermission.ViewSecurity, new[] { SubjectPermission.CreateUser, SubjectPermission.EditUser, SubjectPermission.DropUser })]
		public UserLoginModel LoginGet(long loginId)
		{
			var login = Query.Single<Login>(loginId);
			return UserLoginModel.Get(login);
		}

		/// <summary>
		/// Check user name.
		/// </summary>
		/// <param name="login">User name.</param>
		/// <returns>true if user name is avialible</returns>
		[HttpPost("validateLogin")]
		[Demand(SubjectPermission.ViewSecurity, new[] { SubjectPermission.CreateUser, SubjectPermission.EditUser, SubjectPermission.DropUser })]
		public ActionResult ValidateLogin([FromBody] string login)
		{
			// Validation reports failure by throwing; reaching the next line means the name was
			// accepted.
			securityManagementService.ValidateFormLogin(login);
			return new ObjectResult(true) { StatusCode = 200 };
		}

		/// <summary>
		/// Check password policy 
		/// </summary>
		/// <param name="newPassword">New password value.</param>
		/// <returns>true if password valid.</returns>
		[HttpPost("validatePassword")]
		[Demand(SubjectPermission.ViewSecurity, new[] { SubjectPermission.CreateUser, SubjectPermission.EditUser, SubjectPermission.DropUser })]
		public ActionResult ValidatePassword([FromBody] string newPassword)
		{
			var result = passwordValidator.Validate(newPassword);
			// All policy errors are joined with newlines into a single exception message.
			if(!result.Succeeded)
				throw new PasswordValidationFailException(string.Join(Environment.NewLine, result.Errors.Select(e => e)));
			return new ObjectResult(true) { StatusCode = 200 };
		}


		/// <summary>
		/// Create new login password.
		/// </summary>
		/// <param name="loginId">Login ID.</param>	
		/// <param name="newPassword">New password.</param>
		[HttpPost("loginCreatePassword/{loginId}")]
		[Demand(SubjectPermission.SetUserPassword, new string[] { })]
		public ActionResult LoginCreatePassword(long loginId, [FromBody] string newPassword)
		{
			// Same operation as LoginSetPassword, exposed under its own route with the same
			// permission.
			return LoginSetPassword(loginId, newPassword);
		}


		/// <summary>
		/// Set new user password.
		/// </summary>
		/// <param name="loginId">Login ID.</param>
		/// <param name="newPassword">New password plain text.</param>
		[HttpPost("loginSetPassword/{loginId}")]
		[Demand(SubjectPermission.SetUserPassword, new string[] { })]
		public ActionResult LoginSetPassword(long loginId, [FromBody] string newPassword)
		{
			securityManagementService.UpdatePassword(loginId, newPassword);
			return new ObjectResult(localizer.Translate("strPasswordChanged")) { StatusCode = 200 };
		}

		/// <summary>
		/// Add new database login to user.
		/// </summary>
		/// <param name="subjectId">User ID.</param>
		/// <param name="formLoginModel">Form login model.</param>
		/// <returns>New login ID.</returns>
		[HttpPut("createUserLoginFormAdd/{subjectId}")]
		[Demand(SubjectPermission.CreateUser, new string[] { })]
		public long CreateUserLoginFormAdd(long subjectId, [FromBody] FormLoginModel formLoginModel)
		{
			// Delegates to LoginFormAdd, so callers with either permission reach the same creation
			// logic.
			return LoginFormAdd(subjectId, formLoginModel);
		}


        /// <summary>
        /// Add new database login.
        /// </summary>
        /// <param name="subjectId">User ID.</param>
        /// <param name="formLoginModel">Form login model.</param>
        /// <returns>New login ID.</returns>
        [HttpPut("loginFormAdd/{subjectId}")]
		[Demand(SubjectPermission.EditUser, new string[] { })]
		public long LoginFormAdd(long subjectId, [FromBody] FormLoginModel formLoginModel)
		{
			var loginModel = securityManagementService.AddFormLogin(subjectId, formLoginModel);
			return loginModel.Id;
		}
		

		/// <summary>
		/// Update existed database login.
		/// </summary>
		/// <param name="formLoginModel">User plaint login model.</param>
		/// <returns>Updated login model.</returns>
		[HttpPost("loginFormEdit")]
		[Demand(SubjectPermission.EditUser, new string[] { })]
		public UserLoginModel LoginFormEdit([FromBody] FormLoginModel formLoginModel)
		{
			var loginModel = securityManagementService.UpdateFormLogin(formLoginModel);
			return loginModel;
		}

		/// <summary>
		/// Remove single login.
		/// </summary>
		/// <param name="loginId">login ID.</param>
		/// <returns>Login ID.</returns>
		[Demand(SubjectPermission.EditUser, new string[] { })]
		[HttpDelete("loginDrop/{loginId}")]
		public long LoginDrop(long loginId)
		{
			securityManagementService.RemoveLogin(loginId);
			return loginId;
		}

		/// <summary>
		/// Add Windows login to the user.
		/// </summary>	
		/// <param name="userId">User Id.</param>
		/// <param name="sid">Windows user SID.</param>
		/// <returns><see cref="T:Lanlafen.Aldelin.Host.Security.UserLoginModel"/>.</returns>
		[Demand(SubjectPermission.CreateUser, new string[] { })]
		[HttpGet("createUserLoginWindowsAdd/{userId}/{sid}")]
		public ActionResult CreateUserLoginWindowsAdd(long userId, string sid)
		{
			// Delegates to LoginWindowsAdd under a different permission.
			return LoginWindowsAdd(userId, sid);
		}

		/// <summary>
		/// Add Windows login to the user.
		/// </summary>	
		/// <param name="userId">User Id.</param>
		/// <param name="sid">Windows user SID.</param>
		/// <returns><see cref="T:Lanlafen.Aldelin.Host.Security.UserLoginModel"/>.</returns>
		[Demand(SubjectPermission.EditUser, new string[] { })]
		[HttpGet("loginWindowsAdd/{userId}/{sid}")]
		public ActionResult LoginWindowsAdd(long userId, string sid)
		{
            var userLoginModel = securityManagementService.AddActiveDirectoryLogin(userId, sid);
            return new ObjectResult(userLoginModel);
		}

		/// <summary>
		/// Get user by Windows login.
		/// </summary>
		/// <param name="sid">Windows user SID.</param>
		/// <returns>Existed user name if login exists.</returns>
		[Demand(SubjectPermission.EditUser, new string[] { })]
		[HttpGet("getUserByWindowsLogin/{sid}")]
		public string GetUserByWindowsLogin(string sid)
		{
			var user = securityDataService.GetWindowsLoginByUserSid(sid);
			// An unknown SID, or a login with no user, yields an empty string instead of null.
			return user?.User?.DisplayName ?? string.Empty;
		}

		/// <summary>
		/// Add barcode login.
		/// </summary>
		/// <param name="subjectId">User Id	.</param>
		/// <param name="model">login data.</param>
		/// <returns><see cref="E:Lanlafen.Aldelin.Host.Security.BarcodeLoginModel"/>.</returns>
		[HttpPost("createUserLoginBarcodeAdd/{subjectId}")]
		[Demand(SubjectPermission.CreateUser, new string[] { })]
		public ActionResult CreateUserLoginBarcodeAdd(long subjectId, [FromBody] BarcodeLoginModel model)
		{
			// Delegates to LoginBarcodeAdd, so the conflict handling below also applies here.
			return LoginBarcodeAdd(subjectId, model);
		}

		/// <summary>
		/// Add barcode login.
		/// </summary>
		/// <param name="subjectId">User Id	.</param>
		/// <param name="model">login data.</param>
		/// <returns><see cref="E:Lanlafen.Aldelin.Host.Security.BarcodeLoginModel"/></returns>
		[HttpPost("loginBarcodeAdd/{subjectId}")]
		[Demand(SubjectPermission.EditUser, new string[] { })]
		public ActionResult LoginBarcodeAdd(long subjectId, [FromBody] BarcodeLoginModel model)
		{
			try
			{
                // A barcode already taken surfaces as BarcodeConflictException and is turned into
                // a 409 response carrying the message.
                var barcodeLoginModel = securityManagementService.AddBarcodeLogin(subjectId, model);
				return Ok(barcodeLoginModel.Id);
			}
			catch (BarcodeConflictException exception)
			{
				return Base.RequestHelper.CreateResponse(Request, System.Net.HttpStatusCode.Conflict, exception.Message);
			}
		}

		/// <summary>
		/// Update barcode login.
		/// </summary>
		/// <param name="subjectId">User Id	.</param>
		/// <param name="model">login data.</param>
		/// <returns><see cref="E:Lanlafen.Aldelin.Host.Security.BarcodeLoginModel"/></returns>
		[HttpPut("loginBarcodeEdit/{subjectId}")]
		[Demand(SubjectPermission.EditUser, new string[] { })]
		public ActionResult LoginBarcodeEdit(long subjectId, [FromBody] BarcodeLoginModel model)
		{
            // subjectId from the route is not used; the model alone identifies the login to
            // update.
            var barcodeModel = securityManagementService.UpdateBarcodeLogin(model);
            return Ok(barcodeModel);
		}

		#endregion
		#region  Windows users
		/// <summary>
		/// Get all windows users
		/// </summary>
		/// <param name="gridOptions">Options for extjs grid</param>
		/// <returns>List of Windows users.</returns>
		[Demand(SubjectPermission.EditUser, new[] { SubjectPermission.CreateUser, SubjectPermission.ViewSecurity })]
		[HttpPost("getWindowsUsersRecors")]
		public ActionResult GetWindowsUsers([FromBody] GridRequestOptions gridOptions)
		{
            // Call data service service
            var result = securityDataService.GetActiveDirectoryUserList();
			// The directory user list is materialised and then paged in memory by the grid
			// options.
			return new ObjectResult(result.AsQueryable().ToGridRequestResult(gridOptions));
		}

		/// <summary>
		/// Get Windows user by SID.
		/// </summary>
		/// <param name="sid">Windows user SID.</param>
		/// <returns>Windows user.</returns>
		[Demand(SubjectPermission.EditUser, new[] { SubjectPermission.CreateUser, SubjectPermission.ViewSecurity })]
		[HttpGet("getWindowsUser/{sid}")]
		public ActiveDirectoryUser GetWindowsUser(string sid)
		{
            // Call data service service
            return securityDataService.GetActiveDirectoryUser(sid);
		}

		/// <summary>
		/// Get Windows users count.
		/// </summary>
		/// <param name="gridOptions">Grid options <see cref="T:DORSANEX.Core.Grid.GridRequestOptions"/></param>
		/// <returns>Count.</returns>
		[Demand(SubjectPermission.EditUser, new string[] { })]
		[HttpPost("getWindowsUsersCount")]
		public int GetWindowsUsersCount([FromBody] GridRequestOptions gridOptions)
		{
			// Call data service service
			var result = securityDataService.GetActiveDirectoryUserList();
			// The list is fetched again for counting, so it can differ from the list returned by
			// the records call.
			return result.AsQueryable().GetCount(gridOptions);
		}
		#endregion
		#region Contact

		/// <summary>
		///  Query user contacts.
		/// </summary>
		/// <param name="userId">User ID.</param>
		/// <param name="gridOptions">Grid options <see cref="T:DORSANEX.Core.Grid.GridRequestOptions"/>.</param>
		/// <returns>List all contacts for the selected user.</returns>
		[HttpPost("contactRecords/{userId}")]
		[Demand(SubjectPermission.ViewSecurity, new[] { SubjectPermission.CreateUser, SubjectPermission.EditUser, SubjectPermission.DropUser })]
		public ActionResult ContactRecords(long userId, [FromBody] GridRequestOptions gridOptions)
		{
			// Paging and filtering are applied to the contact list after it is loaded.
			var contactModels = securityDataService.GetUserContacts(userId);

			var result = GridRequestProcessor.ToGridRequestResult(contactModels, gridOptions);
			return new ObjectResult(result) ;
		}

		/// <summary>
		/// Get user contacts count.
		/// </summary>
		/// <param name="userId">User Identifier.</param>
		/// <param name="gridOptions">Grid options <see cref="T:DORSANEX.Core.Grid.GridRequestOptions"/>.</param>
		/// <returns>Count</returns>
		[HttpPost("contactCount/{userId}")]
		[Demand(SubjectPermission.ViewSecurity, new[] { SubjectPermission.CreateUser, SubjectPermission.EditUser, SubjectPermission.DropUser })]
		public int ContactCount(long userId, [FromBody] GridRequestOptions gridOptions)
		{
			var contactModels = securityDataService.GetUserContacts(userId);
			return contactModels.GetCount(gridOptions);
		}


		/// <summary>
		/// Add new user contact.
		/// </summary>
		/// <param name="userId">User Identifier.</param>
		/// <param name="contactModel">Contact data.</param>
		/// <returns>New created user contact.</returns>
		[HttpPut("contactAdd/{userId}")]
		[Demand(SubjectPermission.EditUser, new[] { SubjectPermission.CreateUser })]
		public long ContactAdd(long userId, [FromBody] ContactModel contactModel)
		{
			var model = securityManagementService.AddContact(userId, contactModel);
			return model.Id;
		}

		/// <summary>
		/// Edit user contact.
		/// </summary>
		/// <returns>Contact ID.</returns>
		/// <param name="contactModel">Contact data.</param>
		[HttpPost("contactEdit")]
		[Demand(SubjectPermission.EditUser, new string[] { })]
		public long ContactEdit([FromBody] ContactModel contactModel)
		{
			var model = securityManagementService.UpdateContact(contactModel);
			return model.Id;
		}


		/// <summary>
		/// Drop contact
		/// </summary>
		/// <param name="contactId">Contact ID.</param>
		/// <returns>Contact Id.</returns>
		[Demand(SubjectPermission.EditUser, new string[] { })]
		[HttpDelete("contactDrop/{contactId}")]
		public long ContactDrop(long contactId)
		{
			securityManagementService.RemoveContact(contactId);
			return contactId;
		}
		#endregion
	}

    /// <summary>
    /// Security wrapper extension.
    /// </summary>
    public static class SecurityWrapperExtensions
    {
        /// <summary>
        /// Get group model by group id.
        /// </summary>
        /// <param name="securityWrapper">Security wrapper.</param>
        /// <param name="groupId">Group ID.</param>
        /// <returns>List of <see cref="T:Lanlafen.Aldelin.Host.Security.PermissionModel"/>.</returns>
        public static List<PermissionModel> GetGroupModels(this ISecurityWrapper securityWrapper, long groupId)
        {
            // Permission ids come from the group settings; only stored permissions whose PID is
            // among them are loaded.
            var groupContext = securityWrapper.GetGroup(groupId);
            var ids = groupContext.Permissions.Select(v => v.PermissionId).ToArray();
            // The join runs in memory after ToList, pairing each stored permission with its
            // settings entry, and the result is sorted by the settings name.
            return Query.All<PermissionBase>().Where(pb => ids.Contains(pb.PID)).ToList()
                .Join(groupContext.Permissions, p => p.PID, pc => pc.PermissionId, (Permission, Context) => new { Permission, Context })
                .OrderBy(p => p.Context.Name)
                .Select(p => PermissionModel.GetByPermission(p.Permission, p.Context.Name, p.Context.Validation)).ToList();
        }

        /// <summary>
        /// Get permission context by permission ID.
        /// </summary>
        /// <param name="securityWrapper">Security wrapper.</param>
        /// <param name="pid">Permission ID.</param>
        /// <returns>Contex <see cref="T:Lanlafen.Aldelin.Host.Base.SecurityServiceSettingsContext"/>.</returns>
        public static SecurityServiceSettingsContext GetPermissionContext(this ISecurityWrapper securityWrapper, string pid)
        {
            // SingleOrDefault throws if the same permission id appears in more than one group and
            // returns null if it is in none.
            return securityWrapper.GetGroups().SelectMany(v => v.Permissions).SingleOrDefault(p => p.PermissionId == pid);
        }

        /// <summary>
        /// Get permission name by permission ID.
        /// </summary>
        /// <param name="securityWrapper">Security wrapper.</param>
        /// <param name="pid">Permission ID.</param>
        /// <returns>Permission name.</returns>
        public static string GetPermissionName(this ISecurityWrapper securityWrapper, string pid)
        {
            // Null when the id is in no group's settings.
            return securityWrapper.GetPermissionContext(pid)?.Name;
        }
    }

}
