/*
 * Builds error-handling policies for DORSANEX API reads and for database access. The API policy
 * chains a fallback for missing values, a retry on any exception with 10 second pauses, and a
 * catch-all fallback. Each fallback logs and yields an empty interval array. The database policy
 * only retries, logging each failure.
 */
using DORSANEX.Kpi.Configuration;
using DORSANEX.Kpi.Contracts;
using DORSANEX.Kpi.Runtime;
using DORSANEX.Kpi.Runtime.ErrorHandling;
using Microsoft.Extensions.Logging;

namespace DORSANEX.Kpi.Services {
	public class ErrorPolicies {
		/// <summary>
		/// The config only supplies the name and id used in log messages.
		/// </summary>
		public static ExceptionPolicy<Interval<double>[]> BuildApiErrorPolicy(ILogger apiLogger, Contracts.Configuration config) =>
			new FallbackPolicy<Interval<double>[], DorsanexApiValueNotFoundException>(ex => {
				apiLogger.LogError(ex, "Error requesting DORSANEX config '{configName}' #{configId} for value {value}. Value not found. Fallback to empty result.", config.Name, config.Id, ex.Value.Name);
				return [];
			}).Then(Retry<Interval<double>[]>.On<Exception>(
				5,
				(ex, count) => apiLogger.LogError(ex, "Error requesting DORSANEX config '{configName}' #{configId} for value {value}. Retry #{count}", config.Name, config.Id, (ex as DorsanexApiException)?.Value.Name ?? "", count))
			.WithDelay(TimeSpan.FromSeconds(10))
			.Build()).Then(new FallbackPolicy<Interval<double>[], Exception>(ex => {
				apiLogger.LogError(ex, "Error requesting DORSANEX config '{configName}' #{configId} for value {value} after 5 attempts. Fallback to empty result. Trying next request.", config.Name, config.Id, (ex as DorsanexApiException)?.Value.Name ?? "");
				return [];
			}));
		
		public static RetryPolicy<bool> BuildDatabaseRetryPolicy(ILogger logger) {
			// Null takes the place of the count of 5 passed to the API policy's retry.
			return Retry<bool>.On<Exception>(
					null,
					(e, count) => logger.LogError(e, "Database access error {message}. Retry #{retryCount}", e.Message, count))
				.WithDelay(TimeSpan.FromSeconds(10))
				.Build();
		}
	}
}
