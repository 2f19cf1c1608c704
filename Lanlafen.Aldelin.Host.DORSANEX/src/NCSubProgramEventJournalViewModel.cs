using Lanlafen.DORSANEX.Contracts;
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX;

/// <inheritdoc cref="INCSubProgramEventJournalModel"/>
public class NCSubProgramEventJournalViewModel : INCSubProgramEventJournalModel
{
    /// <inheritdoc />
    public long Id { get; set; }

    /// <inheritdoc/>
    public Lanlafen.DORSANEX.Host.Contracts.IdNameModel[] WorkCenters { get; set; }
    
    /// <inheritdoc />
    public Guid DriverIdentifier { get; set; }

    /// <inheritdoc />
    public Guid EventIdentifier { get; set; }

    /// <inheritdoc />
    public string SubProgram { get; set; }

    /// <inheritdoc />
    public DateTimeOffset TimeStamp { get; set; }

    /// <inheritdoc />
    public int Channel { get; set; }
}
