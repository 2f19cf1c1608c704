using AutoMapper;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    /// <summary>
    /// Maps the technology catalog (technology, version, stage) to the thin models the technology
    /// services return; related entities are carried by their ids.
    /// </summary>
    public class CatalogProfile : Profile
    {
        public CatalogProfile()
        {
            CreateMap<Technology, TechnologyThinModel>();

            // TechnologyName is flattened from Technology.Name.
            CreateMap<TechnologyVersion, TechnologyVersionModel>()
                .ForMember(d => d.ProductVersion, o => o.MapFrom(s => s.Technology.ProductVersion.Id));

            CreateMap<TechnologyStage, TechnologyStageThinModel>()
                .ForMember(d => d.TechnologyVersion, o => o.MapFrom(s => s.TechnologyVersion.Id));
        }
    }
}
