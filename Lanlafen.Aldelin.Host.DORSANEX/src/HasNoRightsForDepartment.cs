/*
 * Defines exceptions for missing rights to a department. The overloads format one resource key
 * with a name, an id, or no value.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX
{
    using global::DORSANEX.Core.Exceptions;
    using Lanlafen.Aldelin.Host.Base;

    /// <summary>
    /// It derives from BusinessObjectNotFoundException, so not-found handlers also catch these
    /// exceptions.
    /// </summary>
    public class HasNoRightsForDepartment: BusinessObjectNotFoundException
    {

        #region Constructors

        public HasNoRightsForDepartment(string name)
            : base(ResourceManager.GetString("hasNoRightsForDepartmentX", name))
        {

        }

        public HasNoRightsForDepartment(long id)
            : base(ResourceManager.GetString("hasNoRightsForDepartmentX", id))
        {

        }

        public HasNoRightsForDepartment()
            : base(ResourceManager.GetString("hasNoRightsForDepartmentX"))
        {

        }

        #endregion
    }
}
