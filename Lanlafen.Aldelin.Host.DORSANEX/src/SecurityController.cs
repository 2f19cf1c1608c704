/*
 * Exposes an authenticated HTTP API under api/Security for permission checks and for the caller's
 * own profile, language, logins, contacts and Telegram link, plus administration of users, groups
 * and permission groups. Most actions resolve the caller through the current-user provider and
 * hand the work to the security, data and management services. Grid endpoints come in pairs: one
 * returns a page of records and the other a count, built from the same query and client options
 * through GridRequestProcessor. The controller keeps no state of its own between requests beyond
 * the injected services.
 */
using DORSANEX.Core.DO.Context;
using DORSANEX.Core.Grid;
using DORSANEX.Core.Localization;
using DORSANEX.Core.Security;
using DORSANEX.Core.Services;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Lanlafen.Aldelin.Host.Base;
using Lanlafen.Aldelin.Host.Security;

namespace Lanlafen.Aldelin.Host.DORSANEX;

[Authorize]
[Route("api/[controller]")]
public class SecurityController : Controller
{
    private readonly ILocalizationService<LocalizationResources> localizer;
    private readonly IPersonalShiftService personalShiftService;
    private readonly IDateTimeOffsetProvider timeProvider;
    private readonly ISecurityPermissionService securityPermissionService;
    private readonly ICurrentUserProvider userProvider;
    private readonly ISecurityWrapper securityWrapper;
    private readonly IUserStore userStore;
    private readonly ISecurityService securityService;
    private readonly ISecurityDataService securityDataService;
    private readonly ISecurityManagmentService securityManagementService;
    private readonly TelegramDeepLinkService telegramDeepLinkService;
    private readonly IDatabaseContext dbContext;
    private readonly IStringPasswordValidator passwordValidator;

    /// <summary>
    /// Request body for a password change; both properties default to empty strings, so a property
    /// missing from the JSON arrives as an empty string rather than null.
    /// </summary>
    public class SecurityControllerChangePasswordModel
    {
        public string OldPassword { get; set; } = string.Empty;
        public string Password { get; set; } = string.Empty;
    }

    /// <summary>
    /// Only localizer, securityWrapper and securityService are null-checked here and fail
    /// construction at once; every other dependency is stored as given.
    /// </summary>
    public SecurityController(
        IDatabaseContext dbContext,
        ICurrentUserProvider userProvider,
        ISecurityWrapper securityWrapper,
        IUserStore userStore,
        ISecurityService securityService,
        ISecurityDataService securityDataService,
        ISecurityManagmentService securityManagementService,
        TelegramDeepLinkService telegramDeepLinkService,
        IStringPasswordValidator passwordValidator,
        ILocalizationService<LocalizationResources> localizer,
        IPersonalShiftService personalShiftService,
        IDateTimeOffsetProvider timeProvider,
        ISecurityPermissionService securityPermissionService)
    {
        this.dbContext = dbContext;
        this.localizer = localizer ?? throw new ArgumentNullException(nameof(localizer));
        this.personalShiftService = personalShiftService;
        this.timeProvider = timeProvider;
        this.securityPermissionService = securityPermissionService;
        this.userProvider = userProvider;
        this.securityWrapper = securityWrapper ?? throw new ArgumentNullException(nameof(securityWrapper));
        this.userStore = userStore;
        this.securityService = securityService ?? throw new ArgumentNullException(nameof(securityService));
        this.securityDataService = securityDataService;
        this.securityManagementService = securityManagementService;
        this.telegramDeepLinkService = telegramDeepLinkService;
        this.passwordValidator = passwordValidator;
    }

    [HttpGet("hasPermission/{pid}")]
    public bool HasPermission(string pid) => securityPermissionService.IsSubjectHasPermission(ControllerContext.HttpContext, pid);

    /// <summary>
    /// Returns one flag per id in the same order as the input, so pids ["a","b"] yield a
    /// two-element array whose index 0 answers "a".
    /// </summary>
    [HttpPost("hasPermissions")]
    public bool[] HasPermissions(string[] pids) => pids.Select(pid => securityPermissionService.IsSubjectHasPermission(ControllerContext.HttpContext, pid)).ToArray();

