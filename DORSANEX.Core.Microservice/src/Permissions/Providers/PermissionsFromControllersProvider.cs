/*
 * Lists the authorization policy names that controller actions require. It walks every MVC action
 * descriptor and reads the [Authorize] attributes on the action method and its controller. Each
 * policy is paired with a ControllerName.MethodName source label. The query is lazy, so
 * descriptors and attributes are read again each time the result is enumerated.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using DORSANEX.Core.Microservice.Permissions.Providers;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc.Controllers;
using Microsoft.AspNetCore.Mvc.Infrastructure;

namespace DORSANEX.Core.Microservice.Permissions.Providers
{
    /// <summary>
    /// Поставщик прав сформированный на основе контроллеров.
    /// </summary>
    public class PermissionsFromControllersProvider : IRequiredPermissionsProvider
    {
        /// <summary>
        /// <see cref="Microsoft.AspNetCore.Mvc.Infrastructure.IActionDescriptorCollectionProvider"/>
        /// </summary>
        private readonly IActionDescriptorCollectionProvider actionDescriptor;

        /// <summary />
        public PermissionsFromControllersProvider(IActionDescriptorCollectionProvider actionDescriptor)
        {
            this.actionDescriptor = actionDescriptor;
        }

        /// <inheritdoc />
        public IEnumerable<PermissionSearchResult> FindRequiredPermissions()
        {
            // OfType drops descriptors that are not controller actions. One action with two
            // policies gives two results with the same source label, and a policy shared by
            // several actions appears once per action.
            return actionDescriptor.ActionDescriptors.Items
                .OfType<ControllerActionDescriptor>()
                .SelectMany(x => GetPermissionsFromAttributes(x).Select(permission => new {
                    Permission = permission,
                    Source = $"{x.ControllerTypeInfo.Name}.{x.MethodInfo.Name}"
                })).Select(x => new PermissionSearchResult(x.Permission, x.Source));
        }

        /// <summary>
        /// GetCustomAttributes&lt;T&gt; on a MemberInfo includes inherited attributes by default,
        /// so [Authorize] on a base controller class or a base method declaration counts too.
        /// </summary>
        private IEnumerable<string> GetPermissionsFromAttributes(ControllerActionDescriptor descriptor)
        {
            // Method attributes come first, then controller attributes; Distinct drops a policy
            // named on both. An [Authorize] without a policy is skipped.
            return (descriptor.MethodInfo?.GetCustomAttributes<AuthorizeAttribute>() ??
                        Array.Empty<AuthorizeAttribute>())
                        .Concat(descriptor.ControllerTypeInfo?.GetCustomAttributes<AuthorizeAttribute>() ??
                                Array.Empty<AuthorizeAttribute>())
                        .Select(x => x.Policy)
                        .Where(x => x != null)
                        .Distinct();
        }
    }
}
