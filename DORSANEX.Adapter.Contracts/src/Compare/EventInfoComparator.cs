/*
 * Builds, once per comparator instance, a compiled delegate that compares two TClientEvent values
 * property by property for a chosen set of property names. The constructor resolves the names.
 * BuildEqualityFunction turns each matching public property into an equality expression and joins
 * them with short-circuit AND. AreEqual handles same references and nulls, then calls the delegate
 * through the overridable SpecificPropertiesAreEquals. Names that match a property are removed
 * from the set while the delegate is built, so derived comparators see only the leftover names.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using Lanlafen.DORSANEX.EventManager;
using EventInfo = Lanlafen.DORSANEX.EventManager.EventInfo;

namespace DORSANEX.Adapter.Contracts.Compare
{
    public partial class EventInfoComparator<TClientEvent> : IEventInfoComparator
        where TClientEvent : EventInfo
    {
        private static readonly Type DoubleType = typeof(double);
        private static readonly Type eInfoContractType = typeof(Lanlafen.DORSANEX.Contracts.EventInfo);
        
        /// <summary>
        /// double.Equals(double) is used instead of == so that two NaN values count as equal.
        /// </summary>
        private static readonly MethodInfo DoubleTypeEqualsMethod =
            DoubleType.GetMethod(nameof(double.Equals), new []{ DoubleType });
        
        /// <summary>
        /// Properties whose type is the contracts EventInfo are compared through this static method
        /// rather than by reference.
        /// </summary>
        private static readonly MethodInfo StringArraysEqualsMethod =
            typeof(SharedEventInfo).GetMethod(
                nameof(SharedEventInfo.ValuesAreEquals), 
                BindingFlags.Public | BindingFlags.Static);

        /// <summary>
        /// Fallback names used when the caller supplies none; the base constructor then also adds
        /// the properties TClientEvent declares itself.
        /// </summary>
        protected static readonly string[] rootProperties = new[]
        {
            nameof(EventInfo.Number),
            nameof(EventInfo.Class),
            nameof(EventInfo.DriverStateIdentifier),
            nameof(EventInfo.DriverIdentifier),
            nameof(EventInfo.EventInfoType),
            nameof(EventInfo.Error)
        };
        
        public Type ComparableType { get; } = typeof(TClientEvent);
        protected readonly HashSet<string> propertiesToCompare;
        
        private readonly Func<TClientEvent, TClientEvent, bool> propertiesAreEquals;
        private Func<TClientEvent, TClientEvent, bool> BuildEqualityFunction()
        {
            var properties = GetAllProperties().Where(x => propertiesToCompare.Contains(x.Name));
            
            var leftValueToCompare = Expression.Parameter(typeof(TClientEvent));
            var rightValueToCompare = Expression.Parameter(typeof(TClientEvent));

            // For matching properties A, B and C the body becomes ((A && B) && C), evaluated in
            // GetAllProperties order and stopping at the first mismatch. With no matching
            // property, DefaultIfEmpty supplies a constant true, so Aggregate does not throw and
            // every pair of events compares equal.
            var equals = properties
                .Select<PropertyInfo, Expression>(x =>
                {
                    // Derived classes rely on this side effect, which runs once while Aggregate
                    // enumerates the sequence.
                    propertiesToCompare.Remove(x.Name);
                    var leftValue = Expression.Property(leftValueToCompare, x);
                    var rightValue = Expression.Property(rightValueToCompare, x);

                    if (x.PropertyType == DoubleType)
                        return Expression.Call(leftValue, DoubleTypeEqualsMethod, rightValue);
                    else if (x.PropertyType == eInfoContractType)
                        return Expression.Call(StringArraysEqualsMethod, leftValue, rightValue);
                    
                    return Expression.Equal(leftValue, rightValue);
                })
                .DefaultIfEmpty(Expression.Constant(value: true))
                .Aggregate((current, full) => Expression.AndAlso(current, full));

            return Expression.Lambda<Func<TClientEvent, TClientEvent, bool>>(equals, leftValueToCompare, rightValueToCompare)
                .Compile();
        }

        /// <summary>
        /// This is called from the base constructor, so an override must not depend on fields of
        /// the derived class.
        /// </summary>
        protected virtual IEnumerable<PropertyInfo> GetAllProperties() =>
            typeof(TClientEvent).GetProperties(BindingFlags.Instance | BindingFlags.Public);

        protected virtual IEnumerable<PropertyInfo> GetOnlyDeclaredProperties() =>
            typeof(TClientEvent).GetProperties(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly);
        
        protected virtual bool SpecificPropertiesAreEquals(TClientEvent left, TClientEvent right) =>
            propertiesAreEquals(left, right);

        public virtual bool AreEqual(TClientEvent left, TClientEvent right)
        {
            // This also returns true when both arguments are null.
            if (ReferenceEquals(left, right))
                return true;
            
            if (left is null || right is null)
                return false;

            return SpecificPropertiesAreEquals(left, right);
        }

        /// <summary>
        /// The casts throw InvalidCastException when either event is not a TClientEvent; a null
        /// passes through unchanged.
        /// </summary>
        bool IEventInfoComparator.AreEqual(EventInfo x, EventInfo y) =>
            AreEqual((TClientEvent)x, (TClientEvent)y);

        public EventInfoComparator()
            : this(propertiesToCompare: Array.Empty<string>())
        {
            
        }
        
        public EventInfoComparator(params string[] propertiesToCompare)
        {
            // A null or empty list falls back to rootProperties plus the properties TClientEvent
            // declares itself, not the inherited ones.
            var propertiesToAdd = 
                (propertiesToCompare is {Length: > 0}
                    ? propertiesToCompare
                    : rootProperties.Concat(GetOnlyDeclaredProperties().Select(x => x.Name)));
            
            this.propertiesToCompare = new HashSet<string>(propertiesToAdd);
            
            propertiesAreEquals = BuildEqualityFunction();
        }
    }
}
