/*
 * Maps control program type entities to any DTO type with a parameterless constructor, copying
 * only Id and Name, as an expression tree for the base mapper.
 */
using System;
using System.Linq.Expressions;
using DORSANEX.Core.DO;
using DORSANEX.Core.DO.Repository;
using Lanlafen.Aldelin.Host.DORSANEX;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class ControlProgramTypeBaseMapper<TDto>: MapperBase<ReferenceBookOfControlProgramType, TDto> where TDto : class, IControlProgramTypeModel, new()
    {
        protected override Expression<Func<ReferenceBookOfControlProgramType, TDto>> MapExpression =>
            entity => new TDto
            {
                Id = entity.Id,
                Name = entity.Name
            };
    }
}
