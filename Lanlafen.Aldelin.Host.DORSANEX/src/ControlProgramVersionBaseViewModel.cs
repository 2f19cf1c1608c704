/*
 * Carries one control program version to the client: its identity and owning program, version
 * text, number and status, product count, uploaded file details, compatible equipment, read-only
 * and accepted flags, and the parameter sets and subprograms linked to it.
 */
using System;
using Lanlafen.DORSANEX.Contracts;
using Lanlafen.DORSANEX.Host.Contracts;
using DORSANEX.Core.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class ControlProgramVersionBaseViewModel : IIdContainer, IControlProgramVersionModel
{
    public long Id { get; set; }

    public long ControlProgramId { get; set; }

    public string ControlProgramName { get; set; }

    public string Name { get; set; }

    public string VersionDescription { get; set; }

    public int VersionNumber { get; set; }

    public int NumberOfProducts { get; set; }

    public Status VersionStatus { get; set; }

    public long[] CompatibilityEquipmentIds { get; set; }

    public bool IsFileUploaded { get; set; }

    public string FileName { get; set; }

    public FileFormat FileFormat { get; set; }

    public DateTimeOffset? FileModificationDate { get; set; }

    public bool IsReadOnly { get; set; }

    public bool IsAccepted { get; set; }

    /// <summary>
    /// Both collections start as empty arrays, so a new instance can be enumerated without null
    /// checks unless a caller assigns null.
    /// </summary>
    public IdNameModel[] ParameterSets { get; set; } = Array.Empty<IdNameModel>();

    public ControlProgramVersionLinkToSubprogramViewModel[] LinkedSubprograms { get; set; } = Array.Empty<ControlProgramVersionLinkToSubprogramViewModel>();
}
