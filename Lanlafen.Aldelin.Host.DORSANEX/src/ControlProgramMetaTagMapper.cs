/*
 * Projects control program tag entities into any DTO type that exposes the tag fields and extra
 * fields. It gives the base mapper ControlProgramTag as the extra field owner kind.
 */
using System;
using System.Linq.Expressions;
using DORSANEX.Core.DO.Repository;
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class ControlProgramMetaTagMapper<TDto>: MapperWithExtraFields<ReferenceBookOfControlProgramTag, TDto>
        where TDto : class, IControlProgramMetaTagModel, IExtraFieldsModel, new()
    {
        protected override ExtraFieldOwnerType OwnerType => ExtraFieldOwnerType.ControlProgramTag;

        /// <summary>
        /// This is an expression tree rather than a delegate, so a consumer can inspect or
        /// translate it. ExtraFields is not assigned by this projection.
        /// </summary>
        protected override Expression<Func<ReferenceBookOfControlProgramTag, TDto>> MapExpression =>
        entity => new TDto
        {
            Id = entity.Id,
            Code = entity.Code,
            Behaviour = entity.Behaviour,
            Description = entity.Description
        };

        public ControlProgramMetaTagMapper(IExtraFieldsService extraFieldsService) : base(extraFieldsService) { }    
    }
}
