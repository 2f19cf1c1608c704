#region Using Directives

using System;
using System.Collections.Generic;
using System.Linq;
using Lanlafen.Aldelin.Host.Security;

#endregion

namespace Lanlafen.Aldelin.Host.DORSANEX
{
	/// <summary>
	/// Provides extension methods for <see cref="IMicroserviceSettingsService"/>, <see cref="IMicroserviceSettingsRepository"/>.
	/// </summary>
	public static class MicroserviceSettingsServiceExtensions
	{
		#region Methods

		#region Public

		/// <summary>
		/// Determines whether the specified setting is synchronized.
		/// </summary>
		/// <param name="setting">The setting.</param>
		/// <returns> <c>True</c> if is synchronized, otherwise <c>false</c>. </returns>
		public static bool IsSynchronized(this IMicroserviceSettingModel setting) => (setting.SynchronizationState & MicroserviceSynchronizationState.Synchronized) != 0;

		/// <summary>
		/// Gets the first microservice URI.
		/// </summary>
		/// <param name="service">The service.</param>
		/// <param name="microserviceName">Name of the microservice.</param>
		/// <param name="uri">The URI.</param>
		/// <returns>True if uri is valid, otherwise false.</returns>
		public static bool TryGetFirstMicroserviceUri(this IMicroserviceSettingsService service, string microserviceName, out Uri uri) => service.TryGetFirstMicroserviceUri(microserviceName, null, out uri);

		/// <summary>
		/// Gets the microservice entry points.
		/// </summary>
		/// <param name="service">The service.</param>
		/// <param name="microserviceName">Name of the microservice.</param>
		/// <returns>Returns empty collection if there is no microservice or it is not synchronized.</returns>
		public static IReadOnlyCollection<MicroserviceRouteSettingViewModel> GetRoutes(this IMicroserviceSettingsRepository service, string microserviceName)
		{
			// GetByName may return null for an unknown name; that case and the unsynchronized case
			// both give an empty, new, mutable list.
			var setting = service.GetByName(microserviceName);
			if (setting is null || !setting.IsSynchronized())
				return new List<MicroserviceRouteSettingViewModel>();
			return service.GetRoutes(setting.Id);
		}
		
		/// <summary>
		/// Gets URI from model.
		/// </summary>
		/// <param name="model">The model.</param>
		/// <returns>The <see cref="Uri"/>for microservice.</returns>
		public static Uri AsUri(this IMicroserviceSettingModel model) => new UriBuilder(model.Scheme, model.Host, model.Port).Uri;

		/// <summary>
		/// Gets the application descriptor.
		/// </summary>
		/// <param name="model">The model.</param>
		public static ApplicationDescriptor AsApplicationDescriptor(this IMicroserviceSettingModel model) =>
			new()
			{
				ApplicationId = model.Id,
				ApplicationGuid = model.Guid,
				ApplicationDescription = model.DisplayName,
				ApplicationName = model.Name,
				ApplicationType = "DORSANEX Microservice"
			};

		#endregion

		#endregion
	}
}
