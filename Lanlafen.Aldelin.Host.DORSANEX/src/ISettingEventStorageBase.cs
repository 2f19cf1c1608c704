/*
 * Declares a persisted ORM entity for a driver setup, with its name, driver id, type and model, an
 * optional server, a root device with its main channel, and child storages and indicators.
 */
using System;
using Lanlafen.DORSANEX.Contracts;
using Lanlafen.Orm;
using Lanlafen.Orm.Weaving;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
	[EntityInterface]
	public interface ISettingEventStorageBase : IDPADomainObject
	{
		[Field]
		string Name { get; set; }

		[Field]
		Guid DriverIdentifier { get; set; }

		[Field]
		string DriverName { get; set; }

		/// <summary>
		/// When the target server is removed, this reference is cleared instead of the entity being
		/// removed.
		/// </summary>
		[Field(Nullable = true)]
		[Association(OnTargetRemove = OnRemoveAction.Clear)]
		Server Server { get; set; }

		/// <summary>
		/// RootDevice and MainChannel have internal setters, so only this assembly can change them.
		/// </summary>
		[Field]
		[Association(OnTargetRemove = OnRemoveAction.Clear)]
		Device RootDevice { get; internal set; }

		[Field]
		int MainChannel { get; internal set; }

		[Field]
		DorsanexDriverType DriverType { get; set; }

		[Field]
		string DriverModel { get; set; }

		[Field]
		EntitySet<SettingEventStorage> SettingEventStorages { get; }

		[Field]
		EntitySet<Indicator> Indicators { get; }

		Equipment GetEquipment();
		string GetName();
	}
}
