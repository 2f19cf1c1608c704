/*
 * Copies an exception into strings: short type name, message and Data entries; Variable stays
 * unset.
 */
namespace DORSANEX.Kpi.Contracts;

public class ExceptionInfo
{
    public Dictionary<string, string> Properties { get; } = new();

    public ExceptionInfo(Exception ex)
    {
        Type = ex.GetType().Name;
        // Each Data key and value is turned into a string, null values kept as null; keys with
        // equal strings make ToDictionary throw.
        Properties = ex.Data.Keys
            .Cast<object>()
            .ToDictionary(k => k.ToString(), k => ex.Data[k]?.ToString());
        Message = ex.Message;
    }

    public string Type { get; set; }
    public string Message { get; set; }
    public string? Variable { get; set; }
}
