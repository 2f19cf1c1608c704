/*
 * Returns Value records and resolves each value's name, configuration and value description
 * through three read-only repositories, with ViewKPI required on every action. No controller-level
 * route is declared, so the action templates are not prefixed with the controller name.
 */
using DORSANEX.Core.DO.Repository;
using DORSANEX.Kpi.Contracts;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using System.Collections.Generic;
using System.Linq;

namespace DORSANEX.Kpi.Controllers
{
	[Authorize(Policy = Permissions.ViewKPI)]
	public class ValueController : ControllerBase
	{
		private readonly IReadRepository<Contracts.Configuration> configurationRepository;
		private readonly IReadRepository<ValueDescription> valueDescriptionRepository;
		private readonly IReadRepository<Value> valueRepository;

		public ValueController(IReadRepository<Contracts.Configuration> configurationRepository, IReadRepository<ValueDescription> valueDescriptionRepository, IReadRepository<Value> valueRepository)
		{
			this.configurationRepository = configurationRepository;
			this.valueDescriptionRepository = valueDescriptionRepository;
			this.valueRepository = valueRepository;
		}

		[HttpGet("get")]
		public List<Value> Get(long descriptionId, long equipmentId)
		{
			// Both ids must match. An empty list comes back when no value has that description and
			// equipment pair.
			return valueRepository.Get().Where(x => x.DescriptionId == descriptionId && x.EquipmentId == equipmentId).ToList();
		}

		[HttpGet("{id}/name")]
		public string GetName(long id)
		{
			return valueRepository.Get(id).Name;
		}

		[HttpGet("{id}/configuration")]
		public Contracts.Configuration GetConfiguration(long id)
		{
			// Two lookups are made: the value is loaded first, and then its ConfigurationId
			// selects the configuration.
			return configurationRepository.Get(valueRepository.Get(id).ConfigurationId);
		}

		[HttpGet("{id}/description")]
		public ValueDescription GetDescription(long id)
		{
			// Same two-step lookup, using the value's DescriptionId.
			return valueDescriptionRepository.Get(valueRepository.Get(id).DescriptionId);
		}
	}
}
