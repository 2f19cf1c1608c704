/*
 * Registers one inheritor: when a chosen TSource property (the child) is non-null, TSource maps to
 * TTargetInheritor, and the reverse map rebuilds that property from the inheritor. To wires the
 * AutoMapper maps in both directions and then adds the runtime dispatch entry to the shared setup.
 */
using System.Linq.Expressions;
using AutoMapper;

namespace Lanlafen.DORSANEX.Common;

public class InheritorMapToDtoSetup<TTarget, TSource, TSourceChild>
    where TTarget : class
    where TSource : class
    where TSourceChild : class
{
    private readonly InheritanceMapSetupContainer.InheritanceMapSetup<TTarget, TSource> setup;
    private readonly Expression<Func<TSource, TSourceChild>> selector;

    public InheritorMapToDtoSetup(InheritanceMapSetupContainer.InheritanceMapSetup<TTarget, TSource> setup, Expression<Func<TSource, TSourceChild>> selector)
    {
        ArgumentNullException.ThrowIfNull(setup);
        ArgumentNullException.ThrowIfNull(selector);
        this.setup = setup;
        this.selector = selector;
    }

    public void To<TTargetInheritor>(Action<IMappingExpression<TSource, TTargetInheritor>>? extension = null,
        Action<IMappingExpression<TTargetInheritor, TSourceChild>>? reversedExtension = null)
        where TTargetInheritor : class, TTarget
    {
        var selectedPropertyName = GetSelectedPropertyName();
        // The compiled delegate serves both as the IncludeMembers source and as the non-null test
        // used by Map at runtime.
        var compiled = selector.Compile();

        // Creates the child-to-inheritor maps, or skips if they already exist. IncludeMembers
        // below needs this map to copy the child's members.
        setup.AddMapsBetweenSourceChildAndInheritor<TSourceChild, TTargetInheritor>(reversedExtension);

        // IncludeMembers makes the inheritor take members from the child object as well as from
        // TSource itself.
        var mapExpression = setup.Profile
            .CreateMap<TSource, TTargetInheritor>()
            .IncludeMembers(x => compiled(x));

        if (extension != null)
        {
            extension(mapExpression);
        }

        // The base TTarget-to-TSource map ignores the child property, since only the inheritor map
        // below knows how to fill it.
        setup.ToTargetDto
            .ForMember(selector, x => x.Ignore());
        // IncludeBase reuses the base map's member settings. The child property is then mapped
        // from the whole inheritor through the reverse child map.
        setup.Profile.CreateMap<TTargetInheritor, TSource>()
            .IncludeBase<TTarget, TSource>()
            .ForMember(selector, x => x.MapFrom(s => s));
        // Registered last, so a failure above leaves no dispatch entry pointing at missing maps.
        setup.AddMap<TTargetInheritor>(selectedPropertyName, compiled);
    }

    private string GetSelectedPropertyName()
    {
        // For x => x.Child this returns "Child". Any other body gives a placeholder, which only
        // shows up in error messages.
        if (selector.Body is not MemberExpression selectorExpression)
        {
            return "Not a property selector";
        }

        return selectorExpression.Member.Name;
    }

}
