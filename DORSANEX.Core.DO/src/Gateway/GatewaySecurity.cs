/*
 * Defines an entity keyed by a long Id that stores an authentication Guid, a matching DTO, and the
 * mappings between them.
 */
using DORSANEX.Core.Contracts;
using DORSANEX.Core.Grid;
using System;
using System.Linq.Expressions;
using Lanlafen.Orm;
using Lanlafen.Orm.Configuration;
using Lanlafen.Orm.Model;

namespace DORSANEX.Core.DO.Gateway
{
	/// <summary>
	/// Plain transfer shape for GatewaySecurity, carrying the same two values.
	/// </summary>
	internal class GatewaySecurityDto : IIdContainer
	{	
		public Guid AuthenticationGuid { get; set; }
		public long Id { get; set; }
	}


	/// <summary>
	/// Root of its own entity hierarchy, with Id as its key field.
	/// </summary>
	[HierarchyRoot()]
	internal class GatewaySecurity : Entity, IIdContainer
	{
		[Field()]
		public Guid AuthenticationGuid { get; set; }
		[Key()]
		[Field()]
		public long Id { get; set; }

		public GatewaySecurity(Session session) : base(session)
		{
		}
	}


	internal class GatewaySecurityMapSetup : Mapping.MapSetup<GatewaySecurity, GatewaySecurityDto>
	{
		/// <summary>
		/// Only AuthenticationGuid is copied from the DTO into the entity, so mapping never writes
		/// the key.
		/// </summary>
		public override Mapping.PropertiesMap<GatewaySecurity, GatewaySecurityDto> GetEntityPropertiesMapping() 
		{
			return this.PropertiesMapBuilder()
				.Set(entity => entity.AuthenticationGuid, dto => dto.AuthenticationGuid)
				.Build();
		}

		public override Mapping.Dto.DtoPropertiesMap<GatewaySecurityDto, GatewaySecurity> GetMappingToDto() 
		{
			// The DTO receives both the Guid and the Id.
			return new Mapping.Dto.DtoPropertiesMapBuilder<GatewaySecurityDto, GatewaySecurity>()
				.Set(x => x.AuthenticationGuid, x => x.AuthenticationGuid)
				.Set(x => x.Id, x => x.Id)
			.Build();
		}	
	}
}
