/*
 * Carries a client's subprogram create or update request; program and processing type ids are
 * nullable so SubprogramFactory can reject a missing one as required.
 */
using System.Collections.Generic;
using Lanlafen.DORSANEX.Host.Contracts;
using DORSANEX.Core.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class SubprogramInputModel : ISubprogramInputModel
{
    public string Name { get; set; }

    public long Id { get; set; }

    public long? ProgramTypeId { get; set; }

    public long? ProcessingTypeId { get; set; }

    public string Category { get; set; }

    public string Comment { get; set; }

    public Dictionary<string, object> ExtraFields { get; set; } = new();
}
