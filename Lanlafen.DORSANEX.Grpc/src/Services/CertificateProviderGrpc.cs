using AutoMapper;
using Grpc.Core;
using Lanlafen.DORSANEX.Contracts;
using Lanlafen.DORSANEX.Contracts.Interfaces.Certificate;

namespace Lanlafen.DORSANEX.Grpc.Services
{
  /// <summary>
  /// Serves the certificates of the server's stores; a certificate not found comes back as an empty
  /// result.
  /// </summary>
  public class CertificateProviderGrpc(ICertificateProvider provider, IMapper mapper)
    : ProtoContracts.CertificateProvider.CertificateProviderBase
  {
    public override Task<ProtoContracts.CertificateProviderGetCertificatesResponse> GetCertificates(ProtoContracts.CertificateProviderGetCertificatesRequest request, ServerCallContext context)
    {
      CertificateInfo[] certificates = provider.GetCertificates();

      return Task.FromResult(new ProtoContracts.CertificateProviderGetCertificatesResponse
      {
        Result = { mapper.Map<Google.Protobuf.Collections.RepeatedField<ProtoContracts.CertificateInfo>>(certificates) }
      });
    }

    public override Task<ProtoContracts.CertificateProviderGetCertificateBySubjectResponse> GetCertificateBySubject(ProtoContracts.CertificateProviderGetCertificateBySubjectRequest request, ServerCallContext context)
    {
      provider.TryGetCertificateBySubject(mapper.Map<string>(request.Subject), out CertificateInfo certificate);

      return Task.FromResult(new ProtoContracts.CertificateProviderGetCertificateBySubjectResponse { Result = mapper.Map<ProtoContracts.CertificateInfo>(certificate) });
    }

    public override Task<ProtoContracts.CertificateProviderGetCertificateFromStoreResponse> GetCertificateFromStore(ProtoContracts.CertificateProviderGetCertificateFromStoreRequest request, ServerCallContext context)
    {
      provider.TryGetCertificateFromStore(mapper.Map<StoreType>(request.StoreType), mapper.Map<string>(request.StorePath), mapper.Map<string>(request.Subject), out CertificateInfo certificate);

      return Task.FromResult(new ProtoContracts.CertificateProviderGetCertificateFromStoreResponse { Result = mapper.Map<ProtoContracts.CertificateInfo>(certificate) });
    }
  }
}
