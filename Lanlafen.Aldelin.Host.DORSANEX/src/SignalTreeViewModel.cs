/*
 * Builds a display tree for a signal, where each node holds an id, a caption, a Font Awesome icon
 * class and an inline CSS colour chosen from its Types value. The signal-entity constructor
 * creates the root node and six fixed group nodes beneath it. Four of those groups get child nodes
 * built from the entity's collections through the subclasses. The current-state and last-fires
 * groups are left without children.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class BaseSignalTreeViewModel
{
  public string Id { get; set; }

  public string Text { get; set; }

  public string IconSrc { get; set; }

  public Types Type { get; set; }

  public string Style { get; set; }

  /// <summary>
  /// Null for leaf nodes and for any group created without an initializer that sets it.
  /// </summary>
  public IEnumerable<BaseSignalTreeViewModel> Items { get; set; }

  /// <summary>
  /// The icon and style are already set by the chained constructor. Repeating them here gives the
  /// same values.
  /// </summary>
  public BaseSignalTreeViewModel(Types type): this(string.Empty, string.Empty, type)
  {
    IconSrc = FontAwesomeExtensions.GetFullClass(GetIconByType(Type));
    Style = "color: " + GetColorByType(Type) + ";";
  }

  /// <summary>
  /// Every constructor derives IconSrc and Style from Type. For example, Types.Signal maps to
  /// FontAwesomeIcon.Bell and gives the style "color: Indigo;".
  /// </summary>
  public BaseSignalTreeViewModel(string id, string text, Types type)
  {
    Id = id;
    Text = text;
    Type = type;
    IconSrc = FontAwesomeExtensions.GetFullClass(GetIconByType(Type));
    Style = "color: " + GetColorByType(Type) + ";";
  }
  
  /// <summary>
  /// Only the icon depends on the transport type, while the colour still follows the fixed
  /// SignalHandler type. The id is formatted with the invariant culture.
  /// </summary>
  public BaseSignalTreeViewModel(Host.DORSANEX.NotificationSignalHandler notificationSignalHandler)
  {
    Id = notificationSignalHandler.Id.ToString(CultureInfo.InvariantCulture);
    Text = notificationSignalHandler.Name;
    Type = Types.SignalHandler;

    // PaperPlane is the icon for any transport type not listed below.
    FontAwesomeIcon icon = FontAwesomeIcon.PaperPlane;

    switch (notificationSignalHandler.TransportType)
    {
      case global::DORSANEX.Messenger.Client.Models.MessageTransportType.Telegram:
        icon = FontAwesomeIcon.Telegram;
        break;
      case global::DORSANEX.Messenger.Client.Models.MessageTransportType.Email:
        icon = FontAwesomeIcon.EnvelopeO;
        break;
      case global::DORSANEX.Messenger.Client.Models.MessageTransportType.WhatsApp:
        icon = FontAwesomeIcon.CommentO;
        break;
      case global::DORSANEX.Messenger.Client.Models.MessageTransportType.Gpt:
        icon = FontAwesomeIcon.BellO;
        break;
      case global::DORSANEX.Messenger.Client.Models.MessageTransportType.Maks:
        icon = FontAwesomeIcon.MaxCdn;
        break;
    }
    IconSrc = FontAwesomeExtensions.GetFullClass(icon);
    Style = "color: " + GetColorByType(Type) + ";";
  }

  /// <summary>
  /// Types with no entry, including SignalHandlers and SignalHandler, fall back to red.
  /// </summary>
  private static string GetColorByType(Types type)
  {
    return type switch {
      Types.Signal => "Indigo",
      Types.SignalTriggers => "DarkOrange",
      Types.TimePeriods => "LimeGreen",
      Types.SignalTrigger => "DarkOrange",
      Types.TimePeriod => "LimeGreen",
      Types.SignalCurrentState => "IndianRed",
      Types.SignalLastFires => "IndianRed",
      Types.TimeTrigger => "DarkOrange",
      Types.TimeTriggers => "DarkOrange",
      _ => "Red",
    };
  }
  
  /// <summary>
  /// Types with no entry get FontAwesomeIcon.None, which is passed to GetFullClass like any other
  /// icon.
  /// </summary>
  private static FontAwesomeIcon GetIconByType(Types type)
  {
    return type switch {
      Types.Signal => FontAwesomeIcon.Bell,
      Types.SignalTriggers => FontAwesomeIcon.Bolt,
      Types.TimePeriods =>  FontAwesomeIcon.ClockO,
      Types.SignalTrigger => FontAwesomeIcon.Bolt,
      Types.TimePeriod => FontAwesomeIcon.ClockO,
      Types.SignalCurrentState => FontAwesomeIcon.List,
      Types.SignalLastFires => FontAwesomeIcon.Fire,
      Types.TimeTrigger => FontAwesomeIcon.CircleONotch,
      Types.TimeTriggers => FontAwesomeIcon.CircleONotch,
      Types.SignalHandlers => FontAwesomeIcon.PaperPlane,
      Types.SignalHandler => FontAwesomeIcon.PaperPlane,
     _  => FontAwesomeIcon.None,
    };
  }
}

public class SignalTimePeriodTreeViewModel : BaseSignalTreeViewModel
{
  /// <summary>
  /// The id is formatted with the current culture, unlike the handler node, which uses the
  /// invariant culture.
  /// </summary>
  public SignalTimePeriodTreeViewModel(SignalTimePeriodEntity signalTimePeriodEntity) : base(
    signalTimePeriodEntity.Id.ToString(), string.Empty, Types.TimePeriod)
  {
    // The base call passes an empty text because the caption needs a SignalTimePeriod built from
    // the entity.
    Text = Caption(signalTimePeriodEntity);
  }

  /// <summary>
  /// Each call builds a new SignalTimePeriod from the entity, and the caption is whatever its
  /// ToString returns.
  /// </summary>
  private string Caption(SignalTimePeriodEntity signalTimePeriodEntity)
  {
    var signalTimePeriod = new Host.DORSANEX.SignalTimePeriod(signalTimePeriodEntity);
    return signalTimePeriod.ToString();
  }
}

public class SignalTriggerTreeViewModel : BaseSignalTreeViewModel
{
  /// <summary>
  /// TriggerId is never set by the constructor, which puts the entity id into the string Id
  /// instead.
  /// </summary>
  public int TriggerId { get; set; }

  public SignalTriggerTreeViewModel(SignalTriggerEntity signalTriggerEntity): base(
    signalTriggerEntity.Id.ToString(), signalTriggerEntity.Name, Types.SignalTrigger)
  {
  }
}

public class TimeTriggerTreeViewModel : BaseSignalTreeViewModel
{
  /// <summary>
  /// As with SignalTriggerTreeViewModel, the constructor leaves this at 0 and stores the entity id
  /// only in the string Id.
  /// </summary>
  public int TriggerId { get; set; }

  public TimeTriggerTreeViewModel(TimeTriggerEntity entity) : base(
    entity.Id.ToString(), entity.Name, Types.TimeTrigger)
  {
  }
}

/// <summary>
/// A signal with its triggers, time periods, current state, last fires, time triggers and
/// handlers as child groups.
/// </summary>
public class SignalTreeViewModel : BaseSignalTreeViewModel
{
  public SignalTreeViewModel(SignalEntity signalEntity) : base(
    signalEntity.Id.ToString(), signalEntity.Name, Types.Signal)
  {
    // ToArray materializes each child list when the tree is built, so changes to the entity's
    // collections afterwards do not reach the tree.
    Items = new[]
    {
      new BaseSignalTreeViewModel(Types.SignalTriggers)
      {
        // Select throws ArgumentNullException if Triggers, TimePeriods, TimeTriggers or
        // NotificationHandlers is null, so the entity needs all four collections set.
        Items = signalEntity.Triggers.Select(x => new SignalTriggerTreeViewModel(x)).ToArray()
      },
      new BaseSignalTreeViewModel(Types.TimePeriods)
      {
        Items = signalEntity.TimePeriods.Select(x => new SignalTimePeriodTreeViewModel(x)).ToArray()
      },
      new BaseSignalTreeViewModel(Types.SignalCurrentState),
      new BaseSignalTreeViewModel(Types.SignalLastFires),
      new BaseSignalTreeViewModel(Types.TimeTriggers)
      {
        Items = signalEntity.TimeTriggers.Select(x => new TimeTriggerTreeViewModel(x)).ToArray()
      },
      new BaseSignalTreeViewModel(Types.SignalHandlers)
      {
        Items = signalEntity.NotificationHandlers.Select(x => new BaseSignalTreeViewModel(x)).ToArray()
      },
    };
  }
}
