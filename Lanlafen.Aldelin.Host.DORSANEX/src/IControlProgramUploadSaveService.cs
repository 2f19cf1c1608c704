/*
 * Saves one submitted upload item together with its file model and the fields shared across the
 * submit. AddLinks ties a control program version to subprogram versions by their ids.
 */
using DORSANEX.Adapter.Tests.CommandHandlers.NcSubProgramEvent;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public interface IControlProgramUploadSaveService
    {
        ControlProgramSaveResult Save(ControlProgramUploadSubmitItem item, FileModel fileModel, ControlProgramUploadSubmitCommonFields commonFields);

        void AddLinks(long cpVersionId, long[] spVersionIds);
    }
}
