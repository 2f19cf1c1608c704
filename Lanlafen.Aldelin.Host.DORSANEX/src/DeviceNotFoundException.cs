/*
 * Defines a not-found exception for a missing device; its message is the localized
 * "deviceNotFound" resource text.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX
{
    using global::DORSANEX.Core.Exceptions;
    using Lanlafen.Aldelin.Host.Base;

    public class DeviceNotFoundException: BusinessObjectNotFoundException
    {

        #region Constructors

        public DeviceNotFoundException()
            : base(ResourceManager.GetString("deviceNotFound"))
        {

        }

        #endregion
    }
}
