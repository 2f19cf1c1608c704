/*
 * Adds a ResolveUsing extension on member configuration that wraps a source-only resolver in
 * AutoMapper's MapFrom and ignores the destination object.
 */
using System;
using AutoMapper;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public static class AutoMapperCompatibilityExtensions
{
    public static void ResolveUsing<TSource, TDestination, TMember, TResult>(
        this IMemberConfigurationExpression<TSource, TDestination, TMember> member,
        Func<TSource, TResult> resolver)
    {
        member.MapFrom((src, dest) => resolver(src));
    }
}
