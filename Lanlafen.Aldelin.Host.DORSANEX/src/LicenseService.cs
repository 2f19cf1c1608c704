/*
 * Collects license validation results from the host, each DORSANEX server and a fixed set of
 * microservices, and pushes a license file to all of them. GetAsync and InstallAsync each build a
 * lazy sequence of tasks: the host first, then the servers, then the named microservices. They
 * hand this sequence to Task.WhenAll, which enumerates it and so starts the remote calls running
 * side by side. Server endpoints come from the repository's Server rows keyed by ID, while
 * microservice addresses come from MicroserviceSettings rows matched by lowercased name. Failed
 * server and microservice calls are logged and turned into per-service error statuses, so one
 * unreachable service does not hide the results of the others.
 */
using DORSANEX.Core.DO.Repository;
using DORSANEX.Core.Microservice;
using DORSANEX.Core.Localization;
using System.Net.Http.Json;
using System.Text;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using Lanlafen.DORSANEX.Contracts;
using Lanlafen.DORSANEX.LicenseManagement;
using Lanlafen.Orm;
using Lanlafen.Aldelin.Host.Security;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class LicenseService : ILicenseService
{
    private readonly ILicenseManager licenseManager;
    private readonly IServerDataResolver serverManager;
    private readonly IDorsanexServerSettingsRestClient dorsanexServerSettingsRestClient;
    private readonly IMicroserviceClient microserviceClient;
    private readonly IApplicationUidProvider applicationUidProvider;
    private readonly IMapperBase<MicroserviceSettings, MicroserviceSettingBaseViewModel> microserviceSettingsMapper;
    private readonly LicenseServiceNotifier licenseServiceNotifier;
    private readonly ILogger<LicenseService> logger;
    /// <summary>
    /// Fixed list of microservice names, filled in the constructor. Its order sets the order of the
    /// microservice entries in both validation and install results, and each name is matched
    /// case-insensitively against MicroserviceSettings.Name.
    /// </summary>
    private readonly List<string> microservices;

    public LicenseService(
        ILicenseManager licenseManager,
        IServerDataResolver serverManager,
        IDorsanexServerSettingsRestClient dorsanexServerSettingsRestClient,
        IMicroserviceClient microserviceClient,
        IApplicationUidProvider applicationUidProvider,
        IMapperBase<MicroserviceSettings, MicroserviceSettingBaseViewModel> microserviceSettingsMapper,
        LicenseServiceNotifier licenseServiceNotifier,
        ILogger<LicenseService> logger)
    {
        var microserviceNames = new[]
        {
            "Audit",
            "KPI",
            "FrameAnalysis",
            "Messenger",
            "Vnc",
            "ToolManagement"
        };

        microservices = new List<string>(microserviceNames);

        this.licenseManager = licenseManager;
        this.serverManager = serverManager;
        this.dorsanexServerSettingsRestClient = dorsanexServerSettingsRestClient;
        this.microserviceClient = microserviceClient;
        this.applicationUidProvider = applicationUidProvider;
        this.microserviceSettingsMapper = microserviceSettingsMapper;
        this.licenseServiceNotifier = licenseServiceNotifier;
        this.logger = logger;
    }

    #region Private methods

    /// <summary>
    /// Maps the three statuses one to one, and any other value throws NotImplementedException. On
    /// the server and microservice paths that exception is caught and reported as
    /// ErrorValidatingLicense, but on the host path it escapes and faults GetAsync.
    /// </summary>
    private ServiceLicenseValidationResult MapValidationStatus(ValidationStatus validationStatus)
    {
        return validationStatus switch
        {
            ValidationStatus.Valid => ServiceLicenseValidationResult.LicenseValid,
            ValidationStatus.Warning => ServiceLicenseValidationResult.LicenseWarning,
            ValidationStatus.Error => ServiceLicenseValidationResult.LicenseError,
            _ => throw new NotImplementedException()
        };
    }

    /// <summary>
    /// Runs synchronously against the host's own license manager. The status and the field list are
    /// taken unchanged from its result.
    /// </summary>
    private ServiceLicenseStatus ValidateHostLicense()
    {
        var validationResult = licenseManager.ValidateLicense();

        return new ServiceLicenseStatus
        {
            ServiceName = "DORSANEX Host",
            Result = MapValidationStatus(validationResult.Status),
            ValidationFields = validationResult.Fields
        };
    }

    /// <summary>
    /// Yields one task per server ID, in name order. Each task and its REST call are created only
    /// when the consumer pulls that element, which Task.WhenAll does at once. IDs with no matching
    /// Server row get an already completed ErrorValidatingLicense status and no remote call.
    /// </summary>
    private IEnumerable<Task<ServiceLicenseStatus>> ValidateServersLicense(CancellationToken cancellationToken = default)
    {
        var serverEndpointsById = GetServerEndpointsById();
        var serverIds = serverManager.GetServerIds();

        // Servers are ordered by display name with ordinal comparison, so the order is stable and
        // culture-independent. A server with no endpoint sorts under its placeholder name, "DORSANEX
        // Server #<id>".
        foreach (var serverId in serverIds.OrderBy(serverId => GetServerName(serverId), StringComparer.Ordinal))
        {
            if (serverEndpointsById.TryGetValue(serverId, out var endpoint))
            {
                yield return ValidateServerLicenseAsync(endpoint);
            }
            else
            {
                yield return Task.FromResult(new ServiceLicenseStatus
                {
                    ServiceName = GetMissingServerName(serverId),
                    Result = ServiceLicenseValidationResult.ErrorValidatingLicense
                });
            }
        }

        // Used only as the sort key, so servers without a row sort among real names by their
        // placeholder text under ordinal comparison.
        string GetServerName(long serverId)
        {
            return serverEndpointsById.TryGetValue(serverId, out var serverEndpoint)
                ? serverEndpoint.Name
                : GetMissingServerName(serverId);
        }

        async Task<ServiceLicenseStatus> ValidateServerLicenseAsync(DorsanexServerEndpoint endpoint)
        {
            try
            {
                // Any exception from this call is caught below, so one failing server yields an
                // error entry instead of faulting the whole GetAsync result.
                var serverValidationFields = await dorsanexServerSettingsRestClient.ValidateLicenseAsync(endpoint, cancellationToken);
                // The server returns only fields, so an overall status is derived from them. For
                // example, fields Valid, Warning, Valid give Warning, and any Error field gives
                // Error.
                var validationStatus = GetValidationStatus(serverValidationFields);

                return new ServiceLicenseStatus
                {
                    ServiceName = endpoint.Name,
                    Result = MapValidationStatus(validationStatus),
                    ValidationFields = serverValidationFields.ToList()
                };
            }
            catch (Exception ex)
            {
                logger.LogError(ex, "Error getting DORSANEX Server '{ServerName}' license", endpoint.Name);

                return new ServiceLicenseStatus
                {
                    ServiceName = endpoint.Name,
                    Result = ServiceLicenseValidationResult.ErrorValidatingLicense
                };
            }
        }
    }

    /// <summary>
    /// Unlike the validation and install paths, servers without an endpoint are skipped here rather
    /// than reported. A failed info call yields null, which GetLicenseRequestAsync filters out. No
    /// cancellation token is passed to the REST client.
    /// </summary>
    private IEnumerable<Task<ServerInfo>> GetServersInfo()
    {
        var serverIds = serverManager.GetServerIds();
        var serverEndpointsById = GetServerEndpointsById();

        foreach (var serverId in serverIds)
        {
            if (!serverEndpointsById.TryGetValue(serverId, out var endpoint))
                continue;

            yield return GetServerInfoAsync(endpoint);

            async Task<ServerInfo> GetServerInfoAsync(DorsanexServerEndpoint endpoint)
            {
                try
                {
                    return await dorsanexServerSettingsRestClient.GetServerInfoAsync(endpoint);
                }
                catch (Exception ex)
                {
                    logger.LogError(ex, "Error getting server info for server {ServerName}", endpoint.Name);
                    return null;
                }
            }
        }
    }

    /// <summary>
    /// Appends license/validate to the microservice base URI's path, sends a GET and reads the body
    /// as a ValidationResult. A null result, a failure to deserialize or a transport exception each
    /// produce ErrorValidatingLicense with no fields.
    /// </summary>
    private async Task<ServiceLicenseStatus> ValidateMicroserviceLicenseAsync(string microserviceName, MicroserviceSettingBaseViewModel microserviceSettings, CancellationToken cancellationToken = default)
    {
        try
        {
            var uriBuilder = new UriBuilder(microserviceSettings.AsUri());
            uriBuilder.Path += $"license/validate";

            var httpRequestMessage = new HttpRequestMessage(HttpMethod.Get, uriBuilder.ToString());

            using var response = await microserviceClient.SendAsync(httpRequestMessage, cancellationToken);
            var result = await response.Content.ReadFromJsonAsync<Lanlafen.DORSANEX.LicenseManagement.ValidationResult>(cancellationToken);

            // ReadFromJsonAsync returns null when the body is the JSON literal null, so that case
            // is handled apart from exceptions.
            if (result is null)
            {
                logger.LogError("License validation on microservice {MicroserviceName} returned null", microserviceName);
                return new ServiceLicenseStatus
                {
                    ServiceName = microserviceName,
                    Result = ServiceLicenseValidationResult.ErrorValidatingLicense
                };
            }

            return new ServiceLicenseStatus
            {
                ServiceName = microserviceName,
                Result = MapValidationStatus(result.Status),
                ValidationFields = result.Fields
            };
        }
        catch (Exception ex)
        {
            logger.LogError(ex, "Error validating license on microservice {MicroserviceName}", microserviceName);

            return new ServiceLicenseStatus
            {
                ServiceName = microserviceName,
                Result = ServiceLicenseValidationResult.ErrorValidatingLicense
            };
        }
    }

    /// <summary>
    /// Same shape as ValidateServersLicense, but follows the order GetServerIds returns, without
    /// sorting. Each server receives the raw file text, and a missing Server row yields
    /// ErrorInstallingLicense with no call.
    /// </summary>
    private IEnumerable<Task<InstallToServiceResult>> InstallServersLicense(string fileData)
    {
        var serverEndpointsById = GetServerEndpointsById();
        var serverIds = serverManager.GetServerIds();

        foreach (var serverId in serverIds)
        {
            if (serverEndpointsById.TryGetValue(serverId, out var endpoint))
            {
                yield return InstallLicenseAsync(endpoint);
            }
            else
            {
                yield return Task.FromResult(new InstallToServiceResult
                {
                    ServiceName = GetMissingServerName(serverId),
                    Status = InstallResultStatus.ErrorInstallingLicense
                });
            }
        }

        async Task<InstallToServiceResult> InstallLicenseAsync(DorsanexServerEndpoint endpoint)
        {
            try
            {
                await dorsanexServerSettingsRestClient.InstallLicenseAsync(endpoint, fileData);

                return new InstallToServiceResult
                {
                    ServiceName = endpoint.Name,
                    Status = InstallResultStatus.Success
                };
            }
            catch (Exception ex)
            {
                logger.LogError(ex, "Error installing license for DORSANEX Server '{serverName}'", endpoint.Name);
                return new InstallToServiceResult
                {
                    ServiceName = endpoint.Name,
                    Status = InstallResultStatus.ErrorInstallingLicense
                };
            }
        }
    }

    #endregion

    #region Interface methods

    /// <summary>
    /// Task.WhenAll enumerates the sequence below. That runs host validation synchronously first
    /// and then starts each server and microservice task. The resulting Services list is therefore
    /// ordered host, then servers by name, then microservices in the fixed list order.
    /// </summary>
    public async Task<LicenseViewModel> GetAsync(CancellationToken cancellationToken = default)
    {
        var serviceLicenseStatuses = (await Task.WhenAll(ValidateServicesLicense())).ToList();

        return new LicenseViewModel
        {
            Services = serviceLicenseStatuses
        };

        IEnumerable<Task<ServiceLicenseStatus>> ValidateServicesLicense()
        {
            yield return Task.FromResult(ValidateHostLicense());

            foreach (var validateServerLicenseTask in ValidateServersLicense(cancellationToken))
            {
                yield return validateServerLicenseTask;
            }

            // Built only after all server tasks have been started. Settings with a null or empty
            // name are dropped. Two names that differ only in case collide after ToLower, and
            // ToDictionary then throws and faults GetAsync.
            var microserviceSettingsDictionary = Query
                .All<MicroserviceSettings>()
                .Where(x => !string.IsNullOrEmpty(x.Name))
                .ToDictionary(x => x.Name.ToLower(), x => microserviceSettingsMapper.Map(x));

            foreach (var microserviceName in microservices)
            {
                if (microserviceSettingsDictionary.TryGetValue(microserviceName.ToLower(), out var microserviceSettings))
                {
                    yield return ValidateMicroserviceLicenseAsync(microserviceName, microserviceSettings, cancellationToken);
                }
                else
                {
                    // A microservice with no settings row is reported as ServiceNotAttached, which
                    // keeps it apart from a validation that was attempted and failed.
                    yield return Task.FromResult(new ServiceLicenseStatus
                    {
                        ServiceName = microserviceName,
                        Result = ServiceLicenseValidationResult.ServiceNotAttached
                    });
                }
            }
        }
    }

    /// <summary>
    /// Checks the file's common fields locally before touching any service. An Error status returns
    /// only the failing fields, with no Services, and installs nothing; Warning or Valid goes on to
    /// install everywhere.
    /// </summary>
    public async Task<InstallResult> InstallAsync(string fileData)
    {
        var commonValidationResult = licenseManager.ValidateLicenseCommonFields(fileData);

        if (commonValidationResult.Status == ValidationStatus.Error)
        {
            return new InstallResult
            {
                CommonErrorFields = commonValidationResult.Fields
                    .Where(x => x.Status == ValidationStatus.Error)
                    .ToList()
            };
        }

        var installResults = (await Task.WhenAll(InstallServicesLicense())).ToList();

        // Runs once all install tasks have completed, whether or not each one succeeded. It is not
        // reached on the early common-field error return.
        licenseServiceNotifier.Notify();

        return new InstallResult
        {
            Services = installResults
        };

        IEnumerable<Task<InstallToServiceResult>> InstallServicesLicense()
        {
            // Unlike host validation, the host install is asynchronous and catches its own
            // exceptions, so it contributes an entry even when installing fails.
            yield return InstallHostLicenseAsync(fileData);

            foreach (var installServerLicenseTask in InstallServersLicense(fileData))
            {
                yield return installServerLicenseTask;
            }

            // Same case-insensitive lookup as in GetAsync, with the same ToDictionary collision
            // rule for names that differ only in case.
            var microserviceSettingsDictionary = Query.All<MicroserviceSettings>()
                .Where(x => !string.IsNullOrEmpty(x.Name))
                .ToDictionary(x => x.Name.ToLower(), x => microserviceSettingsMapper.Map(x));

            foreach (var microserviceName in microservices)
            {
                if (microserviceSettingsDictionary.TryGetValue(microserviceName.ToLower(), out var microserviceSettings))
                {
                    yield return InstallMicroserviceLicenseAsync(microserviceName, microserviceSettings, fileData);
                }
                else
                {
                    yield return Task.FromResult(new InstallToServiceResult
                    {
                        ServiceName = microserviceName,
                        Status = InstallResultStatus.ServiceNotAttached
                    });
                }
            }
        }
    }

    /// <summary>
    /// Public single-microservice path. It finds the settings row by case-insensitive name and
    /// returns ServiceNotAttached when none matches; otherwise it delegates to the private overload
    /// that takes the mapped settings.
    /// </summary>
    public Task<InstallToServiceResult> InstallMicroserviceLicenseAsync(string microserviceName, string license)
    {
        var microservice = Query
            .All<MicroserviceSettings>()
            .FirstOrDefault(x => x.Name.ToLower() == microserviceName.ToLower());

        if (microservice is null)
        {
            return Task.FromResult(new InstallToServiceResult
            {
                ServiceName = microserviceName,
                Status = InstallResultStatus.ServiceNotAttached
            });
        };

        return InstallMicroserviceLicenseAsync(microserviceName, microserviceSettingsMapper.Map(microservice), license);
    }

    private async Task<InstallToServiceResult> InstallHostLicenseAsync(string fileData)
    {
        try
        {
            await licenseManager.InstallLicenseAsync(fileData);

            return new InstallToServiceResult
            {
                ServiceName = "DORSANEX Host",
                Status = InstallResultStatus.Success
            };
        }
        catch (Exception ex)
        {
            logger.LogError(ex, "Error installing license to DORSANEX Host");
            return new InstallToServiceResult
            {
                ServiceName = "DORSANEX Host",
                Status = InstallResultStatus.ErrorInstallingLicense
            };
        }
    }

    /// <summary>
    /// POSTs the license to license/install under the microservice base URI. The text is
    /// JSON-serialized as a string, which adds quotes and escapes. The request uses
    /// CancellationToken.None, so callers cannot cancel it.
    /// </summary>
    private async Task<InstallToServiceResult> InstallMicroserviceLicenseAsync(string microserviceName, MicroserviceSettingBaseViewModel microserviceSettings, string license)
    {
        try
        {
            var uriBuilder = new UriBuilder(microserviceSettings.AsUri());
            uriBuilder.Path += $"license/install";

            var content = new StringContent(JsonConvert.SerializeObject(license), Encoding.UTF8, "application/json");

            var message = new HttpRequestMessage(HttpMethod.Post, uriBuilder.ToString())
            {
                Content = content
            };

            using var response = await microserviceClient.SendAsync(message, CancellationToken.None);

            // The body is read to completion before Success is returned. Any exception from
            // sending or reading becomes ErrorInstallingLicense.
            await response.Content.ReadAsStringAsync();

            return new()
            {
                ServiceName = microserviceName,
                Status = InstallResultStatus.Success
            };
        }
        catch (Exception e)
        {
            logger.LogError(e, "Install license for Microservice {microserviceName}", microserviceName);
            return new InstallToServiceResult
            {
                ServiceName = microserviceName,
                Status = InstallResultStatus.ErrorInstallingLicense
            };
        }
    }

    /// <summary>
    /// Example: with three server IDs, where one has no Server row and one's info call throws,
    /// Servers holds one entry. The host part carries only the application UID.
    /// </summary>
    public async Task<LicenseRequestModel?> GetLicenseRequestAsync()
    {
        var serversInfo = await Task.WhenAll(GetServersInfo());

        var servers = serversInfo
            .Where(x => x is not null)
            .Select(x => x!).ToArray();

        if (servers is null)
        {
            return null;
        }

        var uid = applicationUidProvider.GetUid();

        return new LicenseRequestModel
        {
            Host = new HostLicenseRequestModel
            {
                Uid = uid
            },
            Servers = servers
        };
    }

    #endregion

    /// <summary>
    /// The worst status wins: Error over Warning over Valid. An empty collection yields Valid.
    /// </summary>
    private static ValidationStatus GetValidationStatus(IReadOnlyCollection<ValidationField> validationFields)
    {
        if (validationFields.Any(field => field.Status == ValidationStatus.Error))
        {
            return ValidationStatus.Error;
        }

        if (validationFields.Any(field => field.Status == ValidationStatus.Warning))
        {
            return ValidationStatus.Warning;
        }

        return ValidationStatus.Valid;
    }

    /// <summary>
    /// Gets a dictionary of all servers by their ID.
    /// </summary>
    /// <returns>A <see cref="IReadOnlyDictionary{TKey,TValue}"/> of the existing servers, keyed by their IDs.</returns>
    private static IReadOnlyDictionary<long, DorsanexServerEndpoint> GetServerEndpointsById()
    {
        // Reads every Server row on each call, so validation and install work from the current
        // set. IDs that GetServerIds returns but that are missing here are handled by each caller
        // separately.
        return Query.All<Server>()
            .ToDictionary(server => server.Id, server => server.ToDorsanexServerEndpoint());
    }

    /// <summary>
    /// Serves both as the display name for servers absent from the Server table and as their sort
    /// key; for example, ID 7 gives "DORSANEX Server #7".
    /// </summary>
    private static string GetMissingServerName(long serverId) => $"DORSANEX Server #{serverId}";
}
