/*
 * Defines an exception for a department name that already exists.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX
{
    using global::DORSANEX.Core.Exceptions;
    using Lanlafen.Aldelin.Host.Base;

    public class DuplicateDepartmentNameException: BusinessObjectNotFoundException
    {

        #region Constructors

        /// <summary>
        /// It derives from BusinessObjectNotFoundException, so handlers catching not-found errors
        /// also catch it.
        /// </summary>
        public DuplicateDepartmentNameException(string name)
            : base(ResourceManager.GetString("departmentXAlreadyExists", name))
        {

        }

        #endregion
    }
}
