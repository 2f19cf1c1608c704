using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Lanlafen.DORSANEX.EventManager;
using Lanlafen.Orm;

namespace Lanlafen.Aldelin.Host.DORSANEX;

/// <summary>
/// Сервис управляющей программы.
/// </summary>
public class ControlProgramDataService
{
    /// <summary>
    /// Возвращает имя управляющей программы.
    /// </summary>
    /// <param name="mainProgram">Полное имя управляющей программы вместе с путем к файлу.</param>
    /// <returns>Возвращает имя основной устанавливаемой программы.</returns>
    public string GetProgramName(string mainProgram)
    {
        return GetProgramName2(mainProgram);
    }

    /// <summary>
    /// Возвращает имя управляющей программы.
    /// </summary>
    /// <param name="mainProgram">Полное имя управляющей программы вместе с путем к файлу.</param>
    /// <returns>Возвращает имя основной устанавливаемой программы.</returns>
    public static string GetProgramName2(string mainProgram)
    {
        // Null and empty input both give an empty string, never null.
        if (string.IsNullOrEmpty(mainProgram))
        {
            return string.Empty;
        }

        // The optional leading group greedily eats up to the last slash or backslash, so
        // "a/b\\c.nc" gives "c.nc". A name ending in a separator gives an empty string.
        var pattern = new Regex(@"(.*[\\\/])?(?<fileName>.*)");
        var match = pattern.Match(mainProgram).Groups["fileName"];
        if (!match.Success)
        {
            // The fileName group can match zero characters, so it matches on any non-empty input.
            return mainProgram;
        }

        return match.Value;
    }

    /// <summary>
    /// Возвращает последнюю загруженную программу со станка.
    /// </summary>
    /// <param name="equipment"> Станок, для которого необходимо получить последнюю загруженную программу. </param>
    /// <returns> Последняя загруженная программа со станка. </returns>
    public (ProcessingProgramRecord programProcessingRecord, DownloadProgramRecord programDownloadRecord) GetLatestDownloadedProgram(
        Equipment equipment)
    {
        var driverIdentifier = equipment.DriverIdentifier;
        var channel = equipment.MainChannel;

        // An open run on the main channel has no end date; if several are open, the most recently
        // started one is used.
        var programProcessingRecord = Query.All<ProcessingProgramRecord>()
            .Where(x => x.DriverIdentifier == driverIdentifier && x.Number == channel && x.EndDate == null)
            .OrderByDescending(x => x.StartDate).FirstOrDefault();

        if (programProcessingRecord == null)
        {
            return (null, null);
        }

        // Only downloads at or after the run's start count, so a program loaded before the current
        // run is not linked to it.
        var minDate = programProcessingRecord.StartDate;
        var programDownloadRecord = Query.All<DownloadProgramRecord>()
            .Where(x => x.DriverIdentifier == driverIdentifier && x.ChannelId == channel && x.Timestamp >= minDate)
            .OrderByDescending(x => x.Timestamp).FirstOrDefault();

        return (programProcessingRecord, programDownloadRecord);
    }

    /// <summary>
    /// Возвращает программу по событию начала обработки
    /// </summary>
    /// <param name="ncProgramEvent"> Событие об обработке программы. </param>
    /// <returns> Последняя загруженная программа со станка. </returns>
    public DownloadProgramRecord GetProgramByNcProgramEvent(NCProgramEventInfo ncProgramEvent)
    {
        // Several downloads can share a driver state identifier; the newest by timestamp is used,
        // or null if none.
        var programDownloadRecord = Query.All<DownloadProgramRecord>()
          .Where(x => x.DriverStateIdentifier == ncProgramEvent.DriverStateIdentifier)
          .OrderByDescending(x => x.Timestamp).FirstOrDefault();

        return programDownloadRecord;
    }

    /// <summary>
    /// Возвращает все теги загруженой программы по идентификатору записи.
    /// </summary>
    /// <param name="downloadProgramRecord"> Запись загруженой программы. </param>
    /// <returns> Все теги загруженой программы. </returns>
    public ProgramMetatagRecord[] GetProgramMetatags(DownloadProgramRecord downloadProgramRecord)
    {
        // A null record gives an empty array rather than null.
        return downloadProgramRecord != null
            ? Query.All<ProgramMetatagRecord>().Where(x => x.Record.Id == downloadProgramRecord.Id).ToArray()
            : Array.Empty<ProgramMetatagRecord>();
    }

    /// <summary>
    /// Возвращает список последних загруженных программ со стнков.
    /// </summary>
    /// <param name="equipmentIds"> Список доступных для пользователя станков. </param>
    /// <returns> Список последних загруженных программ со стнков. </returns>
    public (long EquipmentId, ProcessingProgramRecord programProcessingRecord, DownloadProgramRecord programDownloadRecord)[]
        GetCurrentProgramRecords(
        long[] equipmentIds)
    {
        var result = new List<(long EquipmentId, ProcessingProgramRecord programProcessingRecord, DownloadProgramRecord programDownloadRecord)>();


        foreach (var equipmentId in equipmentIds)
        {
            // Query.Single is given every id, so each id in the list is expected to name an
            // existing machine.
            var equipment = Query.Single<Equipment>(equipmentId);
            // Unlike GetLatestDownloadedProgram, this takes any open run without ordering by start
            // date.
            var processingRecord = Query.All<ProcessingProgramRecord>()
              .FirstOrDefault(c => c.DriverIdentifier == equipment.DriverIdentifier
                                   && c.Number == equipment.MainChannel && c.EndDate == null);
            // The newest download on the channel is fetched with no date limit; the start-date
            // check comes afterwards.
            var downloadRecord = processingRecord == null
              ? null
              : Query.All<DownloadProgramRecord>()
                .Where(c => c.DriverIdentifier == equipment.DriverIdentifier && c.ChannelId == equipment.MainChannel)
                .OrderByDescending(c => c.Timestamp).FirstOrDefault();

            // The download is kept only if it came at or after the run's start. Otherwise the
            // machine is still listed, but with a null download.
            result.Add((equipmentId, processingRecord, processingRecord != null &&
                                                       downloadRecord != null &&
                                                       processingRecord.StartDate <= downloadRecord.Timestamp
                                                         ? downloadRecord
                                                         : null));
        }

        return result.ToArray();
    }
}
