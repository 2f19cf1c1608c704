/*
 * Intermediate fluent step that holds the shared setup and turns a source-property selector into
 * the object whose To call registers the inheritor.
 */
using System.Linq.Expressions;
using AutoMapper;

namespace Lanlafen.DORSANEX.Common;

public class InheritorMapSetup<TTarget, TSource>
    where TTarget : class
    where TSource : class
{
    private readonly InheritanceMapSetupContainer.InheritanceMapSetup<TTarget, TSource> setup;

    public InheritorMapSetup(InheritanceMapSetupContainer.InheritanceMapSetup<TTarget, TSource> setup)
    {
        ArgumentNullException.ThrowIfNull(setup);
        this.setup = setup;
    }

    public InheritorMapToDtoSetup<TTarget, TSource, TSourceChild> From<TSourceChild>(Expression<Func<TSource, TSourceChild>> targetInheritorSelector) 
        where TSourceChild : class
    {
        ArgumentNullException.ThrowIfNull(targetInheritorSelector);
        // The expression is kept uncompiled so that To can read the property name and pass it to
        // ForMember.
        return new InheritorMapToDtoSetup<TTarget, TSource, TSourceChild>(setup, targetInheritorSelector);
    }
}
