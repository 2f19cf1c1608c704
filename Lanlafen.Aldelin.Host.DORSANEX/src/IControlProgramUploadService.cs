/*
 * An async upload workflow scoped to a session. Files are added under a session Guid, read back,
 * removed by item ids, recalculated one item at a time, and submitted.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public interface IControlProgramUploadService
    {
        Task<ControlProgramUploadResult> GetAsync(Guid sessionId);

        Task<bool> AddAsync(Guid sessionId, List<FileModel> models);

        Task<ControlProgramUploadSubmitResult> SubmitAsync(Guid sessionId, ControlProgramUploadSubmitModel model);

        Task<ControlProgramUploadRemoveResult> RemoveAsync(Guid sessionId, List<Guid> itemIds);

        /// <summary>
        /// Recalculation takes the item's name, file name and format as arguments and returns a
        /// same-data result for that single item.
        /// </summary>
        Task<ControlProgramUploadSameDataModelResult> RecalculateItemAsync(Guid sessionId, Guid itemId, string itemName, string itemFileName, Lanlafen.DORSANEX.Contracts.FileFormat itemFileFormat);
    }
}
