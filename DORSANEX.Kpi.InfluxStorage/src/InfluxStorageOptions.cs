/*
 * Delete options read from the operation JSON: optional time bounds plus value and equipment ids.
 */
namespace DORSANEX.Kpi.InfluxStorage;

public class InfluxStorageOptions
{
    public DateTimeOffset? Start { get; set; }    
    public DateTimeOffset? End { get; set; }
    
    public long[] Values { get; set; } = null!;
    public long[] Equipment { get; set; } = null!;
}
