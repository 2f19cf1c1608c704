/*
 * Describes the control program used by an operation run and the version of it that the run uses.
 */
using System;
using Newtonsoft.Json;
using System.Text.Json.Serialization;

namespace Lanlafen.DORSANEX.Host.Contracts
{
    [JsonExcludeTypeInfo]
    public class ControlProgramOperationRunDto
    {
        /// <summary>
        /// Required, so an object initializer must set it; a missing Version is a compile error,
        /// not a runtime null.
        /// </summary>
        public required VersionInfo Version { get; set; }

        public string ControlProgramNameOnWorkCenter { get; set; }

        public long? DownloadProgramRecordId { get; set; }

        public ControlProgramCompareResult ControlProgramCompareResult { get; set; }

        /// <summary>
        /// Every member is required, so all six must be set when an instance is created.
        /// </summary>
        public class VersionInfo
        {
            public required string Name { get; set; }

            public required int VersionNumber { get; set; }

            public required string FileName { get; set; }

            public required long VersionId { get; set; }

            /// <summary>
            /// Required but nullable: it must be assigned explicitly, and null is an allowed value.
            /// </summary>
            public required DateTimeOffset? LastChange { get; set; }

            public required bool IsAccepted { get; set; }
        }
    }
}
