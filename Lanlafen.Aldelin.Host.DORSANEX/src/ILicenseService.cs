/*
 * Reads license info, installs a license, builds a license request and installs licenses for named
 * microservices, all asynchronously.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX;

public interface ILicenseService
{
    Task<LicenseViewModel> GetAsync(CancellationToken cancellationToken = default);

    Task<InstallResult> InstallAsync(string license);

    Task<LicenseRequestModel> GetLicenseRequestAsync();

    Task<InstallToServiceResult> InstallMicroserviceLicenseAsync(string microserviceName, string license);
}
