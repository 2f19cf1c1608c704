/*
 * Fluent wrapper around one shared inheritance setup. Each method hands the caller's callback a
 * part of that setup and returns the same builder, so calls can be chained. A null callback throws
 * ArgumentNullException before anything is changed.
 */
using System.Collections.Concurrent;
using System.Diagnostics.CodeAnalysis;
using AutoMapper;

namespace Lanlafen.DORSANEX.Common;

public class InheritanceMapBuilder<TTarget, TSource>
    where TTarget : class
    where TSource : class
{
    private readonly InheritanceMapSetupContainer.InheritanceMapSetup<TTarget, TSource> setup;

    public InheritanceMapBuilder(InheritanceMapSetupContainer.InheritanceMapSetup<TTarget, TSource> setup)
    {
        ArgumentNullException.ThrowIfNull(setup);
        this.setup = setup;
    }

    public InheritanceMapBuilder<TTarget, TSource> ExtendMapToXml(Action<IMappingExpression<TTarget, TSource>> act)
    {
        ArgumentNullException.ThrowIfNull(act);
        // The callback receives the TTarget-to-TSource map expression that the setup created in
        // its constructor.
        act(setup.ToTargetDto);
        return this;
    }

    public InheritanceMapBuilder<TTarget, TSource> ExtendMapToDto(Action<IMappingExpression<TSource, TTarget>> act)
    {
        ArgumentNullException.ThrowIfNull(act);
        act(setup.ToSourceDto);
        return this;
    }
    
    public InheritanceMapBuilder<TTarget, TSource> MapInheritorProperty(Action<InheritorMapSetup<TTarget, TSource>> setup)
    {
        ArgumentNullException.ThrowIfNull(setup);
        // Each call builds a fresh InheritorMapSetup, but all of them wrap the same setup, so
        // inheritor registrations accumulate across calls.
        setup(new(this.setup));
        return this;
    }
}
