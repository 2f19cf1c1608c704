// Stand-in for Microsoft.Identity.Web.UI's AddMicrosoftIdentityUI: adds this assembly's account
// controller (MicrosoftIdentity/Account/...) to the MVC application parts.
using Microsoft.Extensions.DependencyInjection;

namespace Microsoft.Identity.Web.UI;

public static class MvcBuilderExtensions
{
  public static IMvcBuilder AddMicrosoftIdentityUI(this IMvcBuilder builder) =>
    builder.AddApplicationPart(typeof(MvcBuilderExtensions).Assembly);
}
