using System.Linq;

namespace Lanlafen.Aldelin.Host.Security;

/// <summary>
/// Manages user logins, contacts and subject inheritance.
/// </summary>
public interface ISecurityManagmentService
{
    /// <summary>
    /// Add Active Directory login to user with provided user ID.
    /// </summary>
    /// <param name="userId">ID of user.</param>
    /// <param name="adSid">ActiveDirectoryUser SID.</param>
    UserLoginModel AddActiveDirectoryLogin(long userId, string adSid);

    /// <summary>
    /// Create barcode login from <see cref="BarcodeLoginModel"/> and attache to user by user ID.
    /// </summary>
    /// <param name="userId">ID of user.</param>
    BarcodeLoginModel AddBarcodeLogin(long userId, BarcodeLoginModel model);

    /// <summary>
    /// Create <see cref="ContactModel"/> from contact model and attach it by to user by user id.
    /// </summary>
    /// <param name="userId">User ID.</param>
    /// <param name="contactModel">Model to be converted.</param>
    ContactModel AddContact(long userId, ContactModel contactModel);

    /// <summary>
    /// Add form login to Subject.
    /// </summary>
    /// <param name="userId">ID of user.</param>
    /// <param name="formLoginModel">Form login to add.</param>
    UserLoginModel AddFormLogin(long userId, FormLoginModel formLoginModel);

    /// <summary>
    /// Add form login with password to Subject.
    /// </summary>
    /// <param name="userId">ID of user.</param>
    /// <param name="login">User login.</param>
    /// <param name="password">User password.</param>
    UserLoginModel AddFormLogin(long userId, string login, string password);

    /// <summary>
    /// Apply changes to users contacts.
    /// </summary>
    /// <param name="userId">ID of user to change contacts for.</param>
    /// <param name="model">Object with changes state to contacts (adding, removing, updating).</param>
    void ChangeContacts(long userId, ChangesStateModel<ContactModel> model);

    /// <summary>
    /// Atomically update user logins.
    /// </summary>
    /// <param name="id">ID of <see cref="User">user</see>.</param>
    /// <param name="forms">Changes to form login.</param>
    /// <param name="barcodes">Changes to barcode login.</param>
    /// <param name="winLogins">Changes to windows login.</param>
    /// <param name="applicationLogins">Changes to application login.</param>
    void ChangeLogins(long id,
        ChangesStateModel<FormLoginInputModel>    forms,
        ChangesStateModel<BarcodeLoginModel>      barcodes,
        ChangesStateModel<WindowsLoginInputModel> winLogins,
        ChangesStateModel<UserLoginModel>         applicationLogins);

    /// <summary>
    /// Get security <see cref="UserLoginModel"/> of any type with provided login ID.
    /// </summary>
    UserLoginModel GetLogin(long loginId);

    /// <summary>
    /// Get list of user logins.
    /// </summary>
    /// <param name="userId">ID of user.</param>
    IQueryable<UserLoginModel> GetLogins(long userId);

    /// <summary>
    /// Remove <see cref="ContactModel">contact</see> by contact ID.
    /// </summary>
    void RemoveContact(long contactId);

    /// <summary>
    /// Remove user login.
    /// </summary>
    void RemoveLogin(long loginId);

    /// <summary>
    /// Inherit permissions and membership of target <see cref="Subject"/>
    /// from selected <see cref="Subject"/> and its <see cref="Group">groups</see>.
    /// </summary>
    /// <param name="id">ID of the target <see cref="Subject"/>.</param>
    /// <param name="changeItems">What should be inherited from incoming subject.</param>
    /// <remarks>
    /// When target <see cref="Subject"/> inherits permissions or membership from incoming,
    /// it can no longer take hold of these things directly.
    /// Running the operation the second time with the same target <see cref="Subject"/> will reset inheritance.
    /// Target <see cref="Subject"/> will only be able to set membership or permissions directly after that.
    /// </remarks>
    Subject SubjectInheritance(long id, ChangeItems changeItems);

    /// <summary>
    /// Update barcode login from <see cref="BarcodeLoginModel"/>.
    /// </summary>
    /// <param name="model">Model to update login with.</param>
    BarcodeLoginModel UpdateBarcodeLogin(BarcodeLoginModel model);

    /// <summary>
    /// Update user contact from <see cref="ContactModel"/> by contact ID from model.
    /// </summary>
    /// <param name="contactModel">Model to update contact with.</param>
    ContactModel UpdateContact(ContactModel contactModel);

    /// <summary>
    /// Update form login from <see cref="FormLoginModel"/>.
    /// </summary>
    /// <param name="formLoginModel">Model to update login with.</param>
    /// <remarks>If login have previous security token - replace it with new one.</remarks>
    UserLoginModel UpdateFormLogin(FormLoginModel formLoginModel);

    /// <summary>
    /// Update form login password with provided login ID.
    /// </summary>
    /// <param name="loginId">ID of <see cref="FormLogin"/>.</param>
    /// <param name="newPassword">New password.</param>
    void UpdatePassword(long loginId, string newPassword);

    /// <summary>
    /// Check if login is unique.
    /// </summary>
    /// <param name="login">Login to check.</param>
    /// <exception cref="LanlafenSysException">Login is not unique.</exception>
    void ValidateFormLogin(string login);
}