    [HttpGet("getCurrentUserName")]
    public string? GetCurrentUserName()
    {
        // The boolean result of the lookup is ignored; the display name comes from whatever
        // userInfo the store writes out, and null there gives a null response.
        var currentUserSid = userProvider.GetCurrentUserSid();
        userStore.TryGetUserInfoBySid(currentUserSid, out UserInfo? userInfo);
        return userInfo?.DisplayName;
    }

    [HttpGet("getCurrentUser")]
    public UserModel GetCurrentUser()
    {
        var currentUserSid = userProvider.GetCurrentUserSid();
        if (!userStore.TryGetUserInfoBySid(currentUserSid, out var userInfo))
        {
            return null;
        }
        // The UserModel is built from the store's cached user info, with Blocked taken from
        // Deactivated.
        return new UserModel
        {
            Id = userInfo.Id,
            SID = userInfo.SID,
            DisplayName = userInfo.DisplayName,
            Surname = userInfo.Surname,
            Name = userInfo.Name,
            Patronymic = userInfo.Patronymic,
            Language = userInfo.Language,
            Blocked = userInfo.Deactivated
        };
    }

    [HttpGet("getCurrentDorsanexUser")]
    public DorsanexUserModel? GetCurrentDorsanexUser()
    {
        // Any exception from resolving the caller or loading the record turns into a null response
        // instead of an error.
        try
        {
            var currentUserId = userProvider.GetCurrentUserId();
            return securityDataService.Get<DorsanexUserModel>(currentUserId);
        }
        catch
        {
            return null;
        }
    }

    [HttpPost("setCurrentUser")]
    [Demand(SubjectPermission.EditUser, new string[] { })]
    public UserModel SetCurrentUser([FromBody] DorsanexUserModel model)
    {
        // The posted Id is overwritten with the caller's id, so this endpoint only ever updates
        // the current user whatever Id the client sent.
        model.Id = userProvider.GetCurrentUserId();
        var userId = securityService.UpdateUser(model);
        return securityDataService.Get<UserModel>(userId);
    }


    [HttpPost("saveLanguageToCurrentUser/{language}")]
    public UserModel SaveLanguageToCurrentUser(string language)
    {
        var currentUserSid = userProvider.GetCurrentUserSid();
        if (!userStore.TryGetUserInfoBySid(currentUserSid, out var userInfo))
        {
            return null;
        }
        var user = new UserModel
        {
            Id = userInfo.Id,
            SID = userInfo.SID,
            DisplayName = userInfo.DisplayName,
            Surname = userInfo.Surname,
            Name = userInfo.Name,
            Patronymic = userInfo.Patronymic,
            Language = userInfo.Language,
            Blocked = userInfo.Deactivated
        };
        // A blank value or the literal text "undefined" is not saved; the user is then returned
        // with the language already stored.
        if (!String.IsNullOrWhiteSpace(language) & language != "undefined")
        {
            securityService.SetUserLanguage(user.Id, language);
            user.Language = language;
        }
        return user;
    }

    [HttpPost("loginRecords")]
    public GridRequestResult<UserLoginModel> LoginRecords([FromBody] GridRequestOptions gridOptions)
    {
        var userId = userProvider.GetCurrentUserId();
        // The caller's logins are the source; paging, sorting and filtering come from the client's
        // grid options.
        var result = GridRequestProcessor.ToGridRequestResult(securityManagementService.GetLogins(userId), gridOptions);
        return result;
    }

    [HttpPost("loginCount")]
    public int LoginCount([FromBody] GridRequestOptions gridOptions)
    {
        var userId = userProvider.GetCurrentUserId();
        // Uses the same login source as LoginRecords so the count matches the rows the grid pages
        // through.
        return GridRequestProcessor.GetCount(securityManagementService.GetLogins(userId), gridOptions);
    }

    [HttpGet("loginGet/{loginId}")]
    public UserLoginModel LoginGet(long loginId)
    {
        return securityManagementService.GetLogin(loginId);
    }

    [HttpDelete("loginDrop/{loginId}")]
    public long LoginDrop(long loginId)
    {
        securityManagementService.RemoveLogin(loginId);
        return loginId;
    }

