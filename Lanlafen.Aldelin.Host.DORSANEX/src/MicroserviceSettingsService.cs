/*
 * Builds a URI for a named microservice from its stored setting and routes, and queues a resync
 * when a server reports a version that differs from the cached one. Shares the synchronization
 * tasks object with the repository.
 */
using System;
using System.Linq;
using Microsoft.Extensions.Logging;
using Lanlafen.Aldelin.Host.Security;
using Lanlafen.Aldelin.Host;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
	/// <inheritdoc />
	public class MicroserviceSettingsService : IMicroserviceSettingsService
	{
		#region Fields

		readonly ILogger logger;
		readonly DelayedMicroserviceSynchronizationTasks autoSyncTasks;
		readonly IMicroserviceSettingsRepository repository;

		#endregion

		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="MicroserviceSettingsService"/> class.
		/// </summary>
		/// <param name="logger">The logger.</param>
		/// <param name="autoSyncTasks">The delayed synchronization tasks.</param>
		/// <param name="repository">The settings repository.</param>
		public MicroserviceSettingsService(ILogger<MicroserviceSettingsService> logger, DelayedMicroserviceSynchronizationTasks autoSyncTasks, IMicroserviceSettingsRepository repository)
		{
			this.logger = logger;
			this.autoSyncTasks = autoSyncTasks;
			this.repository = repository;
		}

		#endregion

		#region Methods

		#region Public

		/// <inheritdoc />
		public bool TryGetFirstMicroserviceUri(string microserviceName, string uriPrefix, out Uri uri)
		{
			// uri stays null on every false return.
			uri = default;
			try
			{
				var setting = this.repository.GetByName(microserviceName);
				// A setting that is not synchronized is treated as missing.
				if (setting is null || !setting.IsSynchronized())
					return false;
				var routes = this.repository.GetRoutes(setting.Id).AsEnumerable();
				if (!string.IsNullOrEmpty(uriPrefix))
					routes = routes.Where(r => r.OutgoingRoute.StartsWith(uriPrefix));
				// All routes share the same ParentSettingId, so this stable sort keeps GetRoutes
				// order.
				var route = routes.OrderBy(x => x.ParentSettingId).FirstOrDefault();
				if (route is null)
					return false;
				uri = new UriBuilder(setting.Scheme, setting.Host, setting.Port, route.OutgoingRoute).Uri;
				return true;
			}
			catch (Exception ex)
			{
				this.logger.LogWarning(ex, "Unable to get microservice url for '{microserviceName}'", microserviceName);
				return false;
			}
		}

		/// <inheritdoc />
		public void RefreshVersionIfRequired(Uri remoteUri, System.Version newVersion)
		{
			var key = remoteUri.GetComponents(UriComponents.SchemeAndServer, UriFormat.UriEscaped);
			if (this.autoSyncTasks.Versions.TryGetValue(key, out var version) && version == newVersion)
				return;
			// A missing or different cached version queues a sync. An already queued key is left
			// as is.
			this.autoSyncTasks.ForSyncByUri.TryAdd(key, true);
		}

		#endregion

		#endregion
	}
}
