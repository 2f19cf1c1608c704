/*
 * Edits a user's contacts, logins and group membership by changing ORM entities through Query and
 * the entity constructors. Passwords and barcodes are stored only as PasswordHasher hashes.
 * Because those hashes are salted, duplicate barcodes are found by verifying the plain barcode
 * against every stored hash. The Add*Login methods call userStore.Invalidate for the user's SID
 * after creating the login. The Change* methods apply batches of added, edited and removed items
 * by calling the single-item methods.
 */
using DORSANEX.Core.Localization;
using Microsoft.AspNetCore.Identity;
using Lanlafen.Orm;


namespace Lanlafen.Aldelin.Host.Security;

public class SecurityManagmentService : ISecurityManagmentService
{
    #region private fields
    private readonly IUserStore userStore;
    private readonly ISecurityService securityService;
    private readonly ISecurityDataService securityDataService;
    private readonly IStringPasswordValidator passwordValidator;
    private readonly ILoginValidator loginValidator;
    private readonly ILocalizationService<LocalizationResources> localizer;
    #endregion

    public SecurityManagmentService(IUserStore userStore,
        ISecurityService securityService,
        ISecurityDataService securityDataService,
        IStringPasswordValidator passwordValidator,
        ILoginValidator loginValidator,
        ILocalizationService<LocalizationResources> localizer)
    {
        this.userStore = userStore;
        this.securityService = securityService;
        this.securityDataService = securityDataService;
        this.passwordValidator = passwordValidator;
        this.loginValidator = loginValidator;
        this.localizer = localizer;
    }

    public ContactModel AddContact(long userId, ContactModel contactModel)
    {
        // The user is loaded first, so an unknown user id fails before any contact is created.
        var user = securityDataService.GetEntity(userId, false);
        var newContact = new Contact(user, contactModel.Type);
        SetContactData(newContact, contactModel);

        return new ContactModel(newContact);
    }

    public ContactModel UpdateContact(ContactModel contactModel)
    {
        var contact = securityDataService.GetUserContact(contactModel.Id);

        SetContactData(contact, contactModel);

        return new ContactModel(contact);
    }

    public void RemoveContact(long contactId)
    {
        var contact = securityDataService.GetUserContact(contactId);
        contact.Remove();
    }

    /// <summary>
    /// Name is always assigned. Value is assigned only when it differs, so the Value setter runs
    /// only on a real change.
    /// </summary>
    public void SetContactData(Contact contact, ContactModel model)
    {
        contact.Name = model.Name;
        if (contact.Value != model.Value)
        {
            contact.Value = model.Value;
        }
    }

    /// <summary>
    /// Applies the batch in a fixed order: additions, then edits, then removals. Removed items are
    /// contact ids.
    /// </summary>
    public void ChangeContacts(long userId, ChangesStateModel<ContactModel> model)
    {
        foreach (var item in model.Added)
        {
            AddContact(userId, item);
        }

        foreach (var item in model.Edited)
        {
            UpdateContact(item);
        }

        foreach (var item in model.Removed)
        {
            RemoveContact(item);
        }
    }

    /// <summary>
    /// A user may have at most one barcode login, so a second one throws BarcodeConflictException
    /// before any hashing is done.
    /// </summary>
    public BarcodeLoginModel AddBarcodeLogin(long userId, BarcodeLoginModel model)
    {
        var user = securityDataService.GetEntity(userId, false);

        var hasher = new PasswordHasher<string>();

        if (Query.All<BarcodeLogin>().Any(b => b.User == user))
        {
            throw new BarcodeConflictException(localizer.Translate("strBarcodeAlreadyExists"));
        }

        // Salted hashes of the same barcode differ, so equality cannot find duplicates. Instead,
        // every stored hash is verified against the plain barcode, and the cost grows with the
        // number of barcode logins.
        var barcodeLogins = Query.All<BarcodeLogin>().Select(x => x.Barcode).ToArray();
        var anotherUsersHaveSameBarcode = barcodeLogins.Any
        (
            x =>
                hasher.VerifyHashedPassword(BarcodeLogin.BarcodeProviderName, x, model.Barcode) is
                    PasswordVerificationResult.Success or PasswordVerificationResult.SuccessRehashNeeded
        );

        if (anotherUsersHaveSameBarcode)
        {
            throw new BarcodeConflictException(localizer.Translate("strAnotherUserHaveSameBarcode"));
        }

        // BarcodeProviderName is passed as the hasher's user argument here and when verifying, so
        // hashing and checking use the same argument.
        var barcodeLogin = new BarcodeLogin(hasher.HashPassword(BarcodeLogin.BarcodeProviderName, model.Barcode))
        {
            User = user
        };

        userStore.Invalidate(user.SID);

        return new BarcodeLoginModel(barcodeLogin);
    }

