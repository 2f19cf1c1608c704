/*
 * Asynchronously builds upload data for many upload models and returns it keyed by Guid. settings
 * is optional and defaults to null.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public interface IControlProgramUploadDataService
    {
        Task<IReadOnlyDictionary<System.Guid, ControlProgramUploadDataModel>> GetDataAsync(IEnumerable<IControlProgramUploadModel> uploadModels, ControlProgramUploadSameDataModelSettings settings = null);
    }
}
