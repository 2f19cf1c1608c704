/*
 * Projects a media file entity into any TDto with a parameterless constructor, mapping
 * FileNameOverride back to FileName and carrying the display Order.
 */
using System;
using System.Linq.Expressions;
using DORSANEX.Core.DO.Repository;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class MediaFileMapper<TDto> : MapperBase<MediaFile, TDto>
    where TDto : class, IMediaFileModel, new()
{
    protected override Expression<Func<MediaFile, TDto>> MapExpression =>
        entity => new TDto
        {
            Id = entity.Id,
            Description = entity.Description,
            FileName = entity.FileNameOverride,
            IsRequiredToView = entity.IsRequiredToView,
            Order = entity.Order,
        };
}
