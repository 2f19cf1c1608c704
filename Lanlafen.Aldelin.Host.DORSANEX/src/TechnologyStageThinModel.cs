/*
 * Flat property bag for a technology stage: id, name, order and a TechnologyVersion value.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class TechnologyStageThinModel
    {
        public long Id { get; set; }
        public string Name { get; set; }
        public int Order { get; set; }
        public long TechnologyVersion { get; set; }
    }
}
