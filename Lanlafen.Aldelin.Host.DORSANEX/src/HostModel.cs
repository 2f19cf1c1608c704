/*
 * Describes the host itself for a view. The id is fixed at 0 and the name is fixed, while the
 * address and version are passed in.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX
{
    /// <summary>
    /// Model for dorsanex host view item
    /// </summary>
    public class HostModel
    {
        public long Id { get; set; }
        public string Name { get; set; }
        
        public string HostAddress { get; set; }
        public string DorsanexHostVersion { get; set; }

        public HostModel(string address, string productVersion)
        {
            Id = 0;
            Name = "DORSANEX Host";
            HostAddress = address;
            DorsanexHostVersion = productVersion;       
        }
    }
}
