// Stand-in for Ocelot's UpstreamHeaderTemplate: a header a route requires. 046 gives its routes none.
namespace Ocelot.Configuration;

public class UpstreamHeaderTemplate
{
}
