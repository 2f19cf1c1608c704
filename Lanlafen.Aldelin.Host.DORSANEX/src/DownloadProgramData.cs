/*
 * Stores the raw bytes of a downloaded program with their file format and a hash computed from
 * those bytes, indexed for lookup by hash. Both public constructors set the three fields
 * identically; one binds the entity to an explicit session. Data is lazily loaded, so reading the
 * format or hash does not fetch the byte array.
 */
using System;
using DORSANEX.Adapter.Tests.CommandHandlers.NcSubProgramEvent;
using Lanlafen.DORSANEX.Contracts;
using Lanlafen.Orm;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    [HierarchyRoot]
    [Index("Hash")]
    public class DownloadProgramData : DORSANEXDomainObject, IProgramDataOwner
    {
        [Field(LazyLoad = true, Length = int.MaxValue)]
        public byte[] Data { get; private set; }

        [Field]
        public FileFormat Format { get; private set; }

        [Field]
        public ulong Hash { get; private set; }

        /// <param name="data">Массив байт</param>
        /// <param name="format">Формат файла данных программы</param>
        public DownloadProgramData(byte[] data, FileFormat format)
        {
            Data   = data;
            Format = format;
            // Hash is derived from Data only here and the setters are private, so the two stay
            // consistent after construction.
            Hash   = FileHelper.CalculateHash(data);
        }

        public DownloadProgramData(Session session, byte[] data, FileFormat format) : this(session)
        {
            Data   = data;
            Format = format;
            Hash   = FileHelper.CalculateHash(data);
        }

        private DownloadProgramData(Session session) : base(session)
        {
        }
    }
}
