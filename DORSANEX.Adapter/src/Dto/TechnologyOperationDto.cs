/*
 * Refers to a technology operation only by its settable Id.
 */
using DORSANEX.Core.Contracts;

namespace DORSANEX.Adapter.Dto
{
    public class TechnologyOperationDto: IIdContainer
    {
        public long Id { get; set; }
    }
}
