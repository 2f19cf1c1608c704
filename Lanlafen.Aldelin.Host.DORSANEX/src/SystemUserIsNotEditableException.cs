/*
 * Defines a business exception that rejects edits to the system user; its message is the localized
 * "canNotEditSystemUser" text.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX
{
    using global::DORSANEX.Core.Exceptions;
    using Lanlafen.Aldelin.Host.Base;

    public class SystemUserIsNotEditableException: BusinessException
    {

        #region Constructors

        public SystemUserIsNotEditableException()
            : base(ResourceManager.GetString("canNotEditSystemUser"))
        {
        }

        #endregion
    }
}
