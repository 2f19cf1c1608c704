using System;
using DORSANEX.Messenger.Client.Models;
using DORSANEX.Messenger.Common;
using Microsoft.Extensions.DependencyInjection;

namespace DORSANEX.Messenger.Core.Infrastructure;

/// <summary>
/// The transport of each delivery channel; a channel with no transport is refused.
/// </summary>
public class TransportProviderFactory : ITransportProviderFactory
{
    private readonly IServiceProvider serviceProvider;

    public TransportProviderFactory(IServiceProvider serviceProvider)
    {
        this.serviceProvider = serviceProvider;
    }

    public IMessageTransport GetTransport(MessageTransportType messageTransportType)
    {
        return messageTransportType switch
        {
            MessageTransportType.Sms => serviceProvider.GetRequiredService<SmsTransport>(),
            MessageTransportType.Email => serviceProvider.GetRequiredService<EmailTransport>(),
            MessageTransportType.Telegram => serviceProvider.GetRequiredService<TelegramTransport>(),
            MessageTransportType.Web => serviceProvider.GetRequiredService<WebNotificationTransport>(),
            MessageTransportType.Yandex => serviceProvider.GetRequiredService<YandexTransport>(),
            _ => throw new NotSupportedException($"There is no transport for {messageTransportType}.")
        };
    }
}
