/*
 * Maps a nested IIdContainer property to a nested DTO by inlining that DTO's own map. The
 * constructor rejects target types whose reference-typed properties lead back to a type already on
 * the same path. BuildExpression resolves the IDtoMapSetup for the two value types from the
 * service provider, creates the target DTO through its parameterless constructor, and binds each
 * nested property to the expression from its own map. A null test is added when isNullable is
 * true.
 */
using System.Linq.Expressions;
using System.Reflection;
using DORSANEX.Core.Contracts;
using Microsoft.Extensions.DependencyInjection;

namespace DORSANEX.Core.Mapping.Dto;

public class DtoPropertyMapByReferenceMap<TTarget, TSource, TTargetValue, TSourceValue>
    : DtoPropertyMap<TTarget, TSource, TTargetValue>
    where TTargetValue : IIdContainer
    where TSourceValue : IIdContainer
{
    private readonly bool isNullable;

    public DtoPropertyMapByReferenceMap(
        LambdaExpression targetProperty,
        LambdaExpression sourceProperty,
        bool isNullable = true)
        : base(targetProperty, sourceProperty)
    {
        this.isNullable = isNullable;
        // This runs at construction, so a cyclic DTO shape fails when the map is declared, before
        // any expression is built.
        this.EnsureNoSelfReference();
    }

    protected override Expression BuildExpressionInternal(IServiceProvider provider, Expression source)
    {
        if (provider == null)
        {
            throw new ArgumentNullException(nameof(provider));
        }

        var sourceProperty = Expression.Property(source, this.SourceProperty);
        // GetRequiredService throws if no setup is registered for this source and target pair.
        var map = provider.GetRequiredService<IDtoMapSetup<TSourceValue, TTargetValue>>().GetMappingToDto();

        var noParameters = new Type[0];
        // A non-public parameterless constructor is tried first, and a public one is the fallback,
        // so DTOs can hide their default constructor.
        var ctor = typeof(TTargetValue)
                       .GetConstructor(
                           BindingFlags.NonPublic | BindingFlags.Instance,
                           null,
                           noParameters,
                           null) ??
                   typeof(TTargetValue).GetConstructor(noParameters);
        if (ctor == null)
        {
            throw new InvalidOperationException("Dto type '" + typeof(TTargetValue).Name +
                                                "' has no parameterless constructor. It can be private, but it must exist");
        }

        var newTarget = Expression.New(ctor);
        // Nested maps receive source.Prop as their source, so each nested value reads from the
        // nested object. A nested reference map repeats the same inlining one level deeper.
        var assignments = map.Maps.Select(x => Expression.Bind(x.Key, x.Value.BuildExpression(provider, sourceProperty)));
        var condition = Expression.Equal(sourceProperty, Expression.Constant(null, this.SourceProperty.PropertyType));
        var initMemberExpression = Expression.MemberInit(newTarget, assignments);

        // With isNullable false, a null source property is not tested, and the nested bindings
        // read through it.
        return this.isNullable ? Expression.Condition(condition, Expression.Constant(null, typeof(TTargetValue)), initMemberExpression) : (Expression)initMemberExpression;
    }

    /// <summary>
    /// Walks the target's property-type graph depth first. It skips value types, arrays,
    /// EntityReference and string. Each stack entry carries the set of types on its own path, so a
    /// type repeated in sibling branches is allowed, and only a loop back to an ancestor is an
    /// error.
    /// </summary>
    private void EnsureNoSelfReference()
    {
        var stack = new Stack<(Type PropType, string Text, HashSet<Type> Stack)>(new[]
        {
            (this.TargetProperty.PropertyType, this.TargetProperty.Name, new HashSet<Type>(new[] { this.TargetProperty.PropertyType }))
        });
        var errors = new List<(Type PropType, string Text)>();

        while (stack.Any())
        {
            var current = stack.Pop();
            var referenceTypesProperties = current.PropType.GetProperties()
                .Where(x => !x.PropertyType.IsValueType)
                .Where(x => !x.PropertyType.IsArray)
                .Where(x => x.PropertyType != typeof(EntityReference))
                .Where(x => x.PropertyType != typeof(string))
                .Select(x => (PropType: x.PropertyType, Text: current.Text + "\\" + x.Name!))
                ;

            foreach (var i in referenceTypesProperties)
            {
                // A loop is recorded and not expanded, which keeps the walk finite. For a target
                // property Order of type A, where A has B Customer and B has A Last, the error
                // text is Order\Customer\Last.
                if (current.Stack.Contains(i.PropType))
                {
                    errors.Add(i);
                    continue;
                }
                var newStack = current.Stack.Concat(new [] { i.PropType }).ToArray();
                stack.Push((i.PropType, i.Text, new HashSet<Type>(newStack)));
            }
        }

        // All loops are reported together, separated by semicolons.
        var errorText = string.Join("; ", errors.Select(x => x.Text));
        if (!string.IsNullOrEmpty(errorText))
        {
            throw new InvalidOperationException("Unable to build mapping expression. " +
                                                $"Found self referenced map from root type {typeof(TTarget)} for properties {errorText}");
        }
    }
}
