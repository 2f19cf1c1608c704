using DORSANEX.Messenger.Client.Models;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  /// <summary>
  /// Message template model.
  /// </summary>
  public interface IMessageTemplateModel : IModelWithId
  {
    /// <summary>
    /// Message template name
    /// </summary>
    string Name { get; set; }

    /// <summary>
    /// Message template description
    /// </summary>
    string Description { get; set; }

    /// <summary>
    /// Template subject
    /// </summary>
    string Subject { get; set; }

    /// <summary>
    /// Template body
    /// </summary>
    string Body { get; set; }

    /// <summary>
    /// Preferred transport to use for message.
    /// </summary>
    MessageTransportType PreferredTransport { get; set; }
  }
}
