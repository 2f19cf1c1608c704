// Stand-in for Ocelot's IInternalConfigurationRepository: where UseOcelot's middleware reads the
// configuration in force on every request.
namespace Ocelot.Configuration.Repository;

public interface IInternalConfigurationRepository
{
  IInternalConfiguration Get();

  /// <summary>
  /// Returns an error text, empty when none.
  /// </summary>
  string AddOrReplace(IInternalConfiguration internalConfiguration);
}
