/*
 * Swagger-annotated model describing one API: its identifier, display name and whether it is
 * available.
 */
using Swashbuckle.AspNetCore.Annotations;

namespace Lanlafen.DORSANEX.Host.Contracts;

[SwaggerSchema("API description")]
public class ApiSpecification
{
    [SwaggerSchema("API identifier")]
    public string Name { get; set; }

    [SwaggerSchema("API display name")]
    public string DisplayName { get; set; }

    [SwaggerSchema("Is API available")]
    public bool IsAvailable { get; set; }
}
