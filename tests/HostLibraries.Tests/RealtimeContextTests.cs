using Lanlafen.DORSANEX.RealtimeContext.ContextStorage;
using Lanlafen.DORSANEX.RealtimeContext.JsonDynamicTree;
using Microsoft.Extensions.Logging.Abstractions;
using Xunit;

namespace HostLibraries.Tests;

public class RealtimeContextTests
{
  [Fact]
  public void PatchOverwritesAValueAndNotifiesTheSubscriberOfThatPath()
  {
    using var notifier = new ContextChangesNotifier(NullLogger<ContextChangesNotifier>.Instance);
    var storage = new ContextStorageService(notifier);
    Assert.Equal(Outcome.Success, storage.CreateContext("42", """{"customData":{"speed":1,"mode":"auto"}}""", null));

    var received = new List<KeyValuePair<string, NodeChange>[]>();
    using var subscription = notifier.Subscribe([new SubscriptionFilter("42/customData/speed", ChangeKind.Value)], received.Add);

    Assert.Equal(Outcome.Success, storage.PatchSubtree("42", """{"speed":5,"extra":true}""", "customData", out var warnings));

    var change = Assert.Single(Assert.Single(received));
    Assert.Equal("42/customData/speed", change.Key);
    Assert.Equal("5", change.Value.Data);
    // Patch overwrites values but adds no new nodes.
    Assert.NotEmpty(warnings);
    Assert.Equal(Outcome.Success, storage.GetSubtree("42", "customData", out var json));
    Assert.Equal("""{"speed":5,"mode":"auto"}""", json.Replace(" ", ""));
  }
}
