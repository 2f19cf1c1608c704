/*
 * Builds an external interface asynchronously from a configuration, and supplies a default
 * configuration to build from.
 */
using System.Threading;
using System.Threading.Tasks;

namespace Lanlafen.DORSANEX.Contracts
{
  public interface IExternalInterfaceFactory<TConfig, TInterface> where TInterface : class, IExternalInterface
  {
    Task<TInterface> Build(TConfig config, CancellationToken token);
    TConfig BuildDefaultConfig();
  }
}
