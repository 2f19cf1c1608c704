using DORSANEX.Core.Mapping;
using DORSANEX.Core.Mapping.Dto;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
	/// <inheritdoc />
	public class MicroserviceSettingsMapSetup : MapSetup<MicroserviceSettings, MicroserviceSettingsDto>
	{
		#region Methods

		#region Public

		/// <inheritdoc />
		public override PropertiesMap<MicroserviceSettings, MicroserviceSettingsDto> GetEntityPropertiesMapping() =>
			this.PropertiesMapBuilder()
				.Set(x => x.Guid, x => x.Guid)
				.Set(x => x.Host, x => x.Host)
				.Set(x => x.Port, x => x.Port)
				.Set(x => x.Scheme, x => x.Scheme)
				.Set(x => x.Version, x => x.Version)
				.Set(x => x.Name, x => x.Name)
				.Set(x => x.DisplayName, x => x.DisplayName)
				.Set(x => x.LastSynchronizationTime, x => x.LastSynchronizationTime)
				.Set(x => x.SynchronizationState, x => x.SynchronizationState)
				.Build();

		/// <inheritdoc />
		public override DtoPropertiesMap<MicroserviceSettingsDto, MicroserviceSettings> GetMappingToDto() =>
			new DtoPropertiesMapBuilder<MicroserviceSettingsDto, MicroserviceSettings>()
				.Set(x => x.Id, x => x.Id)
				.Set(x => x.Guid, x => x.Guid)
				.Set(x => x.Host, x => x.Host)
				.Set(x => x.Port, x => x.Port)
				.Set(x => x.Scheme, x => x.Scheme)
				.Set(x => x.Name, x => x.Name)
				.Set(x => x.Version, x => x.Version)
				.Set(x => x.DisplayName, x => x.DisplayName)
				.Set(x => x.LastSynchronizationTime, x => x.LastSynchronizationTime)
				.Set(x => x.SynchronizationState, x => x.SynchronizationState)
				.Build();

		#endregion

		#endregion
	}
}
