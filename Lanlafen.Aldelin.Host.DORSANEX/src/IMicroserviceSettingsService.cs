namespace Lanlafen.Aldelin.Host.DORSANEX
{
  /// <summary>
  /// Provides microservice settings manipulation.
  /// </summary>
  public interface IMicroserviceSettingsService
  {
    /// <summary>
    /// Gets the first Uri of the microservice.
    /// </summary>
    /// <param name="microserviceName">Name of the microservice.</param>
    /// <param name="uriPrefix">Optional uri path prefix.</param>
    /// <param name="uri">The URI for the microservice from local. If microservice does not have any running instances, the value of <c>uri</c> will be <c>null</c>.</param>
    /// <returns>
    ///   <c>true</c> if microservice instance was found; otherwise, <c>false</c>.
    /// </returns>
    /// <exception cref="System.ArgumentNullException">
    /// microserviceName
    /// or
    /// uriPrefix.
    /// </exception>
    public bool TryGetFirstMicroserviceUri(string microserviceName, string uriPrefix, out Uri? uri);

    /// <summary>
    /// Refreshes version if it is not the same.
    /// </summary>
    /// <param name="remoteUri">The remote URI.</param>
    /// <param name="newVersion">The new version.</param>
    public void RefreshVersionIfRequired(Uri remoteUri, System.Version? newVersion);
  }
}
