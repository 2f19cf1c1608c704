/*
 * Sends each audit record through a RabbitMQ producer that is built once from the host, user,
 * password and queue settings, and reports Published as soon as SendMessage returns; the
 * cancellation token is not used.
 */
using DORSANEX.Core.MessageQueues.RabbitMQ;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class RabbitMqAuditStrategy : IAuditStrategy
{
    private readonly RabbitMQProducer producer;
    private BooleanLock disposeLock = new BooleanLock();

    public RabbitMqAuditStrategy(IRabbitMqAuditSettings settings)
    {
        producer = new(settings.HostName.Value, settings.UserName.Value, settings.Password.Value, settings.QueueName.Value);
    }

    public Task<AuditPublishStatus> AuditAsync<TData>(TData data, CancellationToken cancellationToken = default)
    {
        producer.SendMessage(data);
        return Task.FromResult(AuditPublishStatus.Published);
    }

    protected virtual void Dispose(bool disposing)
    {
        // BooleanLock lets only the first Dispose call dispose the producer.
        if (disposeLock.TryAcquire())
        {
            if (disposing)
            {
                producer?.Dispose();
            }
        }
    }

    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }
}
