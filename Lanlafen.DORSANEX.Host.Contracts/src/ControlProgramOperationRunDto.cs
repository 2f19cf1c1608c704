/*
 * Describes the control program tied to an operation run: the stored program version, its name on
 * the work center, an optional download record and a compare result.
 */
using System;

namespace Lanlafen.DORSANEX.Host.Contracts;

[JsonExcludeTypeInfo]
public class ControlProgramOperationRunDto
{
    public required VersionInfo Version { get; set; }

    public string ControlProgramNameOnWorkCenter { get; set; }

    public long? DownloadProgramRecordId { get; set; }

    public ControlProgramCompareResult ControlProgramCompareResult { get; set; }

    public class VersionInfo
    {
        public required string Name { get; set; }

        public required int VersionNumber { get; set; }

        public required string FileName { get; set; }

        public required long VersionId { get; set; }

        /// <summary>
        /// Because it is required, an object initializer must assign LastChange, but null is still
        /// a valid value.
        /// </summary>
        public required DateTimeOffset? LastChange { get; set; }

        public required bool IsAccepted { get; set; }
    }
}
