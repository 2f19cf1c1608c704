/*
 * Wraps an optional rule string; strings convert implicitly, and Default holds null.
 */
namespace DORSANEX.Kpi.Configuration;

public class DelayRule(string? content)
{
    public static DelayRule Default => new(null);

    public static implicit operator DelayRule(string? s) => new(s);

    public override string? ToString() => content;
}
