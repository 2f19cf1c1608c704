/*
 * Lets a record expose downloaded program data and error data through two settable properties.
 */
using DORSANEX.Adapter.Tests.CommandHandlers.NcSubProgramEvent;

namespace DORSANEX.Adapter.Core.MessageHandlers.NcSubProgramEvent
{
    public interface IDownloadedProgramOwner
    {
        DownloadProgramDataDto ProgramData { get; set; }

        DownloadProgramErrorDataDto ErrorData { get; set; }
    }
}
