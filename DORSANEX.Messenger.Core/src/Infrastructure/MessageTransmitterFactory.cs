using System;
using DORSANEX.Messenger.Common;
using DORSANEX.Messenger.Core.Options;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Options;

namespace DORSANEX.Messenger.Core.Infrastructure;

/// <summary>
/// Picks how messages leave this service: forwarded to the relay when UseRunDORSANEXMessenger is
/// on, otherwise sent through the transports here.
/// </summary>
public class MessageTransmitterFactory
{
    private readonly IServiceProvider serviceProvider;
    private readonly IOptionsSnapshot<RunDORSANEXMessengerOptions> options;

    public MessageTransmitterFactory(IServiceProvider serviceProvider, IOptionsSnapshot<RunDORSANEXMessengerOptions> options)
    {
        this.serviceProvider = serviceProvider;
        this.options = options;
    }

    public IMessageTransmitter Get()
    {
        if (options.Value.UseRunDORSANEXMessenger)
            return serviceProvider.GetRequiredService<ForwardMessageTransmitter>();

        return serviceProvider.GetRequiredService<TransportMessageTransmitter>();
    }
}
