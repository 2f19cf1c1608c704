/*
 * Holds what a client sends to create or change a control program version: version number and
 * text, product count, file name and format, chosen parameter sets, subprogram links and extra
 * fields. Parameter sets arrive here as bare ids, not as id-name pairs.
 */
using System;
using System.Collections.Generic;
using Lanlafen.DORSANEX.Contracts;
using DORSANEX.Core.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class ControlProgramVersionInputModel : IControlProgramVersionInputModel
{
    public long Id { get; set; }

    public int VersionNumber { get; set; }

    public string VersionDescription { get; set; }

    public int NumberOfProducts { get; set; }

    public string FileName { get; set; }

    public FileFormat FileFormat { get; set; }

    public long[] ParameterSets { get; set; } = Array.Empty<long>();

    public ControlProgramVersionLinkToSubprogramInputModel[] LinkedSubprograms { get; set; } = Array.Empty<ControlProgramVersionLinkToSubprogramInputModel>();

    public Dictionary<string, object> ExtraFields { get; set; } = new Dictionary<string, object>();
}
