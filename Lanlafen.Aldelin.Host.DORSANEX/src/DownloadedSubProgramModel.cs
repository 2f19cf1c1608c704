/*
 * Builds a web model from a downloaded subprogram record. It keeps only the file name of the
 * program, turns stored program data into human-readable text, and looks up the equipment whose
 * driver matches the record.
 */
using System.IO;
using System.Linq;
using Lanlafen.DORSANEX.FileManager;
using Lanlafen.Orm;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class DownloadedSubProgramModel
    {
        private string programName;

        public long DownloadProgramRecordId { get; set; }

        public string ProgramName
        {
            get => programName;
            // Only the file name is kept, so "dir/sub/P1.txt" is stored as "P1.txt".
            set => programName = Path.GetFileName(value);
        }

        public string ProgramText { get; set; }
        public string DownloadError { get; set; }
        public long EquipmentId { get; set; }

        /// <summary>
        /// Scans all equipment for the first one with a matching driver identifier and returns 0
        /// when there is none.
        /// </summary>
        private static long GetEquipmentId(System.Guid driverIdentifier)
        {
            return Query.All<Equipment>().FirstOrDefault(e => e.DriverIdentifier == driverIdentifier)?.Id ?? 0;
        }

        public DownloadedSubProgramModel(DownloadSubProgramRecord downloadProgramRecord)
        {
            DownloadProgramRecordId = downloadProgramRecord.Id;
            ProgramName = downloadProgramRecord.SubProgramName;
            // Left null when the record has no program data; otherwise the file manager converts
            // the data using its stored format.
            ProgramText = downloadProgramRecord.ProgramData != null ? DorsanexFileManager.GetHumanReadableText(downloadProgramRecord.ProgramData.Data, downloadProgramRecord.ProgramData.Format) : null;
            DownloadError = downloadProgramRecord.ErrorData?.Data;
            EquipmentId = GetEquipmentId(downloadProgramRecord.DriverIdentifier);
        }
    }
}
