/*
 * Extension helpers that run a security operation and always write an audit entry from a finally
 * block, even when the operation throws. The update helpers reload the affected user or group
 * after the action, so the entry shows its state after the change. The login helper records
 * whether sign-in succeeded. CallerMemberName fills methodName, so each entry names the method
 * that called the helper.
 */
using DORSANEX.Audit.Entities;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Lanlafen.Aldelin.Host.Security;

namespace Lanlafen.Aldelin.Host.DORSANEX;

internal static class SecurityAuditServiceExtensions
{
	/// <summary>
	/// Runs action, then reloads the user by userId. If action throws, user stays null, so the
	/// entry is logged with id 0 and a null name before the exception propagates to the caller.
	/// </summary>
	public static void LogUpdateUser(this ISecurityAuditService service, Action action, long? userId, object requestOption,
		ISecurityDataService securityDataService, [CallerMemberName] string methodName = null)
	{
		DorsanexUser user = null;
		try
		{
			action();
			user = userId.HasValue ? securityDataService.GetDorsanexUser(userId.Value) : null;
		}
		finally
		{
			service.Log(ActionType.Update, ObjectType.User, user?.Id ?? 0L, user?.DisplayName,
				new { methodName, requestOption, Object = UserObject.Create(user) });
		}
	}

	public static T LogUpdateUser<T>(this ISecurityAuditService service, Func<T> action, long? userId, object requestOption,
		ISecurityDataService securityDataService, [CallerMemberName] string methodName = null)
	{
		T result = default;
		DorsanexUser user = null;
		try
		{
			result = action();
			user = userId.HasValue ? securityDataService.GetDorsanexUser(userId.Value) : null;
		}
		finally
		{
			service.Log(ActionType.Update, ObjectType.User, user?.Id ?? 0L, user?.DisplayName,
				new { methodName, requestOption, Object = UserObject.Create(user) });
		}
		return result;
	}

	/// <summary>
	/// Group counterpart: it reloads via GetGroup after action and logs id 0 when groupId is null
	/// or action fails.
	/// </summary>
	public static T LogUpdateGroup<T>(this ISecurityAuditService service, Func<T> action, long? groupId, object requestOption,
		ISecurityDataService securityDataService, [CallerMemberName] string methodName = null)
	{
		T result = default;
		Group group = null;
		try
		{
			result = action();
			group = groupId.HasValue ? securityDataService.GetGroup(groupId.Value) : null;
		}
		finally
		{
			service.Log(ActionType.Update, ObjectType.Group, group?.Id ?? 0L, group?.Name,
				new { methodName, requestOption, Object = GroupObject.Create(group) });
		}
		return result;
	}

	public static async Task<SecuritySignInModel> LogLoginAsync(this ISecurityAuditService service,
		Func<Task<SecuritySignInModel>> action, ISecurityDataService securityDataService, string loginName = null, [CallerMemberName] string methodName = null)
	{
		SecuritySignInModel result = null;
		DorsanexUser user = null;
		var isAuth = false;
		// Unlike the update helpers, this catch swallows exceptions, so the caller gets null and
		// the entry is logged as a failed login.
		try
		{
			result = await action();
			user = result?.Result != null ? securityDataService.GetDorsanexUser(result.Result.Id) : null;
			isAuth = result.Result.IsAuth;
		}
		catch
		{
			isAuth = false;
		}
		finally
		{
			// On failure only the supplied loginName is recorded, not the resolved user. Errors
			// defaults to an empty list.
			service.LogLogin(user, new { methodName, requestOption = new { Errors = result?.Errors ?? new List<string>() }, Object = !isAuth ? new UserObject { Name = loginName } : UserObject.Create(user) }, isAuth);
		}
		return result;
	}

	public static void Log(this ISecurityAuditService service, ActionType actionType, ObjectType objectType,
		long objectId, string objectName, Func<object> getRequestOption, Func<object> getObject, [CallerMemberName] string methodName = null)
	{
		service.Log(actionType, objectType, objectId, objectName, new { methodName, requestOption = getRequestOption(), Object = getObject() });
	}

	/// <summary>
	/// Returns null both when the lookup throws and when the entity is not a DorsanexUser.
	/// </summary>
	public static DorsanexUser GetDorsanexUser(this ISecurityDataService securityDataService, long id)
	{
		try
		{
			return securityDataService.GetEntity(id, false) as DorsanexUser;
		}
		catch
		{
			return null;
		}
	}
}
