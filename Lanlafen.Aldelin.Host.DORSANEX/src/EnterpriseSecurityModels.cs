/*
 * Data shapes for a unit's group-availability settings: the view model reports resolved settings,
 * including the unit they were inherited from, and the input model carries the requested values
 * and group ids.
 */
using System;
using DORSANEX.Core.Contracts;
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
	public class EnterpriseSecurityViewModel : IIdContainer, IEnterpriseSecurityModel, IModelWithId
	{
		public long Id { get; set; }
		public bool Inherit { get; set; }
		public string InheritedFromName { get; set; }
		public bool AvailableToAll { get; set; }
		public IdNameModel[] Groups { get; set; } = Array.Empty<IdNameModel>();
	}

	public class EnterpriseSecurityInputModel : IEnterpriseSecurityInputModel, IIdContainer
	{
		public long Id { get; set; }
		public bool Inherit { get; set; }
		public bool AvailableToAll { get; set; }
		public long[] GroupIds { get; set; }
	}
}
