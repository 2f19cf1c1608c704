using System;
using DORSANEX.Messenger.Core.TelegramWorker;
using Microsoft.Extensions.DependencyInjection;

namespace DORSANEX.Messenger.Core.Infrastructure;

/// <summary>
/// The binder for the current relay setting: the relay one when it is used, otherwise the one that
/// binds nothing.
/// </summary>
public class TelegramBinderFactory
{
    private readonly IServiceProvider serviceProvider;

    public TelegramBinderFactory(IServiceProvider serviceProvider)
    {
        this.serviceProvider = serviceProvider;
    }

    public ITelegramIdToDORSANEXInstanceBinder Get(bool useRunDORSANEXMessenger)
    {
        if (useRunDORSANEXMessenger)
            return serviceProvider.GetRequiredService<TelegramIdToDORSANEXInstanceBinder>();

        return serviceProvider.GetRequiredService<TelegramIdToDORSANEXInstanceBinderVoid>();
    }
}
