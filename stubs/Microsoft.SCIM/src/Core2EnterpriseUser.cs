// Stand-in for Microsoft.SCIM's Core2EnterpriseUser: a SCIM 2.0 core user with the enterprise
// extension, as provisioning clients send it and as the user repository returns it.
namespace Microsoft.SCIM;

public class Core2EnterpriseUser : Resource
{
  public string UserName { get; set; }

  public string DisplayName { get; set; }

  public Name Name { get; set; }

  public string PreferredLanguage { get; set; }

  public bool Active { get; set; }

  public Core2Metadata Metadata { get; set; }

  public ExtensionAttributeEnterpriseUser2 EnterpriseExtension { get; set; }

  public IEnumerable<ElectronicMailAddress> ElectronicMailAddresses { get; set; }

  public IEnumerable<PhoneNumber> PhoneNumbers { get; set; }
}
