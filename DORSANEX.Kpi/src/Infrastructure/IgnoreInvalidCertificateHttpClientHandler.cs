using System.Net.Http;

namespace DORSANEX.Kpi.Infrastructure;

/// <summary>
/// HTTP handler for the host API; with ignoreCertificate it accepts any server certificate.
/// </summary>
public class IgnoreInvalidCertificateHttpClientHandler : HttpClientHandler
{
    public IgnoreInvalidCertificateHttpClientHandler(bool ignoreCertificate)
    {
        if (ignoreCertificate)
        {
            ServerCertificateCustomValidationCallback = DangerousAcceptAnyServerCertificateValidator;
        }
    }
}