    [HttpPut("loginAddForm")]
    public UserLoginModel LoginAddForm([FromBody] LoginModel loginModel)
    {
        // The new password is validated before anything is stored; every validation error is
        // joined with newlines into one bad-request message.
        var validationResult = passwordValidator.Validate(loginModel.Password);
        if (!validationResult.Succeeded)
        {
            throw new BadHttpRequestException(string.Join(Environment.NewLine, validationResult.Errors.Select(e => e)));
        }
        var currentUserId = userProvider.GetCurrentUserId();
        return securityManagementService.AddFormLogin(currentUserId, loginModel.UserName, loginModel.Password);
    }

    [HttpPost("loginSetPasswrod/{loginId}")]
    public string LoginSetPasswrod(long loginId, [FromBody] SecurityControllerChangePasswordModel newLogin)
    {
        // The new password is checked first, so a password that fails validation is rejected
        // before the old one is compared.
        var validationResult = passwordValidator.Validate(newLogin.Password);
        if (!validationResult.Succeeded)
        {
            throw new BadHttpRequestException(string.Join(Environment.NewLine, validationResult.Errors.Select(e => e)));
        }
        // A wrong old password raises UnauthorizedAccessException with a localized message and
        // leaves the stored password unchanged.
        var isPasswordWrong = securityService.IsPasswordWrong(loginId, newLogin.OldPassword);
        if (isPasswordWrong)
        {
            throw new UnauthorizedAccessException(localizer.Translate("strOldPasswordNotEqual"));
        }
        securityService.UpdatePassword(loginId, newLogin.Password);
        // On success the response body is the localized confirmation text, not a status object.
        return localizer.Translate("strPasswordChanged");
    }

    [HttpPost("loginEdit/{loginId}")]
    [Demand(SubjectPermission.EditUser, new string[] { })]
    public long LoginEdit(long loginId, [FromBody] string newLogin)
    {
        securityService.UpdateLogin(loginId, newLogin);
        return loginId;
    }

    [HttpGet("userGet/{userId}")]
    public DorsanexUserModel UserGet(long userId)
    {
        var result = securityDataService.Get<DorsanexUserModel>(userId);
        return result;
    }

    [HttpPost("groupRecords")]
    [Demand(SubjectPermission.ViewSecurity, new string[] { SubjectPermission.CreateGroup, SubjectPermission.DropGroup, SubjectPermission.EditGroup })]
    public GridRequestResult<GroupModel> GroupRecords([FromBody] GridRequestOptions gridOptions)
    {
        // Group rows are queried from the database session and projected to GroupModel; the client
        // sort or filter field "displayName" is mapped to the entity property "Name", and any
        // other field name passes through unchanged.
        var result = GridRequestProcessor.ToGridRequestResult(dbContext.Session.Query.All<Group>(), gridOptions,
            group => new GroupModel(group),
            fieldName => fieldName switch
            {
                "displayName" => "Name",
                _ => fieldName
            });
        return result;
    }

    [HttpPost("groupCount")]
    [Demand(SubjectPermission.ViewSecurity, new string[] { SubjectPermission.CreateGroup, SubjectPermission.DropGroup, SubjectPermission.EditGroup })]
    public int GroupCount([FromBody] GridRequestOptions gridOptions)
    {
        // Uses the same field mapping as GroupRecords, so a filter on "displayName" counts the
        // same rows the records call returns.
        return GridRequestProcessor.GetCount<Group>(dbContext.Session.Query.All<Group>(), gridOptions, f => f switch
        {
            "displayName" => "Name",
            _ => f
        });
    }

    [HttpGet("permissionGroups")]
    [Demand(SubjectPermission.ViewSecurity, new string[] { SubjectPermission.GrantRevoke })]
    public IList<SelectItem> PermissionGroups()
    {
        // Only groups holding at least one permission are offered, ordered by group name and
        // reduced to id and name pairs for a select list.
        return securityWrapper.GetGroups()
            .Where(g => g.Permissions.Any())
            .OrderBy(g => g.GroupName)
            .Select(g => new SelectItem
            {
                Id = g.Id,
                Name = g.GroupName,
            })
            .ToList();
    }

    [HttpGet("getPermissionValues/{groupId}")]
    [Demand(SubjectPermission.ViewSecurity, new string[] { SubjectPermission.GrantRevoke })]
    public IList<PermissionModel> GetPermissionValues(long groupId)
    {
        return securityWrapper.GetGroupModels(groupId);
    }

