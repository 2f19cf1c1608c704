/*
 * Minimal id and name reference to a component.
 */
namespace Lanlafen.DORSANEX.Host.Contracts
{
    public class ComponentDto
    {
        public long Id { get; set; }

        public string Name { get; set; }
    }
}
