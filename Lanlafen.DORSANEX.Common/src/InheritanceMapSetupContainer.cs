/*
 * Holds the runtime state behind inheritance mapping for AutoMapper. An InheritanceMapSetup
 * registers both base maps on a Profile and routes every TSource-to-TTarget conversion through its
 * own Map method. Map picks the first registered inheritor whose selected source property is
 * non-null. Registrations are added through AddMap, and each child/inheritor map pair is created
 * once per profile, using a process-wide cache.
 */
using System.Collections.Concurrent;
using System.Diagnostics.CodeAnalysis;
using AutoMapper;

namespace Lanlafen.DORSANEX.Common;

public static class InheritanceMapSetupContainer
{
    /// <summary>
    /// Static and keyed by Profile instance, so the record of which child/inheritor pairs have maps
    /// outlives any single setup and is shared by every setup on that profile.
    /// </summary>
    private static readonly ConcurrentDictionary<Profile, HashSet<(Type, Type)>> mapsCache = new();
    
    public class InheritanceMapSetup<TTarget, TSource>
        where TTarget : class
        where TSource : class
    {
        /// <summary>
        /// Keyed by inheritor type, so registering the same inheritor again replaces its entry
        /// instead of adding a second candidate.
        /// </summary>
        private readonly Dictionary<Type, (string PropertyName, InheritorMap Inheritance)> inheritorsMaps = new();

        public Profile Profile { get; }
        public IMappingExpression<TTarget, TSource> ToTargetDto { get; }
        public IMappingExpression<TSource, TTarget> ToSourceDto { get; } 
        
        public Func<TSource, TTarget>? DefaultValueFactory { get; }

        public void AddMapsBetweenSourceChildAndInheritor<TSourceChild, TTargetInheritor>(
            Action<IMappingExpression<TTargetInheritor, TSourceChild>> reversedExtension = null)
        {
            var key = (typeof(TSourceChild), typeof(TTargetInheritor));
            // The HashSet itself is not synchronized; only the lookup of the per-profile set goes
            // through the concurrent dictionary.
            var map = mapsCache.GetOrAdd(Profile, x => new HashSet<(Type, Type)>());
            // If a second To call uses the same child/inheritor pair, it skips here, so CreateMap
            // is never called twice for that pair and its reversedExtension is not applied.
            if (map.Contains(key))
            {
                return;
            }
            
            map.Add(key);
            // MemberList.Source makes configuration validation check the child's members, and the
            // reverse map below checks the destination (child) members.
            Profile.CreateMap<TSourceChild, TTargetInheritor>(MemberList.Source);
            var mapExpr = Profile.CreateMap<TTargetInheritor, TSourceChild>(MemberList.Destination);
            if (reversedExtension != null)
            {
                reversedExtension(mapExpr);
            }
        }

        public TTarget Map(TSource source, IRuntimeMapper mapper)
        {
            ArgumentNullException.ThrowIfNull(source);
            ArgumentNullException.ThrowIfNull(mapper);

            // Holds the name of the property being tried when an exception occurs, so the error
            // message can point to it.
            string property = "";
            try
            {
                // Tries candidates in dictionary enumeration order and returns the first success.
                // If two selectors are non-null for the same source, the one enumerated first
                // wins.
                foreach (var x in inheritorsMaps.Values)
                {
                    property = x.PropertyName;
                    var inheritance = x.Inheritance;
                    if (inheritance.TryMap(source, mapper, out var result))
                    {
                        return result;
                    }
                }
            }
            catch (Exception e)
            {
                // When a default factory exists, the exception is swallowed and control falls
                // through to the factory below.
                if (DefaultValueFactory is null)
                {
                    throw new InvalidOperationException($"Unable to map from <{source.GetType()}> to <{typeof(TTarget)}>. Exception was raised during map of property <{property}>",
                        e);
                }
            }

            // Reached when no selector returned non-null, or after a swallowed exception. Without
            // a factory, the message lists every registered property name.
            if (DefaultValueFactory is null)
            {
                throw new InvalidOperationException($"Unable to map from <{source.GetType()}> to <{typeof(TTarget)}>. Mapped properties of <{source.GetType()}>: <{string.Join(", ", inheritorsMaps.Values.Select(x => x.PropertyName))}>");
            }
            else
            {
                return DefaultValueFactory(source);
            }
        }

        public void AddMap<TTargetInheritor>(
            string selectedProperty,
            Func<TSource, object?> selector)
            where TTargetInheritor : TTarget
        {
            ArgumentException.ThrowIfNullOrWhiteSpace(selectedProperty);
            ArgumentNullException.ThrowIfNull(selector);
            // The map delegate receives the whole source, not the selected child. The runtime
            // mapper then resolves TSource-to-inheritor, which is the map that pulls in the
            // child's members.
            inheritorsMaps[typeof(TTargetInheritor)] = (selectedProperty, new(selector, (m, source) => m.Map<TTargetInheritor>(source)));
        }
        
        public InheritanceMapSetup(Profile profile, Func<TSource, TTarget>? defaultValueFactory = null)
        {
            ArgumentNullException.ThrowIfNull(profile);
            Profile = profile;
            DefaultValueFactory = defaultValueFactory;
            ToTargetDto = Profile.CreateMap<TTarget, TSource>();
            ToSourceDto = Profile.CreateMap<TSource, TTarget>();
            // Makes every AutoMapper TSource-to-TTarget mapping, including nested ones, dispatch
            // through Map, using the mapper from the current resolution context.
            ToSourceDto.ConvertUsing((source, target, context) => Map(source, context.Mapper));
        }

        public class InheritorMap
        {
            private readonly Func<TSource, object?> selector;
            private readonly Func<IRuntimeMapper, object, TTarget> map;

            public bool TryMap(TSource source, IRuntimeMapper mapper, [MaybeNullWhen(false)] out TTarget result)
            {
                ArgumentNullException.ThrowIfNull(source);
                ArgumentNullException.ThrowIfNull(mapper);
                
                result = null;
                // Only null or non-null matters; the selected value itself is never passed to the
                // map.
                if (selector(source) == null)
                {
                    return false;
                }

                result = map(mapper, source);
                return true;
            }

            public InheritorMap(Func<TSource, object?> selector, Func<IRuntimeMapper, object, TTarget> map)
            {
                ArgumentNullException.ThrowIfNull(selector);
                ArgumentNullException.ThrowIfNull(map);
                this.selector = selector;
                this.map = map;
            }
        }
    }
}
