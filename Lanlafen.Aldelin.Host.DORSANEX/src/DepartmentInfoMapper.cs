/*
 * Maps a department entity to its view model by copying id, name and description.
 */
using DORSANEX.Core.DO.Repository;
using System;
using System.Linq.Expressions;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class DepartmentInfoMapper : MapperBase<DORSANEXDepartment, DepartmentInfoViewModel>
    {

        /// <summary>
        /// As an expression tree, this mapping can be composed into an IQueryable projection and
        /// not only run in memory.
        /// </summary>
        protected override Expression<Func<DORSANEXDepartment, DepartmentInfoViewModel>> MapExpression => entity => new DepartmentInfoViewModel
        {
            Id = entity.Id,
            Name = entity.Name,
            Description = entity.Description
        };
    }
}
