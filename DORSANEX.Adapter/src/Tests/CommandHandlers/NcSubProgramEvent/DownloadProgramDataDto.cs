/*
 * Holds a downloaded program body with its file format and a caller-supplied hash. The constructor
 * stores the array reference without copying, so later edits to the caller's array show through
 * Data.
 */
using DORSANEX.Core.Contracts;
using Lanlafen.DORSANEX.Contracts;

namespace DORSANEX.Adapter.Tests.CommandHandlers.NcSubProgramEvent
{
    public class DownloadProgramDataDto : IIdContainer, IProgramDataOwner
    {
        public byte[] Data { get; private set; }
        public FileFormat Format { get; private set; }
        public ulong Hash { get; private set; }
        public long Id { get; private set; }

        private DownloadProgramDataDto()
        {

        }

        public DownloadProgramDataDto(byte[] data, FileFormat format, ulong hash)
        {
            Data = data;
            Format = format;
            Hash = hash;
        }
    }
}
