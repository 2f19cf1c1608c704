/*
 * Lists every media file of one technology version in a single grid. The version's own files come
 * first; then, for each stage in order, come the stage's files followed by the files of each of
 * its operations in order, and each group is sorted by Order. The list is built in memory and
 * handed to ToGridRequestResult as a queryable. Each row gets the owner's type, name and a
 * position label, worked out from the owner's runtime type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DORSANEX.Core.DO.Context;
using DORSANEX.Core.Grid;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    [Serializable]
    public class TechnologyMediaFileGridService : ITechnologyMediaFileGridService
    {
        private IDatabaseContext databaseContext;
        
        public TechnologyMediaFileGridService(IDatabaseContext dbContext)
        {
            databaseContext = dbContext;
        }
        
        public GridRequestResult<TechnologyMediaFileGridModel> GetGrid(MediaFileGridRequestOptions gridOptions)
        {
            // OwnerId here is a TechnologyVersion id, and Single throws if none matches.
            var context = databaseContext.Session.Query.Single<TechnologyVersion>(gridOptions.OwnerId);
            var files = context.MediaFiles.OrderBy(x => x.Order).ToList();
            var stages = context.Stages.ToArray();
            foreach (var stage in stages.OrderBy(x => x.Order))
            {
                files.AddRange(stage.MediaFiles.OrderBy(x => x.Order));
                var operations = stage.Operations.OrderBy(x => x.Order).ToArray();
                foreach (var operation in operations)
                {
                    files.AddRange(operation.MediaFiles.OrderBy(x => x.Order));
                }

            }
            // AsQueryable wraps the in-memory list, so the grid options are evaluated with LINQ to
            // Objects over it.
            return files.AsQueryable().ToGridRequestResult(
                gridOptions,
                entity =>
                {
                    var (ownerType, ownerName, ownerOrder) = GetOwnerData(entity.Owner);
                    
                    return new TechnologyMediaFileGridModel
                    {
                        Id = entity.Id,
                        OwnerType = ownerType,
                        OwnerName = ownerName,
                        OwnerOrder = ownerOrder,
                        Description = entity.Description,
                        FileNameOverride = entity.FileNameOverride,
                        IsRequiredToView = entity.IsRequiredToView
                    };
                });
        }

        private static (MediaFileOwnerType ownerType, string ownerName, string ownerOrder) GetOwnerData(IMediaFileOwner entity)
        {
            switch (entity)
            {
                // A stage is labelled by its own Order, such as "3"; versions and jobs get an
                // empty label.
                case TechnologyStage ts: return (MediaFileOwnerType.TechnologyStage, ts.Name, $"{ts.Order}");
                case TechnologyVersion tv: return (MediaFileOwnerType.TechnologyVersion, tv.Name, string.Empty);
                case MaintenanceJob job: return (MediaFileOwnerType.MaintenanceJob, job.Name, string.Empty);
                case ProductionJob job: return (MediaFileOwnerType.ProductionJob, job.Name, string.Empty);
                // An operation is labelled stage order, a dot, then operation order, so operation
                // 2 of stage 3 shows as "3.2".
                case TextTechnologyOperation operation: return (MediaFileOwnerType.TextTechnologyOperation, operation.Name, $"{operation.Stage.Order}.{operation.Order}");
                case NCProgramTechnologyOperation operation: return (MediaFileOwnerType.NCProgramTechnologyOperation, operation.Name, $"{operation.Stage.Order}.{operation.Order}");
                case DataInputTechnologyOperation operation: return (MediaFileOwnerType.DataInputTechnologyOperation, operation.Name, $"{operation.Stage.Order}.{operation.Order}");
                case QualityControlTechnologyOperation operation: return (MediaFileOwnerType.QualityControlTechnologyOperation, operation.Name, $"{operation.Stage.Order}.{operation.Order}");
                // Any other owner type throws NotImplementedException, so a new owner kind needs a
                // case here before its files can appear in this grid.
                default: throw new NotImplementedException();
            }
        }
    }
}
