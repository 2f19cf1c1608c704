/*
 * Declares the same download request in asynchronous and synchronous forms, both returning a
 * DownloadProgramResponse.
 */
using System.Threading.Tasks;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public interface IDownloadProgramDataService
    {
        public Task<DownloadProgramResponse> DownloadProgramAsync(DownloadProgramRequest request);

        public DownloadProgramResponse DownloadProgram(DownloadProgramRequest request);
    }
}
