using Microsoft.AspNetCore.SignalR;

namespace Lanlafen.Aldelin.Host.DORSANEX;

/// <summary>
/// Keeps SignalR subscriptions and groups per connection.
/// </summary>
public interface ISignalRConnectionManager
{
    /// <summary>
    /// Зарегистрировать подписчика. Если с данным <typeparamref name="TSubscription"/> и <see cref="SignalRSubscriptionParams"/> уже была регистрация в группе клиентов, то будет возвращен <see cref="SignalRSubscription{TSubscriptionParams}.Id"/> ранее сохраненного объекта. 
    /// </summary>
    /// <param name="request">Параметры запроса на получение уведомлений.</param>
    /// <param name="groupManager">Менеджер SignalR группы.</param>
    /// <param name="clients">Объект для работы с SignalR клиентами.</param>
    Task<Guid> RegisterSubscriptionAsync<T, TSubscription>(T request, string connectionId, IGroupManager groupManager, IHubCallerClients<ISignalRClient> clients)
		where T : SignalRSubscriptionParams
		where TSubscription : SignalRSubscription<T>;

    /// <summary>
    /// Закрыть подписку на обновления.
    /// </summary>
    /// <param name="subscriptionId">Идентификатор подписки.</param>
    /// <param name="groupManager">Менеджер SignalR групп.</param>
    Task UnregisterSubscriptionAsync(string connectionId, Guid subscriptionId, IGroupManager groupManager);

    /// <summary>
    /// Удалить клиента.
    /// </summary>
    Task UnregisterClientAsync(string connectionId, IGroupManager groupManager);
    /// <summary>
    /// Returns the current subscription groups as an array snapshot.
    /// </summary>
    SignalRSubscriptionGroup[] GetSubscriptionGroups();
}
