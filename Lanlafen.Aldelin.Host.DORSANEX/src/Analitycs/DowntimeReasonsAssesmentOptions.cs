namespace Lanlafen.Aldelin.Host.DORSANEX.Analitycs;

/// <summary>
/// Which downtime reasons (by id) the assessment counts as technological, emergency and waiting-for-order
/// downtimes.
/// </summary>
public class DowntimeReasonsAssesmentOptions
{
    public long[] TechnologicalReasons { get; set; }

    public long[] EmergencyReasons { get; set; }

    public long[] OrderReasons { get; set; }
}
