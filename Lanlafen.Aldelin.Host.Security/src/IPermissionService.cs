/*
 * Reads permission values and edits them. There is one TryEdit overload each for text, logical and
 * numeric models, and each takes a validator.
 */
using System.Collections.Generic;
using DORSANEX.Core.Settings;
using Lanlafen.Aldelin.Host.Base;

namespace Lanlafen.Aldelin.Host.Security;

public interface IPermissionService
{
    T Get<T>(long id);

    IEnumerable<string> GetUserPermissions(long userId);

    T GetValue<T>(string pid);

    /// <summary>
    /// These methods report failure through the return value and give the reason in error.
    /// </summary>
    bool TryEdit(TextPermissionEditModel    model, string pid, ISettingValidation validator, out string error);

    bool TryEdit(LogicalPermissionEditModel model, string pid, ISettingValidation validator, out string error);

    bool TryEdit(NumericPermissionEditModel model, string pid, ISettingValidation validator, out string error);

    bool TrySetValue(PermissionModel        model, ISettingValidation validator, out string error);
}
