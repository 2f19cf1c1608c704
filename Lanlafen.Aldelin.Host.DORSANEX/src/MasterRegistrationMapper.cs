/*
 * Maps master registration entities to DTOs with AutoMapper. The constructor builds the
 * configuration, validates it and creates the one mapper that both Map and GetMapConfiguration use
 * afterwards.
 */
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.Orm;
using AutoMapper;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class MasterRegistrationMapper
    {
        private IMapper mapper;

        /// <summary>
        /// The configuration provider can be handed to AutoMapper's ProjectTo for query projections
        /// with the same rules.
        /// </summary>
        public IConfigurationProvider GetMapConfiguration()
        {
            return this.mapper.ConfigurationProvider;
        }

        public MasterRegistrationDto Map(MasterRegistration masterRegistration)
        {
            return mapper.Map<MasterRegistrationDto>(masterRegistration);
        }

        private void BuildMapConfiguration(IMapperConfigurationExpression cfg)
        {
            // Each related entity (master, assigner, unassigner, equipment) is flattened to its
            // Id, and the master also supplies its display name.
            cfg.CreateMap<MasterRegistration, MasterRegistrationDto>()
                .ForMember(x => x.Id, p => p.MapFrom(x => x.Id))
                .ForMember(x => x.MasterId, p => p.MapFrom(x => x.Master.Id))
                .ForMember(x => x.MasterDisplayName, p => p.MapFrom(x => x.Master.DisplayName))
                .ForMember(x => x.AssignedById, p => p.MapFrom(x => x.AssignedBy.Id))
                .ForMember(x => x.UnassignedById, p => p.MapFrom(x => x.UnassignedBy.Id))
                .ForMember(x => x.EquipmentId, p => p.MapFrom(x => x.Equipment.Id))
                .ForMember(x => x.Start, p => p.MapFrom(x => x.Start))
                .ForMember(x => x.End, p => p.MapFrom(x => x.End));
        }
        public MasterRegistrationMapper()
        {
            var config = new MapperConfiguration(BuildMapConfiguration);
            // AssertConfigurationIsValid throws if any DTO member is left unmapped, so a new DTO
            // property without a mapping fails at construction, not at first Map call.
            config.AssertConfigurationIsValid();
            this.mapper = config.CreateMapper();
        }
    }
}
