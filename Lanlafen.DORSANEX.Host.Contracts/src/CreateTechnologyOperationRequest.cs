/*
 * Request payload carrying the name, category and description for a new technology operation.
 */
namespace Lanlafen.DORSANEX.Host.Contracts;

public class CreateTechnologyOperationRequest
{
    public string Name { get; set; }
    public TechnologyOperationCategory Category { get; set; }
    public string Description { get; set; }
}
