/*
 * Flat property bag for a technology: id, name and description.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class TechnologyThinModel
    {
        public long Id { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
    }
}
