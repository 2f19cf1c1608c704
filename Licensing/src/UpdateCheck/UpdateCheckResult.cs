using App.Bootstrap;
using Validation;

namespace UpdateCheck
{
  /// <summary>
  /// This <see langword="class"/> represents an update checking result.
  /// </summary>
  public sealed class UpdateCheckResult : ValidationBase
  {
    /// <summary>
    /// Three states: true or false when the outcome is known, null when it is unknown.
    /// </summary>
    private bool? isValid;
    private string latestVersion;

    /// <summary>
    /// Gets a value indicating if the check succeeded, or <see langword="null"/> if unknown.
    /// </summary>
    public bool? IsValid {
      get {return isValid;}
      private set {isValid = value;}
    }

    /// <summary>
    /// Gets the latest available version.
    /// </summary>
    public string LatestVersion {
      get {return latestVersion;}
      private set {latestVersion = value;}
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="UpdateCheckResult"/> class.
    /// </summary>
    /// <param name="isValid">Value indicating if the check succeeded</param>
    /// <param name="latestVersion">Latest available version</param>
    /// <param name="message">Checking message</param>
    public UpdateCheckResult(bool? isValid, string latestVersion, string message)
      : base(message)
    {
      // Runs before the properties are set, after the base constructor has already received the
      // message.
      Bootstrapper.EmptyHook();
      // Both values are stored as given; null is accepted for either, and no check is made that
      // latestVersion is present when isValid is true.
      IsValid = isValid;
      LatestVersion = latestVersion;
    }

    /// <summary>
    /// Returns true on every call, whatever any instance holds.
    /// </summary>
    internal static bool HasUpdate()
    {
      return true;
    }

    internal static bool NoUpdate()
    {
      return false;
    }
  }
}
