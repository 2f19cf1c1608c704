/*
 * Read rule subtype that adds no settings to the base rule's Id.
 */
namespace Lanlafen.DORSANEX.Contracts;

public class OpcUaReadAsComplexTypeRule : OpcUaReadRule
{

}
