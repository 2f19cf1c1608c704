/*
 * Builds the default values for an options type.
 */
namespace DORSANEX.Core.Options;

public interface IOptionsSetup<TOptions>
{
    TOptions BuildDefaultOptions();
}
