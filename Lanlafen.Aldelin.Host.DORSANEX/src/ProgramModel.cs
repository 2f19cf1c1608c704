/*
 * Carries a program for a piece of equipment: its name, readable text, raw bytes, any download
 * error and the equipment id. Instances come from a stored download record, from explicit values,
 * or from CreateNotFound as a localized placeholder. A driver identifier is resolved to an
 * equipment id by taking the first equipment whose DriverIdentifier matches, and 0 means none was
 * found.
 */
using System;
using System.Linq;
using Lanlafen.DORSANEX.Contracts;
using Lanlafen.DORSANEX.FileManager;
using Lanlafen.Orm;
using Lanlafen.Aldelin.Host.Base;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class ProgramModel
    {
        private string? _programName;

        public long DownloadProgramRecordId { get; set; }

        /// <summary>
        /// The setter keeps only the file name part, so "progs/O1234.nc" becomes "O1234.nc", and
        /// null stays null. The constructors give DisplayProgramName the value before it is
        /// stripped.
        /// </summary>
        public string? ProgramName {
            get => _programName;
            set { _programName = System.IO.Path.GetFileName(value); }
        }

        public string? DisplayProgramName { get; set; }

        public string? ProgramText { get; set; }

        public FileFormat ProgramTextFormat { get; set; }

        public string? DownloadError { get; set; }

        public long EquipmentId { get; set; }

        public byte[]? ProgramData { get; set; }


        /// <summary>
        /// Queries all equipment on each call and returns 0 when no equipment has the given driver
        /// identifier.
        /// </summary>
        private static long GetEquipmentId(Guid driverIdentifier)
        {
            return Query.All<Equipment>().FirstOrDefault(e => e.DriverIdentifier == driverIdentifier)?.Id ?? 0;
        }

        public void SetEquipmentId(Guid driverIdentifier)
        {
            EquipmentId = GetEquipmentId(driverIdentifier);
        }

        /// <summary>
        /// Uses the same localized text as both the name and the program text, with no data and a
        /// download record id of 0.
        /// </summary>
        public static ProgramModel CreateNotFound(long equipmentId)
        {
            return new ProgramModel(equipmentId, 
                                    ResourceManager.GetString("programNotFound"), 
                                    ResourceManager.GetString("programNotFound"),
                                    null);
        }

        public ProgramModel(DownloadProgramRecord downloadProgramRecord)
        {
            DownloadProgramRecordId = downloadProgramRecord.Id;
            ProgramName = downloadProgramRecord.ProgramName;
            DisplayProgramName = downloadProgramRecord.ProgramName;
            // When the record has no program data, the format falls back to PlainText and null
            // data is passed on for rendering.
            ProgramText = DorsanexFileManager.GetHumanReadableText(downloadProgramRecord.ProgramData?.Data, downloadProgramRecord.ProgramData?.Format ?? FileFormat.PlainText);
            DownloadError = downloadProgramRecord.ErrorData?.Data;
            EquipmentId = GetEquipmentId(downloadProgramRecord.DriverIdentifier);
            ProgramData = downloadProgramRecord.ProgramData?.Data;
        }

        public ProgramModel(long equipmentId, long downloadProgramRecordId, string programName, string programText, byte[]? programData, string? downloadError)
        {
            DownloadProgramRecordId = downloadProgramRecordId;
            ProgramName = programName;
            DisplayProgramName = programName;
            ProgramText = programText;
            DownloadError = downloadError;
            EquipmentId = equipmentId;
            ProgramData = programData;
        }

        /// <summary>
        /// These overloads use 0 for any id they are not given and set no download error.
        /// </summary>
        public ProgramModel(string programName, string programText, byte[]? programData) : this(0, 0, programName, programText, programData, null)
        {
        }

        public ProgramModel(long equipmentId, string programName, string programText, byte[]? programData) : this(equipmentId, 0, programName, programText, programData, null)
        {
        }

        public ProgramModel(Guid driverIdentifier, string programName, string programText, byte[]? programData):
            this(GetEquipmentId(driverIdentifier), 0, programName, programText, programData, null)
        {
        }

        public ProgramModel()
        {
        }
    }
}
