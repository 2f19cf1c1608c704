/*
 * Plain data holders for license status, install results and license requests. The one piece of
 * logic, LicenseViewModel.OverallStatus, folds the per-service results into a single status.
 */
using Lanlafen.DORSANEX.Contracts;
using Lanlafen.DORSANEX.LicenseManagement;
namespace Lanlafen.Aldelin.Host.DORSANEX;
public class ServiceLicenseStatus
{
    public string ServiceName { get; set; }
    public ServiceLicenseValidationResult Result { get; set; }
    /// <summary>
    /// Starts as an empty list, so callers can add fields without a null check.
    /// </summary>
    public List<ValidationField> ValidationFields { get; set; } = new List<ValidationField>();
}
public class LicenseViewModel
{
    /// <summary>
    /// Computed on every read. It returns Error as soon as any service reports LicenseError,
    /// otherwise Warning if any reported LicenseWarning, otherwise Valid, so an empty Services
    /// yields Valid. Services is enumerated directly and must be set before reading.
    /// </summary>
    public ValidationStatus OverallStatus
    {
        get
        {
            var hasWarnings = false;
            foreach (var serviceVm in Services)
            {
                if (serviceVm.Result == ServiceLicenseValidationResult.LicenseError)
                {
                    return ValidationStatus.Error;
                }
                if (serviceVm.Result == ServiceLicenseValidationResult.LicenseWarning)
                {
                    hasWarnings = true;
                }
            }
            if (!hasWarnings)
            {
                return ValidationStatus.Valid;
            }
            return ValidationStatus.Warning;
        }
    }
    public IReadOnlyCollection<ServiceLicenseStatus> Services { get; set; }
}

public class InstallResult
{
    public List<ValidationField> CommonErrorFields { get; set; }
    public IReadOnlyCollection<InstallToServiceResult> Services { get; set; }
}

public class InstallToServiceResult
{
    public string ServiceName { get; set; }
    public InstallResultStatus Status { get; set; }
}

public class LicenseRequestModel
{
    /// <summary>
    /// required with init: both properties must be set in the object initializer and can't change
    /// afterwards.
    /// </summary>
    public required HostLicenseRequestModel Host { get; init; }
    public required ServerInfo[] Servers { get; init; }
}

public class HostLicenseRequestModel
{
    public string Uid { get; set; }
}

public class ServerLicenseRequestModel
{
    public string Hid { get; set; }
    public string Uid { get; set; }
}
