/*
 * Plain data carrier for one technology operation: its id, name, duration, category, type and
 * StageId.
 */
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class TechnologyOperationModel
    {
        public long Id { get; set; }
        public string Name { get; set; }
        public TimeSpan Duration { get; set; }
        public TechnologyOperationCategory OperationCategory { get; set; }
        public TechnologyOperationType OperationType { get; set; }
        public long StageId { get; set; }
    }
}
