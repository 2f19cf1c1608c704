/*
 * Defines a business exception naming a missing permission through the localized
 * "insufficientPermissions0" text.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX
{
    using global::DORSANEX.Core.Exceptions;
    using Lanlafen.Aldelin.Host.Base;

    public class InsufficientPermissionsException: BusinessException
    {

        public InsufficientPermissionsException(string permissionName)
            : base(ResourceManager.GetString("insufficientPermissions0", permissionName))
        { }
    }
}
