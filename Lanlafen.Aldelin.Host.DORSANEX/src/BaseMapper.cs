/*
 * Wraps an AutoMapper IMapper that each instance builds once, from a configuration the subclass
 * supplies through BuildMapConfiguration, and validates when it is constructed. Callers go through
 * Map. Map first checks through CanMap and EnsureCanMap that an exact source-to-destination type
 * map was registered, so a missing map fails with a readable InvalidOperationException instead of
 * an AutoMapper error.
 */
using System;
using System.Linq;
using AutoMapper;
using AutoMapper.Internal;

namespace Lanlafen.Aldelin.Host.DORSANEX;

/// <summary>
/// Base mapper
/// </summary>
public abstract class BaseMapper
{
   private IMapper mapper;

   public BaseMapper()
   {
      // The abstract override runs from this base constructor before the subclass constructor
      // body, so it must not rely on fields the subclass sets there.
      var mapperConfiguration = new MapperConfiguration(this.BuildMapConfiguration);
      // Throws during construction if any registered map leaves destination members unmapped, so a
      // misconfigured subclass cannot be created at all.
      mapperConfiguration.AssertConfigurationIsValid();
      this.mapper = mapperConfiguration.CreateMapper();
   }

   /// <summary>
   /// Builds the map configuration.
   /// </summary>
   /// <param name="cfg">The config.</param>
   protected abstract void BuildMapConfiguration(IMapperConfigurationExpression cfg);

   /// <summary>
   /// Determines whether this instance can map the specified source.
   /// </summary>
   /// <param name="sourceType">Source type.</param>
   /// <param name="destinationType">Destination type.</param>
   public bool CanMap(Type sourceType, Type destinationType)
   {
      // Compares types exactly, so a map registered for a base or derived type does not count as a
      // match.
      return this.mapper.ConfigurationProvider.Internal()
         .GetAllTypeMaps()
         .Where(m => m.SourceType == sourceType)
         .Where(m => m.DestinationType == destinationType)
         .Any();
   }

   /// <summary>
   /// Ensures the map present.
   /// </summary>
   /// <param name="sourceType">Source type.</param>
   /// <param name="destinationType">Destination type.</param>
   /// <exception cref="System.InvalidOperationException"></exception>
   protected void EnsureCanMap(Type sourceType, Type destinationType)
   {
      if (!this.CanMap(sourceType, destinationType))
      {
         throw new InvalidOperationException(
            $"Mapper can't map from type '{sourceType.Name}' to type '{destinationType.Name}'");
      }
   }

   /// <summary>
   /// Gets the map configuration.
   /// </summary>
   public IConfigurationProvider GetMapConfiguration()
   {
      return this.mapper.ConfigurationProvider;
   }

   /// <summary>
   /// Maps the specified component.
   /// </summary>
   /// <typeparam name="T">Source type</typeparam>
   /// <typeparam name="TResult">Destination type</typeparam>
   /// <param name="component">The component.</param>
   /// <exception cref="System.InvalidOperationException"></exception>
   public TResult Map<T, TResult>(T component)
   {
      // Checks the static generic types, not the runtime type of component. For example,
      // Map<object, Dto>(x) fails even when a map exists for the actual type of x.
      this.EnsureCanMap(typeof(T), typeof(TResult));
      return this.mapper.Map<TResult>(component);
   }
}
