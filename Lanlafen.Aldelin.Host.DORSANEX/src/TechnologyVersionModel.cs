/*
 * Flat property bag for a technology version: id, name, version number, technology name and a
 * ProductVersion value.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class TechnologyVersionModel
    {
        public long Id { get; set; }
        public string Name { get; set; }
        public int VersionNumber { get; set; }
        public string TechnologyName { get; set; }
        public long ProductVersion { get; set; }
    }
}
