/*
 * Copies the name and description from a department input model onto a department entity, on top
 * of the base factory built over a database context.
 */
using DORSANEX.Core.DO.Context;
using DORSANEX.Core.DO.Repository;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class DepartmentInfoFactory : EntityFactoryBase<DORSANEXDepartment, DepartmentInfoInputModel>
    {
        /// <summary>
        /// The isCreation flag is not read, so creating and updating write the same two fields.
        /// </summary>
        protected override void InternalUpdate(
          DORSANEXDepartment entity,
          DepartmentInfoInputModel dto,
          bool isCreation)
        {
            entity.Name = dto.Name;
            entity.Description = dto.Description;
        }

        public DepartmentInfoFactory(IDatabaseContext databaseContext)
        : base(databaseContext)
        {
        }
    }
}
