using System.Threading.Tasks;
using DORSANEX.Messenger.Dto;

namespace DORSANEX.Messenger.Core.Services;

/// <summary>
/// Manages this messenger instance's registration with the upstream server.
/// </summary>
public interface IMessengerInstanceRegistrationService
{
    /// <summary>
    /// Создание регистрации экземпляра мессенджера
    /// </summary>
    /// <param name="name">Имя</param>
    public Task<MessengerInstance> CreateAsync(string name);

    /// <summary>
    /// Returns registration info. Check IsForwarder before reading the registration.
    /// </summary>
    public Task<MessengerInstanceRegistrationInfo> GetRegistrationAsync();
}
