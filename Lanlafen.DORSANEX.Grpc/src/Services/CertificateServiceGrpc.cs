using AutoMapper;
using Grpc.Core;
using Lanlafen.DORSANEX.Contracts;

namespace Lanlafen.DORSANEX.Grpc.Services
{
  /// <summary>
  /// Assigns a certificate to a driver and takes it away again.
  /// </summary>
  public class CertificateServiceGrpc(ICertificateService service, IMapper mapper)
    : ProtoContracts.CertificateService.CertificateServiceBase
  {
    public override async Task<ProtoContracts.VoidResponse> AddCertificateToDriver(ProtoContracts.CertificateServiceAddCertificateToDriverRequest request, ServerCallContext context)
    {
      await service.AddCertificateToDriverAsync(mapper.Map<Guid>(request.DriverId), mapper.Map<CertificateInfo>(request.CertificateInfo), context.CancellationToken);

      return new ProtoContracts.VoidResponse();
    }

    public override async Task<ProtoContracts.VoidResponse> RemoveDriverCertificate(ProtoContracts.CertificateServiceRemoveDriverCertificateRequest request, ServerCallContext context)
    {
      await service.RemoveDriverCertificateAsync(mapper.Map<Guid>(request.DriverId), context.CancellationToken);

      return new ProtoContracts.VoidResponse();
    }
  }
}
