/*
 * Configures AutoMapper maps that turn a Site into a SiteModel for display. The site's groups fill
 * two members: an id list and a comma-joined name string, each produced by one of the group
 * converters below. Inherited availability starts as false and an empty string. It is filled in
 * after mapping, from the parent unit's availability settings, only when the site inherits.
 */
using AutoMapper;
using Microsoft.Extensions.Options;
using System.Collections.Generic;
using System.Linq;
using Lanlafen.Aldelin.Host.Base;
using Lanlafen.Aldelin.Host.Security;

namespace Lanlafen.Aldelin.Host.DORSANEX
{

    public class SiteMapper : BaseMapper, ISiteMapper
    {
        private readonly IAvailabilitySettingsService availabilitySettingsService;

        protected override void BuildMapConfiguration(IMapperConfigurationExpression cfg)
        {
            //Маппинг из Site в SiteModel
            cfg
                .CreateMap<Site, SiteModel>()
                .ForMember(x => x.Id, o => o.MapFrom(x => x.Id))
                .ForMember(x => x.EnterpriseId, o => o.MapFrom(x => x.Enterprise.Id))
                .ForMember(x => x.Name, o => o.MapFrom(x => x.Name))
                .ForMember(x => x.Description, o => o.MapFrom(x => x.Description))
                .ForMember(x => x.GroupIds, o => o.MapFrom(x => x.Groups))
                .ForMember(x => x.Groups, o => o.MapFrom(x => x.Groups))
                .ForMember(x => x.AvailableToAll, o => o.MapFrom(x => x.AvailableToAll))
                .ForMember(x => x.Inherit, o => o.MapFrom(x => x.Inherit))
                .ForMember(x => x.InheritedAvailableToAll, o => o.MapFrom(x => false))
                .ForMember(x => x.InheritedGroups, o => o.MapFrom(x => string.Empty))
                .AfterMap((e, x) =>
                {
                    // When Inherit is false, the inherited fields keep the defaults set by the
                    // member maps above.
                    if (e.Inherit)
                    {
                        // The "as" cast passes null when the parent does not implement the
                        // interface. A null settings result yields false and an empty string.
                        var availabilitySettings = availabilitySettingsService.GetAvailabilitySettings(e.ParentUnit as IAvailableToTheGroupStructuralUnit);
                        x.InheritedAvailableToAll = availabilitySettings?.AvailableToAll ?? false;
                        // For example, group names A and B become "A, B".
                        x.InheritedGroups = availabilitySettings == null ? string.Empty : string.Join(", ", availabilitySettings.GroupNames);
                    }
                });

            // Lets GroupIds receive the ids of the site's groups.
            cfg
                .CreateMap<Lanlafen.Aldelin.Host.Security.Group, long>()
                .ConvertUsing(x => x.Id);

            // Fills the Groups string with the names joined by ", ". An empty collection gives an
            // empty string.
            cfg
                .CreateMap<IEnumerable<Group>, string>()
                .ConvertUsing(x => string.Join(", ", x.Select(gr => gr.Name)));
        }
  
        public SiteMapper(IAvailabilitySettingsService availabilitySettingsService)
        {
            // The service is used only inside AfterMap, and only for sites with Inherit set.
            this.availabilitySettingsService = availabilitySettingsService;
        }
    }
}
