/*
 * Marks the record as a login, a logout or neither by comparing the whole request path,
 * case-insensitively, with two fixed lists; it never vetoes a record. Register uses
 * IsLoginOrLogout to decide whether a session record is also written.
 */
using System.Collections.Generic;
using System.Linq;
using Lanlafen.Aldelin.Host.Security;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    internal class LoginLogoutAuditAction : IAuditModelAction
    {
        private const int MaximumArgValueLength = 200;

        private static readonly List<string> logoutPaths = new()
        {
            "/api/Account/LogOut",
            "/Account/LogOut",
        };

        /// <summary>
        /// Password changes count as logins here, so they open a session record with a start date.
        /// </summary>
        private static readonly List<string> loginPaths = new()
        {
            "/Account/Login",
            "/api/Account/Login",
            "/api/Account/BarcodeLogin",
            "/api/Account/WindowsLogin",
            "/api/Account/ApplicationLogin",
            "/api/Account/changePassword"
        };

        public bool Apply(AuditActionContext context, AuditActionModel resultModel)
        {
            // Whole-string match: /API/account/LOGIN matches, but the same path with a trailing
            // slash does not.
            bool isLogin = loginPaths.Any(p => p.Equals(context.Path, System.StringComparison.OrdinalIgnoreCase));
            bool isLogout = logoutPaths.Any(p => p.Equals(context.Path, System.StringComparison.OrdinalIgnoreCase));

            resultModel.IsLogin = isLogin;
            resultModel.IsLogout = isLogout;
            resultModel.IsLoginOrLogout = isLogin || isLogout;

            return true;
        }
    }
}
