/*
 * Holds a program download's error text with an indexed hash. Unlike DownloadProgramData, Hash is
 * not computed from Data here and both setters are public, so the caller must keep them
 * consistent.
 */
using DORSANEX.Adapter.Tests.CommandHandlers.NcSubProgramEvent;
using Lanlafen.Orm;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    [HierarchyRoot]
    [Index("Hash")]
    public class DownloadProgramErrorData : DORSANEXDomainObject, IProgramDataErrorOwner
    {
        [Field(Length = int.MaxValue)]
        public string Data { get; set; }

        [Field]
        public ulong Hash { get; set; }

        public DownloadProgramErrorData()
        {
        }

        private DownloadProgramErrorData(Session session) : base(session)
        {
        }
    }
}
