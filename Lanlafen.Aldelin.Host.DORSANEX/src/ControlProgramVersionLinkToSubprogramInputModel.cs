/*
 * Names one linked subprogram by id and the parameter set ids chosen for it.
 */
using System;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class ControlProgramVersionLinkToSubprogramInputModel
{
    public long SubprogramId { get; set; }

    public long[] ParametersSets { get; set; } = Array.Empty<long>();
}