    [HttpGet("getMyContacts")]
    public IList<ContactModel> GetMyContacts()
    {
        var userId = userProvider.GetCurrentUserId();
        return securityDataService.GetUserContacts(userId).ToList();
    }

    [HttpPost("setMyContacts")]
    public int SetMyContacts([FromBody] ContactModel[] contacts)
    {
        var userId = userProvider.GetCurrentUserId();
        // A null body stores nothing and returns 0.
        if (contacts != null)
        {
            foreach (var c in contacts)
            {
                // A positive Id marks an existing contact, which is removed when flagged IsRemoved
                // and updated otherwise; an Id of zero or less adds a new contact to the caller.
                if (c.Id > 0)
                {
                    if (c.IsRemoved)
                        securityManagementService.RemoveContact(c.Id);
                    else
                        securityManagementService.UpdateContact(c);
                }
                else
                {
                    securityManagementService.AddContact(userId, c);
                }
            }
            // The count covers every submitted entry, removals included: [{Id 5, removed}, {Id 0}]
            // removes contact 5, adds one contact and returns 2.
            return contacts.Length;
        }
        return 0;
    }

    [HttpGet("getTelegramDeepLink")]
    public async Task<string> getTelegramDeepLink()
    {
        var userId = userProvider.GetCurrentUserId();
        // The deep link is generated for the calling user.
        var result = await telegramDeepLinkService.GetDeepLinkAsync(userId);
        return result;
    }

    [HttpPost("connectTelegramDeepLink/{token}/{chatId}")]
    public bool ConnectTelegramDeepLink(string token, long chatId)
    {

        // The token and chat id both come from the route; the result is whatever the deep-link
        // service reports for the connection.
        return telegramDeepLinkService.ConnectDeepLink(token, chatId);
    }

    [HttpGet("GetTelegramUserIds")]
    public long[] GetTelegramUserIds()
    {
        // Matching Telegram contacts are loaded into memory first, so the long.TryParse projection
        // runs on the client side rather than in the query.
        var contacts = dbContext.Session.Query.All<Contact>()
            .Where(x => x.Type == ContactType.Telegram)
            .ToArray()
            .Select(x => long.TryParse(x.Value, out var a) ? a : 0)
            .Where(x => x != 0)
            .ToArray();
        return contacts;
    }

    [HttpPut("userAdd")]
    [Demand(SubjectPermission.CreateUser, new string[] { })]
    public long UserAdd([FromBody] DorsanexUserModel userModel)
    {
        // Returns the id the service assigns to the new user.
        var userId = securityService.CreateUser(userModel);
        return userId;
    }


    [HttpPost("userEdit")]
    [Demand(SubjectPermission.EditUser, new string[] { })]
    public long UserEdit([FromBody] DorsanexUserModel userModel)
    {
        // The user to update is chosen by the Id in the posted model, unlike SetCurrentUser, which
        // forces the caller's own id.
        var userId = securityService.UpdateUser(userModel);
        return userId;
    }

    /// <summary>
    /// State changes are exposed through GET routes; the action returns no body.
    /// </summary>
    [HttpGet("userActivate/{userId}")]
    [Demand(SubjectPermission.EditUser, new string[] { })]
    public void ActivateUser(long userId)
    {
        securityService.ActivateUser(userId);
    }

    [HttpGet("userDeactivate/{userId}")]
    [Demand(SubjectPermission.EditUser, new string[] { })]
    public void DeactivateUser(long userId)
    {
        securityService.DeactivateUser(userId);
    }

    [Demand(SubjectPermission.DropUser, new string[] { })]
    [HttpDelete("userDrop/{userId}")]
    public long UserDrop(long userId)
    {
        var currentUserId = userProvider.GetCurrentUserId();
        // The shift-closing time comes from the injected provider, so it follows whatever clock
        // that provider supplies.
        var closingTime = timeProvider.Now;
        // The target user's shifts are closed before the user is dropped, recording the caller as
        // the one who closed them.
        personalShiftService.CloseUserShifts(userId, currentUserId, closingTime);
        securityService.DropUser(userId);
        return userId;
    }
}
