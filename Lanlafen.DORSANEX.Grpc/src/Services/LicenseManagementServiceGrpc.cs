/*
 * Serves licence operations over gRPC. Server information is mapped with AutoMapper, the licence
 * check result is sent back as a JSON string, and licence installation is handed to
 * ILicenseManager.
 */
using AutoMapper;
using Grpc.Core;
using Lanlafen.DORSANEX.Contracts;
using Lanlafen.DORSANEX.LicenseManagement;

namespace Lanlafen.DORSANEX.Grpc.Services
{
  public class LicenseManagementServiceGrpc(IServerInfoProvider serverInfoProvider, IMapper mapper, ILicenseManager licenseManager)
    : ProtoContracts.LicenseManagementService.LicenseManagementServiceBase
  {
    public override Task<ProtoContracts.LicenseManagementServiceGetServerInfoResponse> GetServerInfo(ProtoContracts.LicenseManagementServiceGetServerInfoRequest request, ServerCallContext context)
    {
      // No request fields are read, and the information comes entirely from IServerInfoProvider.
      ServerInfo response = serverInfoProvider.GetServerInfo();

      return Task.FromResult(new ProtoContracts.LicenseManagementServiceGetServerInfoResponse
      {
        ServerInfo = mapper.Map<ProtoContracts.ServerInfo>(response)
      });
    }

    /// <summary>
    /// The result of checking the installed licence, as JSON in the licence library's own settings,
    /// which the client reads back with the same settings.
    /// </summary>
    public override Task<ProtoContracts.LicenseManagementServiceValidateLicenseResponse> ValidateLicense(ProtoContracts.LicenseManagementServiceValidateLicenseRequest request, ServerCallContext context)
    {
      // The check takes no input from the request.
      ValidationResult result = licenseManager.ValidateLicense();

      return Task.FromResult(new ProtoContracts.LicenseManagementServiceValidateLicenseResponse
      {
        ValidationLicenceResponse = Newtonsoft.Json.JsonConvert.SerializeObject(result, LicenseManager.serializerSettings)
      });
    }

    public override Task<ProtoContracts.VoidResponse> InstallLicense(ProtoContracts.LicenseManagementServiceInstallLicenseRequest request, ServerCallContext context)
    {
      // The handler does not await what InstallLicenseAsync returns, and it replies with an empty
      // VoidResponse as soon as the call itself returns.
      licenseManager.InstallLicenseAsync(request.License);

      return Task.FromResult(new ProtoContracts.VoidResponse());
    }
  }
}
