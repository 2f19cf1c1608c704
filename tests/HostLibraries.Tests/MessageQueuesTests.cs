using System.Collections.Concurrent;
using System.Text;
using DORSANEX.Core.MessageQueues.RabbitMQ;
using RabbitMQ.Client;
using Xunit;

namespace HostLibraries.Tests;

/// <summary>
/// Needs a RabbitMQ broker on 127.0.0.1:5672 with the default guest account (.ci/run starts one).
/// </summary>
public class MessageQueuesTests
{
  public sealed class Note
  {
    public string Text { get; set; }
    public int Number { get; set; }
  }

  [Fact]
  public async Task ProducerAndConsumerPassMessagesThroughTheBrokerAndAFailedHandlerDropsItsMessage()
  {
    var queue = "leafb-test-" + Guid.NewGuid().ToString("N");
    using var consumer = new RabbitMQConsumer<Note>("127.0.0.1", queue);
    using var producer = new RabbitMQProducer("127.0.0.1", queue);
    var received = new ConcurrentQueue<Note>();
    var good = new TaskCompletionSource<Note>(TaskCreationOptions.RunContinuationsAsynchronously);
    consumer.ReceiveMessage += (_, note) => {
      received.Enqueue(note);
      if (note.Text == "bad")
        throw new InvalidOperationException("handler failed");
      good.TrySetResult(note);
    };
    consumer.StartListen();

    producer.SendMessage(new Note { Text = "bad", Number = 1 });
    producer.SendMessage(new Note { Text = "good", Number = 2 });

    var note = await good.Task.WaitAsync(TimeSpan.FromSeconds(20));
    Assert.Equal(2, note.Number);
    // The failed message is rejected without requeue, so it is not delivered a second time.
    await Task.Delay(500);
    Assert.Equal(["bad", "good"], received.Select(x => x.Text));
  }

  [Fact]
  public async Task ConsumerDropsAMalformedMessageAndListensAgainAfterAStop()
  {
    var queue = "leafb-test-" + Guid.NewGuid().ToString("N");
    var factory = new ConnectionFactory { HostName = "127.0.0.1" };
    using var connection = factory.CreateConnection();
    using var channel = connection.CreateModel();
    var received = new ConcurrentQueue<Note>();
    using (var consumer = new RabbitMQConsumer<Note>("127.0.0.1", queue))
    // The host's queue settings may give the port with the host name.
    using (var producer = new RabbitMQProducer("127.0.0.1:5672", queue))
    {
      consumer.ReceiveMessage += (_, note) => received.Enqueue(note);
      consumer.StartListen();
      channel.BasicPublish(queue, queue, null, Encoding.UTF8.GetBytes("not json"));
      producer.SendMessage(new Note { Text = "first", Number = 1 });
      await WaitForAsync(() => received.Count == 1);

      consumer.StopListen();
      consumer.StartListen();
      producer.SendMessage(new Note { Text = "second", Number = 2 });
      await WaitForAsync(() => received.Count == 2);
    }

    Assert.Equal(["first", "second"], received.Select(x => x.Text));
    // The malformed message was rejected, not left unacknowledged to come back to the queue.
    Assert.Equal(0u, channel.QueueDeclarePassive(queue).MessageCount);
    channel.QueueDelete(queue);
  }

  private static async Task WaitForAsync(Func<bool> condition)
  {
    for (var i = 0; i < 200 && !condition(); i++)
      await Task.Delay(100);
    Assert.True(condition());
  }
}
