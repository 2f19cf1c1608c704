namespace Lanlafen.Aldelin.Host.Security
{
  /// <summary>
  /// Represents an audit action context
  /// </summary>
  public class AuditActionContext
  {
    /// <summary>
    /// Gets or sets a dictionary of action arguments where key is an argument name, value is an argument value
    /// </summary>
    public IDictionary<string, object> ActionArguments { get; set; }

    /// <summary>
    /// Gets or sets a user ID
    /// </summary>
    public long UserId { get; set; }

    /// <summary>
    /// Gets or sets a result code
    /// </summary>
    public int ResultCode { get; set; }

    /// <summary>
    /// Gets or sets a path
    /// </summary>
    public string Path { get; set; }

    /// <summary>
    /// Gets or sets a content type
    /// </summary>
    public string ContentType { get; set; }

    /// <summary>
    /// Gets or sets a session ID
    /// </summary>
    public string SessionId { get; set; }

    /// <summary>
    /// Gets or sets a remote IP address
    /// </summary>
    public string RemoteIpAddress { get; set; }

    /// <summary>
    /// Skips LogActionArguments
    /// </summary>
    public bool SkipArgumentsAction { get; set; }
  }
}
