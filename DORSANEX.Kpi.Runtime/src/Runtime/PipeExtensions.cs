namespace DORSANEX.Kpi.Runtime;

public static class PipeExtensions
{
    /// <summary>
    /// Passes the text on to func, so a parse step reads left to right in a chain.
    /// </summary>
    public static TResult Pipe<TResult>(this string value, Func<string, TResult> func) => func(value);
}
