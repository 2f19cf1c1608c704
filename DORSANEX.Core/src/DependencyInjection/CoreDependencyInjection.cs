/*
 * Fluent helper that registers the core options, event-notification and scoped-execution services
 * on one IServiceCollection. Each method returns the helper, so calls can chain. The options and
 * event registrations use TryAdd, so any service already registered before these calls keeps its
 * earlier registration.
 */
namespace DORSANEX.Core.DependencyInjection;

using DORSANEX.Core.Notification;
using DORSANEX.Core.EventHandling;
using DORSANEX.Core.Options;

using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.DependencyInjection.Extensions;
using Microsoft.Extensions.Options;

public class CoreDependencyInjection
{
    private readonly IServiceCollection services;

    public CoreDependencyInjection(IServiceCollection services)
    {
        this.services = services;
    }

    public CoreDependencyInjection RegisterOptionsInfrastructure<T>() where T: class, new()
    {
      services.TryAddSingleton<IOptionsSetup<T>, BasicOptionsSetup<T>>();
      services.TryAddSingleton<IOptionsProvider<T>, InMemoryOptionsProvider<T>>();

      // Only one concrete token source is registered, and both interfaces below forward to it, so
      // change notifications and change tokens come from the same instance.
      services.TryAddSingleton<OptionsChangeTokenSource<T>>();
      services.TryAddSingleton<IOptionsChangeNotification<T>>(x => x.GetRequiredService<OptionsChangeTokenSource<T>>());
      services.TryAddSingleton<IOptionsChangeTokenSource<T>>(x => x.GetRequiredService<OptionsChangeTokenSource<T>>());

      services.TryAddSingleton<IOptionsFactory<T>, DorsanexOptionsFactory<T>>();
       
      services.TryAddSingleton<IApplicationOptionsService<T>, ApplicationOptionsService<T>>(); 
      return this;
    }
    public CoreDependencyInjection RegisterEventNotificationInfrastructure()
    {
        services.TryAddSingleton<ISubscribersProvider, ScopedSubscribersProvider>();
        services.TryAddSingleton<IEventPublisher, EventPublisher>();

        services.TryAddScoped<INotificationTransaction, NotificationTransaction>();
        services.TryAddScoped(typeof(INotificationService<>), typeof(BasicNotificationService<>));

        return this;
    }

    public CoreDependencyInjection RegisterScopeFactory()
    {
        // ScopedSubscribersProvider resolves IInScopeExecutor<> for each subscriber type, so event
        // publishing needs this registration as well.
        services.AddSingleton(typeof(IInScopeExecutor<>), typeof(InScopeExecutor<>));
        return this;
    }
}
