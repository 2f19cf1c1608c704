namespace PartnerAssemblyValidation
{
  using System.Collections.Generic;
  using System.Linq;

  internal sealed partial class LicenseValidator
  {
    /// <summary>
    /// Partner assemblies whose reference (with the partner's public key token) lets a project build
    /// without a licence of its own.
    /// </summary>
    private static readonly KeyValuePair<string, byte[]>[] partnerReferences;

    /// <summary>
    /// The names of the assemblies that must be referenced, the vendor's public key token and the partner
    /// assemblies are in the part of this class that is not in the tree: none is known here, so no
    /// reference counts as supported, no assembly as the vendor's and no partner is recognised.
    /// </summary>
    static LicenseValidator()
    {
      supportedReferences = new string[0];
      publicKeyToken = new byte[0];
      partnerReferences = new KeyValuePair<string, byte[]>[0];
    }

    private bool IsPartnerReferencePresent()
    {
      return partnerReferences.Any(partner => IsStandartSupportedReference(partner.Key, partner.Value));
    }
  }
}
