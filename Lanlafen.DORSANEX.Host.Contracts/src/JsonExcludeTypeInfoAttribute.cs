/*
 * Empty marker attribute applied to several data transfer classes here.
 */
namespace Lanlafen.DORSANEX.Host.Contracts;

public class JsonExcludeTypeInfoAttribute : Attribute
{
}
