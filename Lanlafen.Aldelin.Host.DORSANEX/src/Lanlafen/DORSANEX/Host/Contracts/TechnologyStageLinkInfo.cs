/*
 * Three ids that link a stage to a technology and one of its versions. Unset ids default to 0.
 */
namespace Lanlafen.DORSANEX.Host.Contracts
{
    public class TechnologyStageLinkInfo
    {
        public long TechnologyId { get; set; }

        public long TechnologyVersionId { get; set; }

        public long StageId { get; set; }
    }
}
