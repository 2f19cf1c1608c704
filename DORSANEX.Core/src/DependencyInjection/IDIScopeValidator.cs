/*
 * Checks that the current service provider is not the root DI scope.
 */
namespace DORSANEX.Core.DependencyInjection;

public interface IDIScopeValidator
{
    void EnsureItIsNotRootScope();
}
