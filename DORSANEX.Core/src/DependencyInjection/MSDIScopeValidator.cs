/*
 * Tells whether a service provider is the root DI scope by reading an IsRootScope property from
 * its concrete type through a compiled delegate. The delegate is built once, from the first
 * instance's provider type, and cached in a static field that all later instances use.
 */
namespace DORSANEX.Core.DependencyInjection;

using System.Linq.Expressions;

using DORSANEX.Core.Exceptions;

using Microsoft.Extensions.DependencyInjection;

public class MSDIScopeValidator : IDIScopeValidator
{
    private static Func<IServiceProvider, bool> isRootScope;
    private readonly IServiceProvider currentServiceProvider;

    public MSDIScopeValidator(IServiceProvider currentServiceProvider)
    {
        this.currentServiceProvider = currentServiceProvider;

        if (isRootScope == null)
        {
            BuildScopeChecker();
        }
    }

    private void BuildScopeChecker()
    {
        var providerInstanceType = currentServiceProvider.GetType();

        var provider = Expression.Parameter(typeof(IServiceProvider), "providerToValidate");
        // The concrete provider type must have an IsRootScope property, or this expression cannot
        // be built.
        var getIsRootScopeExpression = Expression.Property(Expression.TypeAs(provider, providerInstanceType), "IsRootScope");

        var lambda = Expression.Lambda<Func<IServiceProvider, bool>>(getIsRootScopeExpression, provider);

        isRootScope = lambda.Compile();
    }

    public void EnsureItIsNotRootScope()
    {
        if (isRootScope(currentServiceProvider))
        {
            throw new RootScopeException();
        }
    }
}