    public BarcodeLoginModel UpdateBarcodeLogin(BarcodeLoginModel model)
    {
        var barcodeLogin = Query.Single<BarcodeLogin>(model.Id);
        var hasher = new PasswordHasher<string>();
        // Salting gives a new hash even when the barcode is unchanged.
        barcodeLogin.Barcode = hasher.HashPassword(BarcodeLogin.BarcodeProviderName, model.Barcode);

        return new BarcodeLoginModel(barcodeLogin);
    }

    public UserLoginModel AddActiveDirectoryLogin(long userId, string adSid)
    {
        // An AD SID may belong to only one WindowsLogin across all users. Reuse throws
        // WindowsLoginException before the user is loaded.
        var loginExist = Query.All<WindowsLogin>().Any(login => login.UserSid == adSid);
        if (loginExist)
        {
            throw new WindowsLoginException(localizer.Translate("windowsAccountAlreadyUsed"));
        }

        var user = securityDataService.GetEntity(userId, false);
        var winLogin = new WindowsLogin(adSid, user);
        userStore.Invalidate(user.SID);

        return UserLoginModel.Get(winLogin);
    }

    public UserLoginModel AddFormLogin(long userId, FormLoginModel formLoginModel)
    {
        var user = securityDataService.GetEntity(userId, false);
        // loginValidator receives securityService and checks the login name before the FormLogin
        // is constructed.
        ValidateFormLogin(formLoginModel.ProviderKey);
        var formLogin = new FormLogin(formLoginModel.ProviderKey)
        {
            NeverExpired = formLoginModel.NeverExpired,
            PasswordMustBeChanged = formLoginModel.PasswordMustBeChanged,
            User = user
        };
        userStore.Invalidate(user.SID);

        return UserLoginModel.Get(formLogin);
    }

    /// <summary>
    /// Convenience overload: builds a model that never expires and needs no password change, then
    /// creates the login and sets its password.
    /// </summary>
    public UserLoginModel AddFormLogin(long userId, string login, string password)
    {
        var formLoginModel = new FormLoginModel
        {
            NeverExpired = true,
            PasswordMustBeChanged = false,
            ProviderKey = login,
            ProviderName = FormLogin.FormLoginProviderName
        };
        var user = securityDataService.GetEntity(userId, false);
        ValidateFormLogin(formLoginModel.ProviderKey);
        var formLogin = new FormLogin(formLoginModel.ProviderKey)
        {
            NeverExpired = formLoginModel.NeverExpired,
            PasswordMustBeChanged = formLoginModel.PasswordMustBeChanged,
            User = user
        };

        // A password that fails validation throws PasswordValidationFailException here, after the
        // FormLogin object has been constructed.
        UpdatePassword(formLogin.Id, password);
        userStore.Invalidate(user.SID);

        return UserLoginModel.Get(formLogin);
    }

    public void ValidateFormLogin(string login)
    {
        loginValidator.Validate(login, securityService);
    }

    public UserLoginModel UpdateFormLogin(FormLoginModel formLoginModel)
    {
        var formLogin = Query.Single<FormLogin>(formLoginModel.Id);
        // Validation runs only when the name changes other than by letter case. For example,
        // renaming "Admin" to "admin" skips ValidateFormLogin.
        if (!string.Equals(formLogin.Login, formLoginModel.ProviderKey, StringComparison.OrdinalIgnoreCase))
        {
            ValidateFormLogin(formLoginModel.ProviderKey);
        }
        formLogin.Login = formLoginModel.ProviderKey;
        formLogin.NeverExpired = formLoginModel.NeverExpired;
        formLogin.PasswordMustBeChanged = formLoginModel.PasswordMustBeChanged;
        return UserLoginModel.Get(formLogin);
    }

    /// <summary>
    /// Validation comes first. On failure, the validator's messages are joined with newlines into
    /// the exception. On success the login's current name is the hasher's user argument, and
    /// LastUpdate records the change time.
    /// </summary>
    public void UpdatePassword(long loginId, string newPassword)
    {
        var validateResult = passwordValidator.Validate(newPassword);

        if (!validateResult.Succeeded)
        {
            throw new PasswordValidationFailException(string.Join(System.Environment.NewLine, validateResult.Errors.Select(e => e)));
        }

        var formLogin = Query.Single<FormLogin>(loginId);
        var hasher = new PasswordHasher<string>();
        formLogin.Password = hasher.HashPassword(formLogin.Login, newPassword);
        formLogin.LastUpdate = DateTimeOffset.Now;
    }

