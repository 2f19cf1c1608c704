/*
 * Login entry keyed by a Windows SID, which is unique across logins, non-null and at most 50
 * characters long.
 */
using System;
using DORSANEX.Core.Exceptions;
using Lanlafen.Orm;

namespace Lanlafen.Aldelin.Host.Security;

/// <summary>
///     Sid не может меняться, так как используется как Id пользователя
/// </summary>
[Index(nameof(UserSid), Unique = true)]
public class WindowsLogin : Login
{
    public static string WindowsLoginProviderName = "Windows";

    public override string ProviderName => WindowsLoginProviderName;

    [Field(Length = 50, Nullable = false)]
    public string UserSid { get; internal set; }

    /// <summary>
    /// The SID doubles as the provider key, so both identify the same login.
    /// </summary>
    public override string ProviderKey => UserSid;

    public WindowsLogin(string userSid, User user) : base()
    {
        UserSid = userSid;
        User = user;
    }
}
