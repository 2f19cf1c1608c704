/*
 * Refers to a technology version only by its settable Id.
 */
using DORSANEX.Core.Contracts;

namespace DORSANEX.Adapter.Dto
{
    public class TechnologyVersionDto: IIdContainer
    {
        public long Id { get; set; }
    }
}
