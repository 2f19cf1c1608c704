using System;
using System.Linq.Expressions;
using DORSANEX.Core.DO.Repository;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    /// <summary>
    /// Maps a processing type to a DTO holding only its Id and Name.
    /// </summary>
    public class ProcessingTypeBaseMapper<TDto> : MapperBase<ReferenceBookOfControlProgramProcessingType, TDto> where TDto : class, IProcessingTypeModel, new()
    {
        protected override Expression<Func<ReferenceBookOfControlProgramProcessingType, TDto>> MapExpression =>
            entity => new TDto
            {
                Id = entity.Id,
                Name = entity.Name
            };
    }
}
