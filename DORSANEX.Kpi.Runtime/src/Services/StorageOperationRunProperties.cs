/*
 * Carries the settings, configuration id, priority and cancellation token for one storage
 * operation run.
 */
using System.Threading;

namespace DORSANEX.Kpi.Services {
	public record StorageOperationRunProperties(
		string? OperationProperties,
		long ConfigurationId,
		float Priority,
		CancellationToken CancellationToken
	);
}
