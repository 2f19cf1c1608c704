/*
 * Identifies a control program version by an Id that the public constructor sets and nothing later
 * changes.
 */
using DORSANEX.Core.Contracts;

namespace DORSANEX.Adapter.Dto
{
    public class VersionOfControlProgramDto : IIdContainer
    {
        public long Id { get; private set; }

        public VersionOfControlProgramDto(long id)
        {
            Id = id;
        }

        private VersionOfControlProgramDto()
        {

        }
    }
}
