/*
 * Carries a client's subprogram version update: version number, description, file name and format,
 * and extra field values keyed by name. Id and SubprogramId are not copied by
 * SubprogramVersionFactory.InternalUpdate.
 */
using System.Collections.Generic;
using Lanlafen.DORSANEX.Host.Contracts;
using DORSANEX.Core.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class SubprogramVersionInputModel : ISubprogramVersionInputModel
{
    public long Id { get; set; }

    public long SubprogramId { get; set; }

    public int VersionNumber { get; set; }

    public string VersionDescription { get; set; }

    public string FileName { get; set; }

    public Lanlafen.DORSANEX.Contracts.FileFormat FileFormat { get; set; }

    public Dictionary<string, object> ExtraFields { get; set; } = new Dictionary<string, object>();
}
