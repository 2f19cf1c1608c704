using System;

namespace DORSANEX.Adapter.Core;

/// <summary>
/// Pipeline batching and timing settings, bound from the "HostPipeline" configuration section.
/// </summary>
public record HostPipelineOptions
{
	public const string ConfigurationKey = "HostPipeline";

	/// <summary>
	///   Количество сообщений в одной транзакции
	/// </summary>
	public int MaxMessagesCountPerTransaction { get; init; }

	/// <summary>
	///   Максимальное время между этапами обработки сообщений
	/// </summary>
	public TimeSpan MaxDelayBetweenTransactions { get; init; }

	/// <summary>
	///   Количество загружаемых программ в одной транзакции
	/// </summary>
	public int MaxProgramDownloadsPerTransaction { get; init; }

	/// <summary>
	///   Максимальное время между этапами загрузки программ
	/// </summary>
	public TimeSpan MaxDelayBetweenProgramDownloadTransactions { get; init; }

	/// <summary>
	///   Задержка перед отсылкой команды просчета расчетного времени
	/// </summary>
	public TimeSpan DelayBeforeAssessmentTimeCalculation { get; init; }

	/// <summary>
	///   Задержка перед признанием станка неработающим
	/// </summary>
	public TimeSpan DelayBeforeProgramIsDeterminedAsStopped { get; init; }

	/// <summary>
	///   Задержка перед удалением протухших данных
	/// </summary>
	public TimeSpan ExpiredStateDataPeriod { get; init; }

	/// <summary>
	///   Промежутки времени между записьми в агента метки времени
	/// </summary>
	public TimeSpan IntervalsBetweenLastEventTimestampFlush { get; init; }

	/// <summary>
	/// Shared instance holding the constructor defaults; init-only properties keep it from being
	/// changed after creation.
	/// </summary>
	public static readonly HostPipelineOptions Default = new();

	/// <summary>
	/// Defaults apply to any value the configuration leaves unset.
	/// </summary>
	public HostPipelineOptions()
	{
		// A transaction commits at 3000 messages, or after 2 seconds if fewer arrive.
		MaxMessagesCountPerTransaction = 3000;
		MaxDelayBetweenTransactions = TimeSpan.FromSeconds(2);
		// Program downloads commit at 50 per transaction, or after 2 seconds.
		MaxProgramDownloadsPerTransaction = 50;
		MaxDelayBetweenProgramDownloadTransactions = TimeSpan.FromSeconds(2);
		DelayBeforeAssessmentTimeCalculation = TimeSpan.FromSeconds(10);
		DelayBeforeProgramIsDeterminedAsStopped = TimeSpan.FromSeconds(10);
		ExpiredStateDataPeriod = TimeSpan.FromMinutes(2);
		IntervalsBetweenLastEventTimestampFlush = TimeSpan.FromSeconds(30);
	}
}
