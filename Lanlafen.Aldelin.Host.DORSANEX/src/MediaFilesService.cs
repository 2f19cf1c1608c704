using System;
using System.Linq;
using DORSANEX.Core.DO.Context;
using DORSANEX.Core.DO.Repository;
using DORSANEX.Core.Grid;
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.Orm;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    /// <summary>
    /// The media files of an owner through their view and input models (MediaFileController). The content is
    /// stored by <see cref="IMediaFileDataService"/> (shared by hash, removed with its last file); the fields the
    /// input model carries are written by the registered MediaFileFactory, which only updates.
    /// </summary>
    public class MediaFilesService : IMediaFilesService
    {
        private readonly IDatabaseContext dbContext;
        private readonly IRepositoryBase<MediaFileViewModel, MediaFileInputModel> repository;
        private readonly IEntityFactory<MediaFile, MediaFileInputModel> entityFactory;
        private readonly IMapperBase<MediaFile, MediaFileViewModel> entityMapper;
        private readonly IMediaFileDataService mediaFileDataService;

        public MediaFilesService(
            IDatabaseContext dbContext,
            IRepositoryBase<MediaFileViewModel, MediaFileInputModel> repository,
            IEntityFactory<MediaFile, MediaFileInputModel> entityFactory,
            IMapperBase<MediaFile, MediaFileViewModel> entityMapper,
            IMediaFileDataService mediaFileDataService)
        {
            this.dbContext = dbContext;
            this.repository = repository;
            this.entityFactory = entityFactory;
            this.entityMapper = entityMapper;
            this.mediaFileDataService = mediaFileDataService;
        }

        public MediaFileViewModel Get(long id)
        {
            return repository.Get(id);
        }

        public MediaFileViewModel Add(MediaFileInputModel dto)
        {
            // The data service checks the name, stores the content and puts the file last; the factory writes the rest.
            var file = mediaFileDataService.CreateMediaFile(dto.OwnerId, dto.FileName, dto.FileData);
            entityFactory.Update(file, dto);
            return entityMapper.Map(file);
        }

        public MediaFileViewModel Update(MediaFileInputModel dto)
        {
            var file = mediaFileDataService.GetMediaFile(dto.Id);
            if (dto.FileData != null)
            {
                // New content: the file is made again from it in the old one's place.
                var owner = file.Owner;
                var order = file.Order;
                mediaFileDataService.RemoveMediaFile(file);
                file = mediaFileDataService.CreateMediaFile(owner, dto.FileName, dto.FileData);
                file.Order = order;
            }

            mediaFileDataService.UpdateMediaFile(new MediaFileEditModel
            {
                Id = file.Id,
                FileNameOverride = dto.FileName,
                Description = dto.Description,
                IsRequiredToView = dto.IsRequiredToView
            });
            return entityMapper.Map(file);
        }

        public long Delete(long id)
        {
            var file = mediaFileDataService.GetMediaFile(id);
            var ownerId = file.Owner.Id;
            mediaFileDataService.RemoveMediaFile(file);
            return ownerId;
        }

        public GridRequestResult<MediaFileViewModel> GetGrid(long ownerId, GridRequestOptions gridRequestOptions, Func<string, string>? renamer = null, Func<Enum, string>? localizer = null)
        {
            return dbContext.Session.Query.All<MediaFile>().Where(x => x.Owner.Id == ownerId).OrderBy(x => x.Order)
                .ToGridRequestResult(gridRequestOptions, entityMapper.Map, renamer, localizer: localizer);
        }

        public void MoveUp(long id)
        {
            mediaFileDataService.MoveUp(id);
        }

        public void MoveDown(long id)
        {
            mediaFileDataService.MoveDown(id);
        }
    }
}
