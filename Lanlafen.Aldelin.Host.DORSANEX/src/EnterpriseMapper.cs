/*
 * Supplies the enterprise map configuration: a thin model that carries only the id and name, and a
 * full model whose inheritance fields are fixed to false or empty.
 */
using System.Linq;
using AutoMapper;
using Lanlafen.Aldelin.Host.Security;
namespace Lanlafen.Aldelin.Host.DORSANEX
{
	public class EnterpriseMapper : BaseMapper, IEnterpriseMapper
	{
		protected override void BuildMapConfiguration(IMapperConfigurationExpression cfg)
		{
			cfg.CreateMap<Enterprise, EnterpriseThinModel>()
				.ForMember(x => x.Id, o => o.MapFrom(x => x.Id))
				.ForMember(x => x.Name, o => o.MapFrom(x => x.Name));

			cfg.CreateMap<Enterprise, EnterpriseModel>()
				.ForMember(x => x.Id, o => o.MapFrom(x => x.Id))
				.ForMember(x => x.Name, o => o.MapFrom(x => x.Name))
				.ForMember(x => x.Description, o => o.MapFrom(x => x.Description))
				.ForMember(x => x.GroupIds, o => o.MapFrom(x => x.Groups))
				.ForMember(x => x.Groups, o => o.MapFrom(x => x.Groups))
				.ForMember(x => x.Inherit, o => o.MapFrom(x => false))
				.ForMember(x => x.AvailableToAll, o => o.MapFrom(x => x.AvailableToAll))
				.ForMember(x => x.InheritedAvailableToAll, o => o.MapFrom(x => false))
				.ForMember(x => x.InheritedGroups, o => o.MapFrom(x => string.Empty));

			cfg.CreateMap<Group, long>()
				.ConvertUsing(x => x.Id);
			// For example, groups named A and B become "A, B", and an empty list gives an empty
			// string.
			cfg.CreateMap<System.Collections.Generic.IEnumerable<Group>, string>()
				.ConvertUsing(x => string.Join(", ", x.Select(gr => gr.Name)));
		}
	}
}
