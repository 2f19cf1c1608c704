/*
 * Converts job reservations, technology components, product references and component consumption
 * records into DTOs through one AutoMapper mapper built in the constructor. The constructor
 * validates the whole map set before creating the mapper, so a bad map stops construction rather
 * than a later call. Map first checks that a map exists for the exact generic type pair, then
 * hands the work to the mapper.
 */
using System;
using System.Linq;
using AutoMapper;
using AutoMapper.Internal;
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  public class JobComponentMapper : IJobComponentMapper
  {
    /// <summary>
    /// Assigned only in the constructor, and every public member reads it.
    /// </summary>
    private IMapper mapper;

    /// <summary>
    /// Compares types by equality, so a map registered for a base or derived type does not count.
    /// </summary>
    public bool CanMap(Type sourceType, Type destinationType) =>
      mapper.ConfigurationProvider.Internal()
        .GetAllTypeMaps()
        .Where(m => m.SourceType == sourceType)
        .Where(m => m.DestinationType == destinationType)
        .Any();

    public IConfigurationProvider GetMapConfiguration() => mapper.ConfigurationProvider;

    public TResult Map<T, TResult>(T component)
    {
      // Checks the generic arguments, not the runtime type: Map<object, ComponentDto> throws even
      // when given a ReferenceBookOfProducts.
      EnsureCanMap(typeof(T), typeof(TResult));
      return mapper.Map<TResult>(component);
    }

    private void EnsureCanMap(Type sourceType, Type destinationType)
    {
      if (!CanMap(sourceType, destinationType)) {
        throw new InvalidOperationException($"Mapper can't map from type '{sourceType.Name}' to type '{destinationType.Name}'");
      }
    }

    private void BuildMapConfiguration(IMapperConfigurationExpression cfg)
    {
      cfg.CreateMap<JobComponentReservation, JobComponentReservationDto>()
        .ForMember(x => x.Id, p => p.MapFrom(c => c.Id))
        .ForMember(x => x.Quantity, p => p.MapFrom(c => c.Quantity))
        .ForMember(x => x.Batch, p => p.MapFrom(c => c.Batch))
        .ForMember(x => x.ComponentId, p => p.MapFrom(c => c.Component.Id))
        .ForMember(x => x.ComponentName, p => p.MapFrom(c => c.Component.Name))
        .ForMember(x => x.MeasureUnit, p => p.MapFrom(c =>
          c.Component.MeasureUnit == null ?
          null :
          new MeasureUnitBaseModel() {
            Name   = c.Component.MeasureUnit.Name,
            Symbol = c.Component.MeasureUnit.Symbol
          }))
        ;

      cfg.CreateMap<TechnologyComponent, JobComponentDto>()
        .ForMember(x => x.Id, p => p.MapFrom(c => c.Id))
        .ForMember(x => x.Quantity, p => p.MapFrom(c => c.Quantity))
        .ForMember(x => x.Component, p => p.ResolveUsing(c => c.Component))
        ;

      cfg.CreateMap<ReferenceBookOfProducts, ComponentDto>()
        .ForMember(x => x.Id, p => p.MapFrom(c => c.Id))
        .ForMember(x => x.Name, p => p.MapFrom(c => c.Name))
        ;

      cfg.CreateMap<ComponentConsumption, ComponentConsumptionDto>()
        .ForMember(x => x.Component, p => p.ResolveUsing(x => x.Component))
        .ForMember(x => x.Batch, p => p.MapFrom(x => x.Batch))
        .ForMember(x => x.Quantity, p => p.MapFrom(x => x.Quantity))
        ;

      // ReferenceBookOfProducts also maps to ComponentDto above, and the requested destination
      // type chooses which map applies.
      cfg.CreateMap<ReferenceBookOfProducts, ComponentProductDto>()
        .ForMember(x => x.ProductCode, p => p.MapFrom(c => c.Code))
        ;
    }

    public JobComponentMapper()
    {
      var configuration = new MapperConfiguration(BuildMapConfiguration);
      // Throws if any destination member has no mapping.
      configuration.AssertConfigurationIsValid();
      mapper = configuration.CreateMapper();
    }
  }
}
