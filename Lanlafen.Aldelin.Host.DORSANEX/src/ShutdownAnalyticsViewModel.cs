using System;
using Lanlafen.DORSANEX.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
	/// <summary>
	/// Информация об анализе остановки
	/// </summary>
	public class ShutdownAnalyticsData 
    {
        /// <summary>
        /// Идентификатор записи на основе события
        /// </summary>
        public long Id { get; }
        
        /// <summary>
        /// Дата начала записи
        /// </summary>
        public DateTimeOffset StartTime { get; }

        /// <summary>
        /// Дата окончания записи
        /// </summary>
        public DateTimeOffset EndTime { get; }

        /// <summary>
        /// Признак, что между событиями есть изменения
        /// </summary>
        public bool HasChanges { get; }

        /// <summary>
        /// Данные статистики
        /// </summary>
        public ShutdownAnalyticsStatisticsData StatisticsData { get; }

        /// <summary>
        /// Конструктор класса <see cref="ShutdownAnalyticsData"/>
        /// </summary>
        public ShutdownAnalyticsData(long id, DateTimeOffset startTime, DateTimeOffset endTime, MachineStatisticsEvent before, MachineStatisticsEvent after, int missedParts)
        {
            // HasChanges is derived from the computed deltas, so StatisticsData must be built
            // before it.
            Id = id;
            StartTime = startTime;
            EndTime = endTime;
            StatisticsData = new ShutdownAnalyticsStatisticsData(before, after, missedParts);
            // Example: parts 100 to 105 with 5 missed gives a delta of 0. If power-on and cutting
            // time are also unchanged, HasChanges is false even though parts were counted.
            HasChanges = StatisticsData.DeltaMachinedParts != 0
                || StatisticsData.DeltaPowerOnTime != TimeSpan.Zero
                || StatisticsData.DeltaCuttingTime != TimeSpan.Zero;
        }
    }

    /// <summary>
    /// Данные статистики анализа остановки
    /// </summary>
    public class ShutdownAnalyticsStatisticsData
    {
        /// <summary>
        /// Разница в количестве обработанных деталей
        /// </summary>
        public int DeltaMachinedParts { get; }

        /// <summary>
        /// Разница во времени включения
        /// </summary>
        public TimeSpan DeltaPowerOnTime { get; }

        /// <summary>
        /// Разница во времени резания
        /// </summary>
        public TimeSpan DeltaCuttingTime { get; }

        /// <summary>
        /// Статистика до остановки
        /// </summary>
        public MachineStatisticsEventModel Before { get; }

        /// <summary>
        /// Статистика после остановки
        /// </summary>
        public MachineStatisticsEventModel After { get; }

        /// <summary>
        /// Конструктор класса <see cref="ShutdownAnalyticsStatisticsData"/>
        /// </summary>
        public ShutdownAnalyticsStatisticsData(MachineStatisticsEvent before, MachineStatisticsEvent after, int missedParts)
        {
            // Before and After are wrapped in models first, and every delta is then taken from
            // those models.
            Before = new MachineStatisticsEventModel(before);
            After = new MachineStatisticsEventModel(after);
            // Missed parts are subtracted, so the delta can go negative. Example: 100 to 103 with
            // 5 missed gives -2.
            DeltaMachinedParts = After.MachinedParts - Before.MachinedParts - missedParts;
            // The time deltas are plain differences and are negative if the after-counter is
            // lower.
            DeltaPowerOnTime = After.PowerOnTime - Before.PowerOnTime;
            DeltaCuttingTime = After.CuttingTime - Before.CuttingTime;
        }
    }
}
