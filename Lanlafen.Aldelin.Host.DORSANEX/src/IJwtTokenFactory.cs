/*
 * Builds a token carrying the given permission strings.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX;

public interface IJwtTokenFactory
{
    IToken Build(params string[] tokenPermissions);
}
