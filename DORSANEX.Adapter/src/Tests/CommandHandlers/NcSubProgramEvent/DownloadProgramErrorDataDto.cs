/*
 * Holds an error text together with a caller-supplied hash. Both values are fixed by the
 * constructor, and Id is never assigned here.
 */
using DORSANEX.Core.Contracts;
using Lanlafen.DORSANEX.Contracts;

namespace DORSANEX.Adapter.Tests.CommandHandlers.NcSubProgramEvent
{
    public class DownloadProgramErrorDataDto : IIdContainer, IProgramDataErrorOwner
    {
        public string Data { get; private set; }
        public ulong Hash { get; private set; }
        public long Id { get; private set; }

        private DownloadProgramErrorDataDto()
        {

        }

        public DownloadProgramErrorDataDto(string data, ulong hash)
        {
            Data = data;
            Hash = hash;
        }
    }
}
