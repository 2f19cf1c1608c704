// Stand-in for Ocelot's UpstreamHeaderTemplate: a header a route requires. Lanlafen.DORSANEX.Web gives its routes none.
namespace Ocelot.Configuration;

public class UpstreamHeaderTemplate
{
}
