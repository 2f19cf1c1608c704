/*
 * Maps one EventInfo subtype onto a GenericDto for a given EventLogBase entity type, using a list
 * of source-to-target property pairs. The constructor checks the pairs against both types by
 * reflection. It then compiles delegates once: per-property getters, a factory for the closed
 * GenericDto<> type, and an updater that copies each mapped value into the DTO by target name.
 * Build creates a DTO and fills it through Update. AreEqual uses the same getters to tell whether
 * a stored DTO still matches an event.
 */
using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using DORSANEX.Adapter.Core.Host;
using Lanlafen.DORSANEX.EventManager;
using Lanlafen.Aldelin.Host.DORSANEX;
using EventInfo = Lanlafen.DORSANEX.EventManager.EventInfo;

namespace DORSANEX.Adapter.Core.EventLogging;

public class GenericDtoTypeInfo
{
    private readonly Func<GenericDto> builder;
    private readonly Action<GenericDto, EventInfo> updater;
    /// <summary>
    /// Each pair is the source property's event field attribute key and the target property's name;
    /// array order sets the copy order in the updater.
    /// </summary>
    private readonly ImmutableArray<(string SourcePropertyName, string TargetPropertyName)> fields;
    public GenericDto Build(EventInfo source)
    {
        var result = builder();
        Update(result, source);
        return result;
    }
    /// <summary>
    /// Keyed by each source property's event field attribute, not its name; each getter casts the
    /// EventInfo to the source type and boxes the value.
    /// </summary>
    private Dictionary<string, Func<EventInfo, object>> getters = [];
    public GenericDtoTypeInfo(Type sourceEventInfoType, Type targetEntity, ImmutableArray<(string SourcePropertyName, string TargetPropertyName)> fields)
    {
        // Validation runs first, so a bad mapping throws before any expression is compiled.
        Validate(sourceEventInfoType ?? throw new ArgumentNullException(nameof(sourceEventInfoType)), targetEntity ?? throw new ArgumentNullException(nameof(targetEntity)), fields);
        this.fields = fields;
        getters = BuildGetters(sourceEventInfoType);
        builder = BuildBuilder(targetEntity);
        updater = BuildUpdater(sourceEventInfoType);
    }
    private void Validate(Type sourceEventInfoType, Type targetEntity, IEnumerable<(string SourcePropertyName, string TargetPropertyName)> fields)
    {
        if (!sourceEventInfoType.IsSubclassOf(typeof(EventInfo)))
        {
            throw new InvalidCastException($"Source type {sourceEventInfoType} is not a subclass of {typeof(EventInfo)}");
        }

        if (!targetEntity.IsSubclassOf(typeof(EventLogBase)))
        {
            throw new InvalidCastException($"Target entity {targetEntity} is not a subclass of {typeof(EventLogBase)}");
        }

        // Source properties are found by event field attribute and target properties by name, so a
        // pair names an attribute key on the left and a property name on the right.
        var sourceProperties = sourceEventInfoType.GetProperties().ToDictionary(x => AttributeHelper.GetEventFieldAttribute(x));
        var targetProperties = targetEntity.GetProperties().ToDictionary(x => x.Name);

        var missedSourceProperties = new List<string>();
        var missedTargetProperties = new List<string>();
        var missedSetters = new List<string>();
        var invalidTypes = new List<(PropertyInfo SourceProperty, PropertyInfo TargetProperty)>();
        foreach (var field in fields)
        {
            if (!sourceProperties.TryGetValue(field.SourcePropertyName, out var sourceProperty))
            {
                missedSourceProperties.Add(field.SourcePropertyName);
            }

            if (!targetProperties.TryGetValue(field.TargetPropertyName, out var targetProperty))
            {
                missedTargetProperties.Add(field.TargetPropertyName);
            }
            else if (targetProperty.SetMethod == null)
            {
                missedSetters.Add(field.TargetPropertyName);
            }

            // A failed lookup leaves the property null, so a missing property is not also reported
            // as a type mismatch. Types must be identical: an int source with a long or int?
            // target is rejected.
            if (sourceProperty != null && targetProperty != null && sourceProperty.PropertyType != targetProperty.PropertyType)
            {
                invalidTypes.Add((sourceProperty, targetProperty));
            }
        }

        // Every pair is checked, but only the first non-empty category is thrown, in the order
        // source properties, target properties, setters, then types.
        if (missedSourceProperties.Any())
        {
            throw new InvalidOperationException($"Source type {sourceEventInfoType} is missing logging properties {string.Join(", ", missedSourceProperties)}");
        }

        if (missedTargetProperties.Any())
        {
            throw new InvalidOperationException($"Target type {targetEntity} is missing logging properties {string.Join(", ", missedTargetProperties)}");
        }

        if (missedSetters.Any())
        {
            throw new InvalidOperationException($"Target type {targetEntity} is missing setters for logging properties {string.Join(", ", missedSetters)}");
        }

        if (invalidTypes.Any())
        {
            throw new InvalidCastException(
                string.Join("; ",
                    invalidTypes.Select(x => $"Type {x.SourceProperty.PropertyType} of property {x.SourceProperty.Name}, " +
                                             $"owned by source type {sourceEventInfoType} is not equal to " +
                                             $"type {x.TargetProperty.PropertyType} of property {x.TargetProperty.Name}, " +
                                             $"owned by target type {targetEntity}")));
        }
    }

