using System.Collections.Generic;
using DORSANEX.Core.Contracts;
using DORSANEX.Messenger.Client.Models;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  /// <summary>
  /// Message template as shown to clients, with its custom field values.
  /// </summary>
  public class MessageTemplateViewModel : IIdContainer, IMessageTemplateModel, IExtraFieldsModel
  {
    public long Id { get; set; }
    public string Name { get; set; }
    public string Description { get; set; }
    public string Subject { get; set; }
    public string Body { get; set; }
    public MessageTransportType PreferredTransport { get; set; }
    public Dictionary<string, object> ExtraFields { get; set; } = [];
  }

  /// <summary>
  /// Input for creating or updating a message template.
  /// </summary>
  public class MessageTemplateInputModel : IMessageTemplateInputModel
  {
    public long Id { get; set; }
    public string Name { get; set; }
    public string Description { get; set; }
    public string Subject { get; set; }
    public string Body { get; set; }
    public MessageTransportType PreferredTransport { get; set; }
    public Dictionary<string, object> ExtraFields { get; set; } = [];
  }
}
