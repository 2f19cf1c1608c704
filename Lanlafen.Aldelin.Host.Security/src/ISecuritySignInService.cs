using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc.ModelBinding;
using System.Security.Principal;
using System.Threading.Tasks;

namespace Lanlafen.Aldelin.Host.Security
{
    /// <summary>
    /// Sign-in flows for the web host. Every flow that signs in reports its result as a
    /// SecuritySignInModel and sets the authentication cookie on the given HttpContext. Flows that
    /// take a ModelStateDictionary add validation errors to it for the controller to show, so the
    /// caller should check the model state as well as the returned status. The application flow
    /// takes no model state and reports failures only through its result.
    /// </summary>
    public interface ISecuritySignInService
    {
        /// <summary>
        /// Sign in security by login-password.
        /// </summary>
        /// <param name="model">Login and password.</param>
        /// <param name="modelState">Model errors to process in controller.</param>
        /// <param name="httpContext">HTTP request data for setting cookie.</param>
        /// <returns>Returns sign in status.</returns>
        Task<SecuritySignInModel> SignInAsync(LoginModel model, ModelStateDictionary modelState, HttpContext httpContext);

        /// <summary>
        /// Sign in security by barcode
        /// </summary>
        /// <param name="model">Barcode model.</param>
        /// <param name="modelState">Model errors to process in controller.</param>
        /// <param name="httpContext">HTTP request data for setting cookie.</param>
        /// <returns>Returns sign in status.</returns>
        Task<SecuritySignInModel> BarcodeSignInAsync(BarcodeAuthModel model, ModelStateDictionary modelState, HttpContext httpContext);

        /// <summary>
        /// Sign in security from Windows-supported browser by Negotiate protocol.
        /// </summary>
        /// <param name="modelState">Model errors to process in controller.</param>
        /// <param name="httpContext">HTTP request data for setting cookie.</param>
        /// <param name="identity">Windows security identity for creation ClaimsPrincipals during sign in process.</param>
        /// <returns>Returns sign in status.</returns>
        Task<SecuritySignInModel> WindowsSignInAsync(ModelStateDictionary modelState, HttpContext httpContext, IIdentity identity);

        /// <summary>
        /// Sign in security by application SID and login-password pair.
        /// </summary>
        /// <param name="model">Login and SID.</param>
        /// <param name="httpContext">HTTP request data for setting cookie.</param>
        /// <returns>Returns sign in status.</returns>
        Task<SecuritySignInModel> ApplicationSignInAsync(ApplicationAuthModel model, HttpContext httpContext);

        /// <summary>
        /// Sign out current security.
        /// </summary>
        /// <param name="httpContext">HTTP request data for deleting cookie.</param>
        Task SignOutAsync(HttpContext httpContext);

        /// <summary>
        /// Change password, sign in security by.
        /// </summary>
        /// <param name="model">Login and password.</param>
        /// <param name="modelState">Model errors to process in controller.</param>
        /// <param name="httpContext">HTTP request data for setting cookie.</param>
        /// <returns>Returns sign in status.</returns>
        Task<SecuritySignInModel> ChangePasswordAndSignInAsync(ChangePasswordModel model, ModelStateDictionary modelState, HttpContext httpContext);

        /// <summary>
        /// Registers user extension name on Microsoft login page.
        /// </summary>
        /// <param name="model">Security sign in model.</param>
        Task RegisterMicrosoftSignInAsync(SecuritySignInModel model);
    }
}
