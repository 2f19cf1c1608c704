/*
 * Login model for application logins: it keeps only the id and puts one fixed label in provider
 * key, provider name and display name.
 */
namespace Lanlafen.Aldelin.Host.Security
{
  public class ApplicationLoginModel: UserLoginModel
  {
    /// <inheritdoc />
    public ApplicationLoginModel(long id)
    {
      Id = id;
      ProviderKey = "Application login";
      ProviderName = "Application login";
      DisplayName = ProviderKey;
    }
  }
}
