/*
 * Defines a not-found exception for a work center group, with or without the requested id.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX
{
    using global::DORSANEX.Core.Exceptions;
    using Lanlafen.Aldelin.Host.Base;

    public class WorkCenterGroupNotFoundException: BusinessObjectNotFoundException
    {

        #region Constructors

        public WorkCenterGroupNotFoundException()
            : base(ResourceManager.GetString("workCenterGroupNotFound")) { }

        /// <summary>
        /// The id goes to the base constructor only; the message text matches the parameterless
        /// overload.
        /// </summary>
        public WorkCenterGroupNotFoundException(long id)
            : base(id, ResourceManager.GetString("workCenterGroupNotFound")) { }

        #endregion
    }
}
