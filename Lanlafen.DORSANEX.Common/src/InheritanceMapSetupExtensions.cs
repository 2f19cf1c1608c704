/*
 * Entry point for inheritance mapping. It creates a setup for the profile, which registers both
 * base maps at once, and wraps that setup in a builder.
 */
using AutoMapper;

namespace Lanlafen.DORSANEX.Common;

public static class InheritanceMapSetupExtensions
{
    public static InheritanceMapBuilder<TTarget, TSource> CreateMapWithInheritance<TTarget, TSource>(
        this Profile profile,
        Func<TSource, TTarget>? defaultValueFactory = null)
        where TTarget : class
        where TSource : class 
    {
        ArgumentNullException.ThrowIfNull(profile);
        return new(new(profile, defaultValueFactory));
    }
}
