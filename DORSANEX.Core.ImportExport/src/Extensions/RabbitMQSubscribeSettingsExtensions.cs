/*
 * Combines the four subscribe settings into one stream of RabbitSubscribeSettings snapshots.
 * CombineLatest emits nothing until every setting has produced a value, then passes a new snapshot
 * to the action on each later change. Disposing the returned handle stops the updates.
 */
using System;
using System.Reactive.Linq;

namespace DORSANEX.Core.ImportExport.Extensions;

public static class RabbitMQSubscribeSettingsExtensions
{
  public static IDisposable SubscribeOnChange(this IRabbitMQSubscribeSettings settings, Action<RabbitSubscribeSettings> action)
  {
    return settings.HostName.AsObservable().CombineLatest(settings.QueueName.AsObservable(), settings.UserName.AsObservable(), settings.Password.AsObservable(),
        (host, queue, user, pass) => new RabbitSubscribeSettings {
          HostName = host,
          UserName = user,
          Password = pass,
          QueueName = queue,
        })
      .Subscribe(action);
  }
}
