/*
 * Turns RabbitMQ deliveries into an observable stream. Each delivery is copied into a
 * RabbitMessage and pushed through an Rx Subject to the observers registered via Subscribe, and
 * then the base consumer handles it. RabbitMessage is a read-only record of the delivery
 * arguments.
 */
using System;
using System.Reactive.Subjects;
using RabbitMQ.Client;
using RabbitMQ.Client.Events;

namespace DORSANEX.Core.ImportExport;

public class RabbitConsumer : DefaultBasicConsumer, IObservable<RabbitMessage>
{
    /// <summary>
    /// A plain Subject keeps no history, so an observer sees only messages delivered after it
    /// subscribes.
    /// </summary>
    private readonly Subject<RabbitMessage> subject = new Subject<RabbitMessage>();

    public RabbitConsumer(IModel model) : base(model)
    {
    }

    public override void HandleBasicDeliver(string consumerTag, ulong deliveryTag, bool redelivered, string exchange,
        string routingKey, IBasicProperties properties, ReadOnlyMemory<byte> body)
    {
        // ToArray copies the body into a new array, so the message holds its bytes apart from the
        // buffer handed to this callback.
        var message = new RabbitMessage(consumerTag, deliveryTag, redelivered, exchange, routingKey, properties, body.ToArray());
        
        // OnNext calls the observers synchronously on this delivery thread, before the base
        // handler runs.
        subject.OnNext(message);

        base.HandleBasicDeliver(consumerTag, deliveryTag, redelivered, exchange, routingKey, properties, body);
    }

    public IDisposable Subscribe(IObserver<RabbitMessage> observer)
    {
        return subject.Subscribe(observer);
    }
}

public class RabbitMessage
{
    public RabbitMessage(
        string consumerTag,
        ulong deliveryTag,
        bool redelivered,
        string exchange,
        string routingKey,
        IBasicProperties properties,
        byte[] body)
    {
        ConsumerTag = consumerTag;
        DeliveryTag = deliveryTag;
        Redelivered = redelivered;
        Exchange = exchange;
        RoutingKey = routingKey;
        Properties = properties;
        Body = body;
    }

    public string ConsumerTag { get; }
    public ulong DeliveryTag { get; }
    public bool Redelivered { get; }
    public string Exchange { get; }
    public string RoutingKey { get; }
    public IBasicProperties Properties { get; }
    public byte[] Body { get; }
}
