
namespace Lanlafen.Aldelin.Host.DORSANEX;

/// <summary>
/// Provides sync for microservices, based on registry.
/// </summary>
public interface IMicroserviceSettingSyncService
{
  /// <summary>
  /// Sync setting by id
  /// </summary>
  /// <param name="id">setting id</param>
  /// <returns></returns>
  public Task SynchronizeAsync(long id);
}