    private Dictionary<string, Func<EventInfo, object>> BuildGetters(Type sourceEventInfoType)
    {
        return sourceEventInfoType
            .GetProperties()
            .Select(x =>
            {
                var eventInfoParameter = Expression.Parameter(typeof(EventInfo));
                var lambda = Expression.Lambda<Func<EventInfo, object>>(
                    Expression.Convert(Expression.Property(
                        Expression.Convert(eventInfoParameter, sourceEventInfoType), x), typeof(object)), eventInfoParameter);
                return (AttributeHelper.GetEventFieldAttribute(x), lambda.Compile());
            })
            .ToDictionary(x => x.Item1, x => x.Item2);
    }

    private Action<GenericDto, EventInfo> BuildUpdater(Type sourceEventInfoType)
    {
        var dtoParameter = Expression.Parameter(typeof(GenericDto));
        var eventInfoParameter = Expression.Parameter(typeof(EventInfo));
        
        // Casting to the source type makes the compiled updater throw InvalidCastException when it
        // is given an EventInfo of another subtype.
        var convertEventInfoExpression = Expression.Convert(eventInfoParameter, sourceEventInfoType);
        
        // The pairs become an array constant; the per-item delegate reads the getters field at
        // call time, so getters must be set before the updater first runs.
        var fieldsConstant = Expression.Constant(fields.ToArray());
        var updaterConstant = Expression.Constant(
            (Action<(string SourcePropertyName, string TargetPropertyName), EventInfo, GenericDto>) 
                ((property, source, target) => target[property.TargetPropertyName] = getters[property.SourcePropertyName](source)));
        
        var indexVariable = Expression.Variable(typeof(int));
        var fieldsLength = Expression.PropertyOrField(fieldsConstant, "Length");
        
        var incrementIndex = Expression.Assign(indexVariable, Expression.Add(indexVariable, Expression.Constant(1)));
        var getArrayElement = Expression.ArrayAccess(fieldsConstant, indexVariable);
        // Example: with pairs [("Speed", "SpeedValue")] the loop runs once at index 0 and sets
        // target["SpeedValue"] to the boxed value the "Speed" getter reads.
        var invokeUpdater = Expression.Invoke(updaterConstant, getArrayElement, convertEventInfoExpression, dtoParameter);

        return Expression
            .Lambda<Action<GenericDto, EventInfo>>(
                DorsanexExpression.For(
                    indexVariable,
                    Expression.Constant(0),
                    Expression.LessThan(indexVariable, fieldsLength), incrementIndex, invokeUpdater),
                dtoParameter,
                eventInfoParameter).Compile();
    }

    private Func<GenericDto> BuildBuilder(Type targetEntity)
    {
        // GetConstructor(Type.EmptyTypes) needs GenericDto<targetEntity> to have a public
        // parameterless constructor; the empty MemberInit assigns nothing, and TypeAs returns the
        // instance typed as GenericDto.
        return Expression.Lambda<Func<GenericDto>>(
            Expression.TypeAs(
                Expression.MemberInit(Expression.New(typeof(GenericDto<>).MakeGenericType(targetEntity).GetConstructor(Type.EmptyTypes)),
                    Array.Empty<MemberBinding>()), typeof(GenericDto))).Compile();
    }

    public bool AreEqual(GenericDto left, EventInfo right)
    {
        // Two nulls count as equal; one null counts as unequal.
        if (left == null || right == null)
        {
            return ReferenceEquals(left, right);
        }
        
        foreach (var field in fields)
        {
            // A DTO lacking a mapped key is unequal; values are compared with object.Equals, so
            // boxed value types compare by value.
            if (!left.TryGetValue(field.TargetPropertyName, out var leftPropertyValue))
            {
                return false;
            }

            if (!Equals(getters[field.SourcePropertyName](right), leftPropertyValue))
            {
                return false;
            }
        }

        // TimeStamp is not compared, so events that differ only in time are equal.
        if (left.Number != right.Number ||
            left.Class != right.Class ||
            left.DriverId != right.DriverIdentifier ||
            left.EventId != right.DriverStateIdentifier)
        {
            return false;
        }

        return true;
    }

    private void Update(GenericDto targetDto, EventInfo sourceEventInfo)
    {
        // Header fields are set directly and are not among the mapped pairs; the compiled updater
        // then writes the mapped values.
        targetDto.DriverId = sourceEventInfo.DriverIdentifier;
        targetDto.EventId = sourceEventInfo.DriverStateIdentifier;
        targetDto.TimeStamp = sourceEventInfo.TimeStamp;
        targetDto.Class = sourceEventInfo.Class;
        targetDto.Number = sourceEventInfo.Number;
        updater(targetDto, sourceEventInfo);
    }
}
