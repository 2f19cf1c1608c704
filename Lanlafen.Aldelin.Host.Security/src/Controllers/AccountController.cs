/*
 * MVC controller, hidden from API explorer, that serves the login page and three sign-out
 * endpoints. Each action that renders a view first puts the file version of this assembly into
 * ViewData["Version"]. LogOut leaves OpenID Connect users signed in and shows the LogOut view, but
 * signs out every other user and shows Login. LogOutDorsanex always signs out locally.
 * LogOutMicrosoft signs out locally and then redirects to the MicrosoftIdentity sign-out route.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using System.Diagnostics;
using System.Threading.Tasks;

namespace Lanlafen.Aldelin.Host.Security.Controllers
{
    [ApiExplorerSettings(IgnoreApi = true)]
    public class AccountController : Controller
    {
        private readonly ISecuritySignInService securitySignInService;

        public AccountController(ISecuritySignInService securitySignInService)
        {
            this.securitySignInService = securitySignInService;
        }

        [HttpGet]
        [AllowAnonymous]
        public ActionResult Login(string returnUrl, string errorMessage)
        {
            // The version comes from the file of the assembly that contains this controller, not
            // from the entry assembly.
            var fileVersionInfo = FileVersionInfo.GetVersionInfo(GetType().Assembly.Location);
            var version = fileVersionInfo.FileVersion;
            ViewData["Version"] = version;
            // The error text passes to the view as given and may be null.
            ViewData["Error"] = errorMessage;
            return View();
        }

        [HttpGet]
        [Authorize]
        public async Task<IActionResult> LogOut()
        {
            var fileVersionInfo = FileVersionInfo.GetVersionInfo(GetType().Assembly.Location);
            var version = fileVersionInfo.FileVersion;
            ViewData["Version"] = version;

            // OpenID Connect sessions get their own LogOut view with no local sign-out, which
            // leaves the choice of sign-out route to the user.
            if (HttpContext.User.Identity.AuthenticationType == "OpenIdConnect")
            {
                return View();
            }
            
            await securitySignInService.SignOutAsync(HttpContext);
            return View("Login");
        }
        
        [HttpGet]
        [Authorize]
        public async Task<IActionResult> LogOutDorsanex()
        {
            var fileVersionInfo = FileVersionInfo.GetVersionInfo(GetType().Assembly.Location);
            var version = fileVersionInfo.FileVersion;
            ViewData["Version"] = version;
            
            await securitySignInService.SignOutAsync(HttpContext);
            return View("Login");
        }
        
        [HttpGet]
        [Authorize]
        public async Task<IActionResult> LogOutMicrosoft()
        {
            await securitySignInService.SignOutAsync(HttpContext);
            // The local sign-out must run before the redirect, because the redirect ends this
            // request's handling.
            return Redirect("/MicrosoftIdentity/Account/SignOut");
        }
    }
}
