/*
 * Declares the read-write shape of a control program version record. It extends IModelWithId with
 * its parent program, name and numbering, status, details of the attached file, and flags. It also
 * carries arrays of compatible equipment ids, parameter sets and linked subprograms.
 */
#nullable enable

using System;
using Lanlafen.DORSANEX.Contracts;
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public interface IControlProgramVersionModel : IModelWithId
    {
        public long ControlProgramId { get; set; }

        public string ControlProgramName { get; set; }

        public string Name { get; set; }

        public string VersionDescription { get; set; }

        public int VersionNumber { get; set; }

        public int NumberOfProducts { get; set; }

        public Status VersionStatus { get; set; }

        public string FileName { get; set; }

        public bool IsFileUploaded { get; set; }

        public FileFormat FileFormat { get; set; }

        /// <summary>
        /// Nullable, so a version may have no file modification time. Under the enabled
        /// annotations, the string properties are declared non-null.
        /// </summary>
        public DateTimeOffset? FileModificationDate { get; set; }

        public bool IsReadOnly { get; set; }

        public bool IsAccepted { get; set; }

        public long[] CompatibilityEquipmentIds { get; set; }

        public IdNameModel[] ParameterSets { get; set; }

        public ControlProgramVersionLinkToSubprogramViewModel[] LinkedSubprograms { get; set; }
    }
}
