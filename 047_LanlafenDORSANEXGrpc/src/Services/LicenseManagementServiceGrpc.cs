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
      ServerInfo response = serverInfoProvider.GetServerInfo();

      return Task.FromResult(new ProtoContracts.LicenseManagementServiceGetServerInfoResponse
      {
        ServerInfo = mapper.Map<ProtoContracts.ServerInfo>(response)
      });
    }

    public override Task<ProtoContracts.VoidResponse> InstallLicense(ProtoContracts.LicenseManagementServiceInstallLicenseRequest request, ServerCallContext context)
    {
      licenseManager.InstallLicenseAsync(request.License);

      return Task.FromResult(new ProtoContracts.VoidResponse());
    }
  }
}
