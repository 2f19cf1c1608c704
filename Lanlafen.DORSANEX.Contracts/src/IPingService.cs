/*
 * Service contract marked DiscoverableService, with two boolean checks: Ping and IsActive.
 */
namespace Lanlafen.DORSANEX.Contracts;

[DiscoverableService]
public interface IPingService
{
  bool Ping();
  bool IsActive();
}
