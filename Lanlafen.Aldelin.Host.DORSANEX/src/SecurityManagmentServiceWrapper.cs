/*
 * Decorates SecurityManagmentService so that every call changing a user's logins or contacts goes
 * through LogUpdateUser and leaves an audit entry. Read and validation calls pass straight through
 * without an entry. Each mutation supplies the affected user id and a small request-option object
 * describing its input. methodName comes from CallerMemberName, so a call to AddContact is logged
 * as "AddContact". For calls that take only a login or contact id, the owning user id is looked up
 * through ISecurityDataService.
 */
using System.Linq;
using Lanlafen.Aldelin.Host.Security;

namespace Lanlafen.Aldelin.Host.DORSANEX;

internal class SecurityManagmentServiceWrapper : ISecurityManagmentService
{
	/// <summary>
	/// This is the wrapped service, and all real work is delegated to it. The other two fields
	/// serve only auditing and user lookup.
	/// </summary>
	private readonly SecurityManagmentService securityManagmentService;
	private readonly ISecurityAuditService securityAuditService;
	private readonly ISecurityDataService securityDataService;

	public UserLoginModel AddActiveDirectoryLogin(long userId, string adSid)
	{
		return securityAuditService.LogUpdateUser(() => securityManagmentService.AddActiveDirectoryLogin(userId, adSid)
			, userId, new { Login = adSid }, securityDataService);
	}

	public BarcodeLoginModel AddBarcodeLogin(long userId, BarcodeLoginModel model)
	{
		return securityAuditService.LogUpdateUser(() => securityManagmentService.AddBarcodeLogin(userId, model)
			, userId, new { Model = model }, securityDataService);
	}

	public ContactModel AddContact(long userId, ContactModel contactModel)
	{
		return securityAuditService.LogUpdateUser(() => securityManagmentService.AddContact(userId, contactModel)
			, userId, new { Model = contactModel }, securityDataService);
	}

	public UserLoginModel AddFormLogin(long userId, FormLoginModel formLoginModel)
	{
		return securityAuditService.LogUpdateUser(() => securityManagmentService.AddFormLogin(userId, formLoginModel)
			, userId, new { Model = formLoginModel }, securityDataService);
	}

	/// <summary>
	/// The request option carries only the login, so the password never reaches the audit entry.
	/// </summary>
	public UserLoginModel AddFormLogin(long userId, string login, string password)
	{
		return securityAuditService.LogUpdateUser(() => securityManagmentService.AddFormLogin(userId, login, password)
			, userId, new { login }, securityDataService);
	}

	public void ChangeContacts(long userId, ChangesStateModel<ContactModel> model)
	{
		securityAuditService.LogUpdateUser(() => securityManagmentService.ChangeContacts(userId, model)
			, userId, new { Model = model }, securityDataService);
	}

	public void ChangeLogins(long id, ChangesStateModel<FormLoginInputModel> forms, ChangesStateModel<BarcodeLoginModel> barcodes,
		ChangesStateModel<WindowsLoginInputModel> winLogins, ChangesStateModel<UserLoginModel> applicationLogins)
	{
		// Form logins pass through GetForms, so the logged copy keeps only selected fields. The
		// other three change sets are logged as given.
		securityAuditService.LogUpdateUser(() =>
				securityManagmentService.ChangeLogins(id, forms, barcodes, winLogins, applicationLogins)
			, id, new { forms = GetForms(forms), barcodes, winLogins, applicationLogins }, securityDataService);
	}

	public void RemoveContact(long contactId)
	{
		// The owning user id is an argument, so it is evaluated before RemoveContact runs. If the
		// contact or its user is not found, the id is null and the entry gets id 0.
		securityAuditService.LogUpdateUser(() => securityManagmentService.RemoveContact(contactId)
			, securityDataService.GetUserContact(contactId)?.User?.Id, new { contactId }, securityDataService);
	}

	public void RemoveLogin(long loginId)
	{
		securityAuditService.LogUpdateUser(() => securityManagmentService.RemoveLogin(loginId)
			, securityDataService.GetUserLogin(loginId)?.User?.Id, new { loginId }, securityDataService);
	}

	/// <summary>
	/// Not audited, and neither are GetLogin, GetLogins and ValidateFormLogin below.
	/// </summary>
	public Subject SubjectInheritance(long id, ChangeItems changeItems)
	{
		return securityManagmentService.SubjectInheritance(id, changeItems);
	}

	public BarcodeLoginModel UpdateBarcodeLogin(BarcodeLoginModel model)
	{
		// The user is resolved from model.Id through the login lookup, because the model itself
		// carries no user id here.
		return securityAuditService.LogUpdateUser(() => securityManagmentService.UpdateBarcodeLogin(model)
			, securityDataService.GetUserLogin(model.Id)?.User?.Id, new { Model = model }, securityDataService);
	}

	public UserLoginModel UpdateFormLogin(FormLoginModel formLoginModel)
	{
		return securityAuditService.LogUpdateUser(() => securityManagmentService.UpdateFormLogin(formLoginModel)
			, securityDataService.GetUserLogin(formLoginModel.Id)?.User?.Id, new { Model = formLoginModel }, securityDataService);
	}

	public ContactModel UpdateContact(ContactModel contactModel)
	{
		return securityAuditService.LogUpdateUser(() => securityManagmentService.UpdateContact(contactModel)
			, securityDataService.GetUserContact(contactModel.Id)?.User?.Id, new { Model = contactModel }, securityDataService);
	}

	public void UpdatePassword(long loginId, string newPassword)
	{
		// Only loginId is logged, never newPassword.
		securityAuditService.LogUpdateUser(() => securityManagmentService.UpdatePassword(loginId, newPassword)
			, securityDataService.GetUserLogin(loginId)?.User?.Id, new { loginId }, securityDataService);
	}

	public UserLoginModel GetLogin(long loginId)
	{
		return securityManagmentService.GetLogin(loginId);
	}

	public IQueryable<UserLoginModel> GetLogins(long userId)
	{
		return securityManagmentService.GetLogins(userId);
	}

	public void ValidateFormLogin(string login)
	{
		securityManagmentService.ValidateFormLogin(login);
	}

	/// <summary>
	/// Builds the copy used in the audit payload. Added and Edited are rebuilt item by item through
	/// ModifyForm, and Removed is reused unchanged.
	/// </summary>
	private ChangesStateModel<FormLoginInputModel> GetForms(ChangesStateModel<FormLoginInputModel> forms)
	{
		return new ChangesStateModel<FormLoginInputModel>
		{
			Added = forms.Added.Select(ModifyForm).ToArray(),
			Edited = forms.Edited.Select(ModifyForm).ToArray(),
			Removed = forms.Removed
		};
	}

	/// <summary>
	/// Copies only these six properties into a new object, so any other property of the input is
	/// left out of the log.
	/// </summary>
	private FormLoginInputModel ModifyForm(FormLoginInputModel form)
	{
		return new FormLoginInputModel
		{
			DisplayName = form.DisplayName,
			Id = form.Id,
			NeverExpired = form.NeverExpired,
			PasswordMustBeChanged = form.PasswordMustBeChanged,
			ProviderKey = form.ProviderKey,
			ProviderName = form.ProviderName
		};
	}

	/// <summary>
	/// All three dependencies are stored once and shared by every method.
	/// </summary>
	public SecurityManagmentServiceWrapper(SecurityManagmentService securityManagmentService, ISecurityAuditService securityAuditService,
		ISecurityDataService securityDataService)
	{
		this.securityManagmentService = securityManagmentService;
		this.securityAuditService = securityAuditService;
		this.securityDataService = securityDataService;
	}
}
