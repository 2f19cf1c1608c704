/*
 * Holds the limits for one kind of stored record, which default to one million records and 100
 * days.
 */
namespace DORSANEX.Audit.Options;

public class CleanOptions
{
    public int RecordCount { get; private set; } = 1000000;
    
    public int DayCount { get; private set; } = 100;
    
    public string TimeStampFieldName { get; private set; } = string.Empty;
}
