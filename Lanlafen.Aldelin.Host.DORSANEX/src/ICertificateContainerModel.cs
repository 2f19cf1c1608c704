/*
 * Exposes a model's certificate details as one settable CertificateInfo property.
 */
using Lanlafen.DORSANEX.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX;


public interface ICertificateContainerModel
{
    public CertificateInfo CertificateInfo { get; set; }
}
