/*
 * Defines a not-found exception for a missing department; its message is the localized
 * "departmentNotFound" resource text.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX
{
    using global::DORSANEX.Core.Exceptions;
    using Lanlafen.Aldelin.Host.Base;

    public class DepartmentNotFoundException: BusinessObjectNotFoundException
    {

        #region Constructors

        public DepartmentNotFoundException()
            : base(ResourceManager.GetString("departmentNotFound"))
        {

        }

        #endregion
    }
}