    public UserLoginModel GetLogin(long loginId)
    {
        var login = Query.All<Login>().SingleOrDefault(l => l.Id == loginId);

        return UserLoginModel.Get(login);
    }

    /// <summary>
    /// After AsEnumerable the mapping runs in memory. The returned IQueryable wraps that in-memory
    /// sequence, so further operators on it do not reach the database.
    /// </summary>
    public IQueryable<UserLoginModel> GetLogins(long userId)
    {
        var logins = Query.All<Login>().Where(l => l.User.Id == userId);

        return logins.AsEnumerable().Select(UserLoginModel.Get).AsQueryable();
    }

    public void RemoveLogin(long loginId)
    {
        var userLogin = Query.Single<Login>(loginId);
        // Application logins can never be removed here, and an attempt throws a localized
        // InvalidOperationException.
        if (userLogin is ApplicationLogin)
        {
            throw new InvalidOperationException(localizer.Translate("applicationLoginIsForbiddenToDelete"));
        }
        userLogin.Remove();
    }

    /// <summary>
    /// A null changeItems returns the subject untouched. Added groups are included before removed
    /// ones are excluded, and each group id is loaded with Query.Single, which throws if it is
    /// missing.
    /// </summary>
    public Subject SubjectInheritance(long id, ChangeItems changeItems)
    {
        var subject = Query.Single<Subject>(id);

        if (changeItems == null)
        {
            return subject;
        }

        if (changeItems.Added != null)
        {
            foreach (var a in changeItems.Added)
            {
                securityService.Include(subject, Query.Single<Group>(a));
            }
        }

        if (changeItems.Removed != null)
        {
            foreach (var r in changeItems.Removed)
            {
                securityService.Exclude(subject, Query.Single<Group>(r));
            }
        }

        return subject;
    }

    /// <summary>
    /// Processes login kinds in this order: form, barcode, Windows, application. Within each kind,
    /// removals run before additions.
    /// </summary>
    public void ChangeLogins(long id,
        ChangesStateModel<FormLoginInputModel> forms,
        ChangesStateModel<BarcodeLoginModel> barcodes,
        ChangesStateModel<WindowsLoginInputModel> winLogins,
        ChangesStateModel<UserLoginModel> applicationLogins)
    {
        ChangeFormLogins(id, forms);
        ChangeBarcodeLogins(id, barcodes);
        ChangeWinLogins(id, winLogins);
        ChangeApplicationLogins(applicationLogins);
    }

    private void ChangeFormLogins(long id, ChangesStateModel<FormLoginInputModel> forms)
    {
        foreach (var removedItem in forms.Removed)
        {
            RemoveLogin(removedItem);
        }

        foreach (var newItem in forms.Added)
        {
            var addedLogin = AddFormLogin(id, newItem);
            // Added form logins require a password. It is set in a second step through
            // UpdatePassword, which validates and hashes it.
            UpdatePassword(addedLogin.Id, newItem.Password!);
        }

        foreach (var editedItem in forms.Edited)
        {
            var editedLogin = UpdateFormLogin(editedItem);
            // An empty or null password on an edited login keeps the existing hash.
            if (!string.IsNullOrEmpty(editedItem.Password))
            {
                UpdatePassword(editedLogin.Id, editedItem.Password);
            }
        }
    }

    private void ChangeBarcodeLogins(long id, ChangesStateModel<BarcodeLoginModel> barcodes)
    {
        foreach(var removedItem in barcodes.Removed)
        {
            RemoveLogin(removedItem);
        }

        foreach(var newItem in barcodes.Added)
        {
            AddBarcodeLogin(id, newItem);
        }

        foreach(var editedItem in barcodes.Edited)
        {
            UpdateBarcodeLogin(editedItem);
        }
    }

    private void ChangeWinLogins(long id, ChangesStateModel<WindowsLoginInputModel> winLogins)
    {
        foreach(var removedItem in winLogins.Removed)
        {
            RemoveLogin(removedItem);
        }

        foreach(var addedItem in winLogins.Added)
        {
            // Added Windows logins require a SID.
            AddActiveDirectoryLogin(id, addedItem.SID!);
        }
    }

    /// <summary>
    /// Application logins are only ever removed in a batch; they are never added or edited.
    /// </summary>
    private void ChangeApplicationLogins(ChangesStateModel<UserLoginModel> applicationLogins)
    {
        foreach (var removedItem in applicationLogins.Removed)
        {
            RemoveLogin(removedItem);
        }
    }
}
