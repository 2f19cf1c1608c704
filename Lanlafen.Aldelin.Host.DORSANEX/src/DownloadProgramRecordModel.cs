/*
 * Holds one program download event for a driver. It carries the time span, the driver and state
 * identifiers, the program name and channel, the text check result, an optional processing program
 * record id and the download data. Only StartDate and EndDate can change after construction, and
 * EventStartTime and EventEndTime mirror them. Clone copies the current values, and GetFieldValue
 * reads a few of them by property name.
 */
using System;
using DORSANEX.Adapter.Contracts;
using DORSANEX.Adapter.Tests.CommandHandlers.NcSubProgramEvent;
using Lanlafen.DORSANEX.EventManager;
using Lanlafen.Aldelin.Host.Base;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    /// <summary>
    /// Модель события загрузки программы.
    /// </summary>
    [Title("title_downloadProgramRecordModel")]
    public partial class DownloadProgramRecordModel : IHasDatePeriod, ICloneable, IRecordEventInfo, ILighweightEventInfo
    {
        /// <summary>
        /// Создает новый экземпляр <see cref="DownloadProgramRecordModel" />
        /// </summary>
        public DownloadProgramRecordModel(long id, DateTimeOffset startDate, DateTimeOffset? endDate, Guid driverIdentifier,
            Guid driverStateIdentifier, DateTimeOffset timestamp, string programName, int channelId, ProgramTextCheckResult programTextCheckResult, long?processingProgramRecordId, DownloadProgramDataDto programData)
        {
            // Every value is stored as given with no checks, so an EndDate before StartDate, a
            // null name or a null ProcessingProgramRecordId are all accepted and kept.
            Id = id;
            StartDate = startDate;
            EndDate = endDate;
            DriverIdentifier = driverIdentifier;
            DriverStateIdentifier = driverStateIdentifier;
            TimeStamp = timestamp;
            ProgramName = programName;
            ChannelId = channelId;
            ProgramTextCheckResult = programTextCheckResult;
            ProcessingProgramRecordId = processingProgramRecordId;
            ProgramData = programData;

        }
        /// <inheritdoc />
        public long Id { get; private set; }

        /// <inheritdoc />
        [Title("title_startDate")]
        public DateTimeOffset StartDate { get; set; }

        /// <inheritdoc />
        [Title("title_endDate")]
        public DateTimeOffset? EndDate { get; set; }

        /// <inheritdoc />
        public Guid DriverIdentifier { get; private set; }

        /// <inheritdoc />
        public Guid DriverStateIdentifier { get; private set; }

        /// <inheritdoc />
        public DateTimeOffset TimeStamp { get; private set; }

        /// <inheritdoc />
        public DateTimeOffset EventStartTime => StartDate;

        /// <inheritdoc />
        public DateTimeOffset? EventEndTime => EndDate;

        /// <summary>
        /// Имя загружаемой программы
        /// </summary>
        [Title("title_mainProgram")]
        public string ProgramName { get; private set; }

        /// <summary>
        /// Номер канала для загрузки программ
        /// </summary>
        public int ChannelId { get; private set; }

        /// <summary>
        /// Результат проверки программы на соответствие регулярным выражениям.
        /// </summary>
        [Title("title_programTextCheckResult")]
        public ProgramTextCheckResult ProgramTextCheckResult { get; private set; }

        /// <summary>
        /// Id ProcessingProgramRecord
        /// </summary>
        public long?ProcessingProgramRecordId { get; private set; }

        /// <summary>
        /// Данные загрузки программ
        /// </summary>
        public DownloadProgramDataDto ProgramData { get; private set; }


        /// <inheritdoc />
        public object Clone()
        {
            // Builds a new instance from the current values, so edits to StartDate or EndDate made
            // before cloning carry over, while later edits to either copy stay separate.
            // ProgramData is passed on, not rebuilt.
            return new DownloadProgramRecordModel(Id, StartDate, EndDate, DriverIdentifier, DriverStateIdentifier,
                TimeStamp, ProgramName, ChannelId, ProgramTextCheckResult, ProcessingProgramRecordId, ProgramData);
        }

        /// <inheritdoc />
        public object GetFieldValue(string fieldName)
        {
            // Only StartDate, EndDate, ProgramName and ProgramTextCheckResult can be read, matched
            // exactly and case-sensitively against the property names. Any other name, including
            // null, throws ArgumentOutOfRangeException. Values come back boxed, and an open event
            // yields null for EndDate.
            return fieldName switch
            { 
                nameof(StartDate) => StartDate,
                nameof(EndDate) => EndDate,
                nameof(ProgramName) => ProgramName,
                nameof(ProgramTextCheckResult) => ProgramTextCheckResult,
                _ => throw new ArgumentOutOfRangeException(nameof(fieldName), fieldName, "Unknown field")
            };
        }
    }
}
