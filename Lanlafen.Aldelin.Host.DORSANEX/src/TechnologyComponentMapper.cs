/*
 * Maps TechnologyComponent entities to view and edit models using an AutoMapper configuration that
 * is built and validated once, in the constructor. AssertConfigurationIsValid makes construction
 * fail if the maps leave destination members unmapped. Map first checks that a map from
 * TechnologyComponent to the requested type is registered, and only then maps. GetMapConfiguration
 * exposes the same configuration provider, so callers can reuse these maps outside Map.
 */
using System;
using System.Linq;
using AutoMapper;
using AutoMapper.Internal;
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.Aldelin.Host.DORSANEX.Technologies.Component;
using IMapper = AutoMapper.IMapper;

namespace Lanlafen.Aldelin.Host.DORSANEX;

[IoCBean(typeof(ITechnologyComponentMapper))]
public class TechnologyComponentMapper: ITechnologyComponentMapper
{
    private void BuildMapConfiguration(IMapperConfigurationExpression cfg)
    {
        // Component
        cfg.CreateMap<TechnologyComponent, TechnologyComponentViewModel>()
            .ForMember(x => x.Id, p => p.MapFrom(c => c.Id))
            .ForMember(x => x.Quantity, p => p.MapFrom(c => c.Quantity))
            .ForMember(x => x.SupplyingType, p => p.MapFrom(c => c.SupplyingType))
            .ForMember(x => x.Component, p => p.DoNotAllowNull());

        cfg.CreateMap<TechnologyComponent, TechnologyComponentEditModel>()
            .ForMember(x => x.Id, p => p.MapFrom(c => c.Id))
            .ForMember(x => x.Quantity, p => p.MapFrom(c => c.Quantity))
            .ForMember(x => x.SupplyingType, p => p.MapFrom(c => c.SupplyingType))
            .ForMember(x => x.OperationId, p => p.MapFrom(c => c.Operation.Id))
            .ForMember(x => x.ComponentProductId, p => p.MapFrom(c => c.Component.Id));

        // Converts product reference records to ComponentModel, renaming Id, Code and Name to
        // their Product-prefixed members.
        cfg.CreateMap<ReferenceBookOfProducts, ComponentModel>()
            .ForMember(x => x.ProductId, p => p.MapFrom(c => c.Id))
            .ForMember(x => x.ProductCode, p => p.MapFrom(c => c.Code))
            .ForMember(x => x.ProductName, p => p.MapFrom(c => c.Name));
    }

    #region ITechnologyComponentMapper

    public IConfigurationProvider GetMapConfiguration() =>
        mapper.ConfigurationProvider;

    public TResult Map<TResult>(TechnologyComponent component)
    {
        // The check turns an unregistered destination type into an InvalidOperationException that
        // names both types.
        EnsureCanMap(typeof(TResult));
        return mapper.Map<TResult>(component);
    }

    #endregion

    #region Constructors

    public TechnologyComponentMapper()
    {
        var mapConfig = new MapperConfiguration(BuildMapConfiguration);
        mapConfig.AssertConfigurationIsValid();
        mapper = mapConfig.CreateMapper();
    }

    #endregion

    #region Private \ internal methods

    /// <summary>
    /// Matches on exact type equality only. A map registered for a base or derived type does not
    /// count, so CanMap(TechnologyComponent, object) is false.
    /// </summary>
    protected bool CanMap(Type sourceType, Type destinationType) =>
        mapper.ConfigurationProvider.Internal()
            .GetAllTypeMaps()
            .Where(m => m.SourceType == sourceType)
            .Where(m => m.DestinationType == destinationType)
            .Any();

    private void EnsureCanMap(Type destinationType)
    {
        // The name is used only to build the exception message.
        const string sourceTypeName = nameof(TechnologyComponent);
        if (!CanMap(typeof(TechnologyComponent), destinationType)) {
            throw new InvalidOperationException(
                $"Mapper can't map from type '{sourceTypeName}' to type '{destinationType.Name}'");
        }
    }

    #endregion

    #region Per instance data

    /// <summary>
    /// Assigned once in the constructor and not reassigned afterwards.
    /// </summary>
    private IMapper mapper;

    #endregion
}
