/*
 * Serves a grid of the media files that belong to the owner named in the request options, as edit
 * models sorted by Order, with the grid options applied by ToGridRequestResult.
 */
using System;
using System.Linq;
using DORSANEX.Core.DO.Context;
using DORSANEX.Core.Grid;
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.Orm;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class MediaFileGridRequestOptions : GridRequestOptions
    {
        /// <summary>
        /// Id of the owner whose files the grid lists.
        /// </summary>
        public long OwnerId { get; set; }
    }

    [Serializable]
    public class MediaFileGridService : IMediaFileGridService
    {
        private IDatabaseContext databaseContext;
        
        public MediaFileGridService(IDatabaseContext dbContext)
        {
            databaseContext = dbContext;
        }
        
        public GridRequestResult<MediaFileEditModel> GetGrid(MediaFileGridRequestOptions gridOptions)
        {
            // The owner filter and the sort are part of the query before the grid options are
            // applied; each entity is projected to its editable fields only.
            return databaseContext.Session.Query.All<MediaFile>().Where(x => x.Owner.Id == gridOptions.OwnerId).OrderBy(x=>x.Order).ToGridRequestResult(
                gridOptions,
                entity => new MediaFileEditModel
                {
                    Id = entity.Id,
                    Description = entity.Description,
                    FileNameOverride = entity.FileNameOverride,
                    IsRequiredToView = entity.IsRequiredToView
                });
        }
    }
}
