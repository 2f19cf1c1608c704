/*
 * Shows one linked subprogram as an id-name pair, with its parameter sets, empty by default.
 */
using System;
using System.Collections.Generic;
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class ControlProgramVersionLinkToSubprogramViewModel
{
    public IdNameModel Subprogram { get; set; }

    public IEnumerable<IdNameModel> ParametersSets { get; set; } = Array.Empty<IdNameModel>();
}
