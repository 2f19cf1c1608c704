/*
 * Entity factory for media files that copies editable fields from an input DTO onto an entity.
 */
using DORSANEX.Core.Contracts;
using DORSANEX.Core.DO.Context;
using DORSANEX.Core.DO.Repository;
using MediaFile = Lanlafen.Aldelin.Host.DORSANEX.MediaFile;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class MediaFileFactory<TDto> : EntityFactoryBase<MediaFile, TDto>
    where TDto : IIdContainer, IMediaFileInputModel
{
    protected override MediaFile ConstructEntity(TDto dto)
    {
        throw new System.NotImplementedException();
    }

    protected override void InternalUpdate(MediaFile entity, TDto dto, bool isCreation)
    {
        // The same three fields are copied on creation and update. The DTO's FileName goes into
        // FileNameOverride, the field the mapper reads back as FileName.
        entity.FileNameOverride = dto.FileName;
        entity.Description = dto.Description;
        entity.IsRequiredToView = dto.IsRequiredToView;
    }

    public MediaFileFactory(IDatabaseContext databaseContext)
        : base(databaseContext)
    {
    }
}
