namespace Lanlafen.DORSANEX.Contracts.Security
{
  /// <summary>
  /// Contains hardcoded value for JWT-tokens issuing and verification.
  /// </summary>
  public static class DorsanexServerAuthenticationConstants
  {
    /// <summary>
    /// DORSANEX Server management permission guid.
    /// OPC UA server session must contain this permission claim in order to have it access the server.
    /// </summary>
    public const string ManagePermission = "F19A1ECC-F4EF-49B5-8119-278CD62A3393";

    /// <summary>
    /// DORSANEX Server issuer value.
    /// </summary>
    public const string Issuer = "DORSANEX Host";

    /// <summary>
    /// DORSANEX Server audience value.
    /// </summary>
    public const string Audience = "DORSANEX Server";
  }
}
