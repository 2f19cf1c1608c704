/*
 * Read rule subtype that adds no settings to the base rule.
 */
namespace Lanlafen.DORSANEX.Contracts;

public class OpcUaReadSkipRule : OpcUaReadRule
{

}
