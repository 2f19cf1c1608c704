using System.Net;
using Lanlafen.DORSANEX.Host.WorkCenterContext;
using Lanlafen.DORSANEX.RealtimeContext.ContextStorage;
using Microsoft.Extensions.Logging.Abstractions;
using Xunit;

namespace Lanlafen.Aldelin.Host.DORSANEX.Tests;

/// <summary>
/// The work center's real-time context: typed props cached per work center, custom data replaced
/// as a whole.
/// </summary>
public class WorkCenterContextTests
{
    public class CachedProp
    {
        public int Value { get; set; }
    }

    private static WorkCenterContextService CreateService() =>
        new(new ContextStorageService(new ContextChangesNotifier(NullLogger<ContextChangesNotifier>.Instance)),
            NullLogger<WorkCenterContextService>.Instance);

    [Fact]
    public void PropIsBuiltOncePerWorkCenterUntilInvalidated()
    {
        var service = CreateService();
        var calls = 0;
        CachedProp Factory() => new CachedProp { Value = ++calls };

        Assert.Equal(1, service.GetOrAddProp(5, Factory).Value);
        Assert.Equal(1, service.GetOrAddProp(5, Factory).Value);
        Assert.Equal(2, service.GetOrAddProp(6, Factory).Value);

        service.InvalidateProp<CachedProp>(5);
        Assert.Equal(3, service.GetOrAddProp(5, Factory).Value);
        Assert.Equal(2, service.GetOrAddProp(6, Factory).Value);
    }

    [Fact]
    public void CustomDataIsReplacedNotMerged()
    {
        var service = CreateService();
        Assert.Null(service.GetCustomData(7));

        // The context already exists (a cached prop) before the first custom data arrives.
        service.GetOrAddProp(7, () => new CachedProp());
        Assert.Equal(HttpStatusCode.OK, service.UpdateWorkCenterCustomData(7, """{"a":1,"b":"x"}""", out _));
        Assert.Equal(HttpStatusCode.OK, service.UpdateWorkCenterCustomData(7, """{"c":true}""", out var warnings));

        Assert.Empty(warnings);
        var json = (string)service.GetCustomData(7);
        Assert.Contains("\"c\":true", json);
        Assert.DoesNotContain("\"a\"", json);

        // A new work center gets its context created with the custom data in it.
        Assert.Equal(HttpStatusCode.OK, service.UpdateWorkCenterCustomData(8, """{"d":2}""", out _));
        Assert.Contains("\"d\":2", (string)service.GetCustomData(8));
        Assert.Equal(HttpStatusCode.BadRequest, service.UpdateWorkCenterCustomData(8, "{", out _));
    }
}
