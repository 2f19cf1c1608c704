/*
 * Shows one subprogram version: its id, owning subprogram id, number, status, description, file
 * name and format, and whether a file is uploaded, as set by SubprogramVersionMapper.
 */
using Lanlafen.DORSANEX.Host.Contracts;
using DORSANEX.Core.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class SubprogramVersionBaseViewModel : IIdContainer, ISubprogramVersionModel
{
    public long Id { get; set; }

    public long SubprogramId { get; set; }

    public int VersionNumber { get; set; }

    public Status VersionStatus { get; set; }

    public string VersionDescription { get; set; }

    public string FileName { get; set; }

    public Lanlafen.DORSANEX.Contracts.FileFormat FileFormat { get; set; }

    public bool IsFileUploaded { get; set; }
}
