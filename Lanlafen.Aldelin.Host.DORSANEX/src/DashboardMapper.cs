/*
 * Maps dashboard entities, their widgets and access groups to view models through one AutoMapper
 * instance that the constructor builds and validates. Map first checks the configuration's
 * registered type maps for the exact source and destination pair and throws
 * InvalidOperationException if there is none, before AutoMapper is asked to do anything. CanMap
 * and GetMapConfiguration expose the same configuration to callers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AutoMapper;
using AutoMapper.Internal;
using Lanlafen.Aldelin.Host.Security;
using Lanlafen.Aldelin.Host.DORSANEX.Analytics.Dashboard;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class DashboardMapper : IDashboardMapper
    {
        /// <summary>
        /// Assigned once in the constructor; every other member reads the mapping configuration
        /// through it.
        /// </summary>
        private IMapper mapper;

        /// <inheritdoc/>
        public bool CanMap(Type sourceType, Type destinationType)
        {
            // Types are compared by equality, so only exact registered pairs count; a derived or
            // interface source type does not match a map declared for its base.
            return mapper.ConfigurationProvider.Internal().GetAllTypeMaps()
              .Where(m => m.SourceType == sourceType)
              .Where(m => m.DestinationType == destinationType)
              .Any();
        }

        /// <inheritdoc/>
        public IConfigurationProvider GetMapConfiguration()
        {
            return mapper.ConfigurationProvider;
        }

        /// <inheritdoc/>
        public TResult Map<T, TResult>(T component)
        {
            // The check uses the generic type arguments, not the runtime type of component, so
            // Map<object, DashboardModel> is rejected even when a Dashboard is passed.
            EnsureCanMap(typeof(T), typeof(TResult));
            return mapper.Map<TResult>(component);
        }

        /// <summary>
        /// Check if can map from <paramref name="sourceType"/> to <paramref name="destinationType"/>
        /// </summary>
        /// <param name="sourceType">Source type</param>
        /// <param name="destinationType">Destination type</param>
        private void EnsureCanMap(Type sourceType, Type destinationType)
        {
            if (!CanMap(sourceType, destinationType))
            {
                throw new InvalidOperationException($"Mapper can't map from type '{sourceType.Name}' to type '{destinationType.Name}'");
            }
        }

        /// <summary>
        /// Build mapping configurations for dashboard.
        /// </summary>
        /// <param name="cfg">Профайл мапинга.</param>
        private void BuildMapConfiguration(IMapperConfigurationExpression cfg)
        {
            // Include makes a request for DashboardOptionsModel use the derived map below, which
            // inherits the Id, Name and IsGlobal rules set here.
            cfg.CreateMap<Dashboard, DashboardThinModel>()
              .Include<Dashboard, DashboardOptionsModel>()
              .ForMember(x => x.Id, p => p.MapFrom(c => c.Id))
              .ForMember(x => x.Name, p => p.MapFrom(c => c.Name))
              .ForMember(x => x.IsGlobal, p => p.MapFrom(c => c.IsGlobal));

            cfg.CreateMap<Dashboard, DashboardOptionsModel>()
              .ForMember(x => x.Options, p => p.MapFrom(c => c.Options));

            cfg.CreateMap<Dashboard, DashboardModel>()
              .ForMember(x => x.Id, p => p.MapFrom(c => c.Id))
              .ForMember(x => x.Name, p => p.MapFrom(c => c.Name))
              .ForMember(x => x.IsGlobal, p => p.MapFrom(c => c.IsGlobal))
              .ForMember(x => x.Options, p => p.MapFrom(c => c.Options))
              .ForMember(x => x.IsSingle, p => p.MapFrom(c => c.IsSingle))
              .ForMember(x => x.AccessGroupIds, p => p.MapFrom(x => x.Groups))
              .ForMember(x => x.AccessGroupNames, p => p.MapFrom(x => x.Groups))
              .ForMember(x => x.AvailableToAll, p => p.MapFrom(c => c.AvailableToAll))
              .ForMember(x => x.Widgets, p => p.MapFrom(c => c.Widgets));

            // Lets the Groups collection map element by element into AccessGroupIds.
            cfg.CreateMap<Group, long>().ConvertUsing(x => x.Id);

            // Produces the AccessGroupNames text: groups named A and B become "A, B", and no
            // groups give an empty string.
            cfg.CreateMap<IEnumerable<Group>, string>().ConvertUsing(x => string.Join(", ", x.Select(gr => gr.Name)));
            
            cfg.CreateMap<Widget, WidgetModel>()
              .ForMember(x => x.Id, p => p.MapFrom(c => c.Id))
              .ForMember(x => x.Options, p => p.MapFrom(c => c.Options))
              .ForMember(x => x.X, p => p.MapFrom(c => c.X))
              .ForMember(x => x.Y, p => p.MapFrom(c => c.Y))
              .ForMember(x => x.Width, p => p.MapFrom(c => c.Width))
              .ForMember(x => x.Height, p => p.MapFrom(c => c.Height))
              .ForMember(x => x.ShouldUseScrollbar, p => p.MapFrom(x => x.ShouldUseScrollbar))
              .ForMember(x => x.Name, p => p.MapFrom(c => c.Name));
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public DashboardMapper()
        {
            var cfg = new MapperConfiguration(BuildMapConfiguration);

            // Throws here, at construction, if any destination member of a registered map cannot
            // be filled.
            cfg.AssertConfigurationIsValid();
            mapper = cfg.CreateMapper();
        }
    }
}
