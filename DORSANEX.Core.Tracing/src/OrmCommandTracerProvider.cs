using Microsoft.Extensions.Logging;

namespace DORSANEX.Core.Tracing;

/// <summary>
/// Keeps one tracer per async flow: Initialize stores a new tracer for later code in the same flow,
/// and Get returns null unless Initialize ran there first.
/// </summary>
public class OrmCommandTracerProvider(ILoggerFactory loggerFactory) : IOrmCommandTracerProvider
{
    private static readonly AsyncLocal<OrmCommandTracer?> asyncLocal = new ();

    public OrmCommandTracer Initialize()
    {
        asyncLocal.Value = new OrmCommandTracer(loggerFactory.CreateLogger<OrmCommandTracer>());
        return asyncLocal.Value;
    }

    public OrmCommandTracer? Get()
    {
        return asyncLocal.Value;
    }
}
