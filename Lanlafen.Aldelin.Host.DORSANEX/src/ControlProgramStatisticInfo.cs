using System;
using Lanlafen.DORSANEX.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    /// <summary>
    /// Статистика по управляющей программе
    /// </summary>
    public class ControlProgramStatisticInfo
    {
        /// <summary>
        /// Id программы
        /// </summary>
        public long Id { get; set; }

        /// <summary>
        /// Основная программа
        /// </summary>
        public string MainProgram { get; set; }

        /// <summary>
        /// Конец
        /// </summary>
        public DateTimeOffset? EndDate { get; set; }

        /// <summary>
        /// Начало
        /// </summary>
        public DateTimeOffset StartDate { get; set; }

        /// <summary>
        /// Общее время
        /// </summary>
        public TimeSpan? TotalTime { get; set; }

        /// <summary>
        /// Общее машинное время
        /// </summary>
        public TimeSpan? MachineTime { get; set; }

        /// <summary>
        /// Простой
        /// </summary>
        public TimeSpan? DownTime { get; set; }

        /// <summary>
        /// Последний статус программы
        /// </summary>
        public MachineProgramStatus? FinalStatus { get; set; }

        /// <summary>
        /// Минимальная подача
        /// </summary>
        public double MinFeedRate { get; set; }

        /// <summary>
        /// Максимальная подача
        /// </summary>
        public double MaxFeedRate { get; set; }

        /// <summary>
        /// Средняя подача
        /// </summary>
        public double AvgFeedRate { get; set; }

        /// <summary>
        /// Время оценки
        /// </summary>
        public TimeSpan? AssessmentTime { get; set; }
    }
}
