/*
 * Node configuration subtype that carries no data beyond its type.
 */
namespace Lanlafen.DORSANEX.Contracts;

public class EmptyNodeConfig : NodeConfig
{

}
