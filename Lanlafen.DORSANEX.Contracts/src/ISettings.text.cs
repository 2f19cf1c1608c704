/*
 * Driver settings contract: import driver settings from text asynchronously with cancellation,
 * export a driver as a string, rename it, build a configuration from text, and get the contract
 * description, diagnostics and a restart.
 */
using System.Threading;
using System.Threading.Tasks;

namespace Lanlafen.DORSANEX.Contracts
{
  public interface ISettingsService
  {
    Task ImportDriverSettingsAsync(System.Guid driverIdentifier, string xmlDriverImport, CancellationToken cancellationToken);

    string ExportDriver(System.Guid driverIdentifier);

    DriverDescription RenameDriver(System.Guid driverIdentifier, string newName);

    DriverConfigurationInfo GetDriverByText(string xmlDriverImport);

    string GetContractDescription();

    DiagnosticData GetDiagnostic();

    void Restart();
  }
}
