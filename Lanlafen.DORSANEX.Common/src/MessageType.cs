namespace Lanlafen.DORSANEX.Common;

/// <summary>
/// Defines the message type.<br />
/// <b>FM</b> - Field Message. Contains Recipe sequence.<br />
/// <b>OM</b> - Operator Message.<br />
/// </summary>
public enum MessageType
{
    /// <summary>
    /// Undefined type.
    /// </summary>
    Undefined,

    /// <summary>
    /// Field Message. Contains Recipe sequence.
    /// </summary>
    FM,

    /// <summary>
    /// Operator Message. 
    /// </summary>
    OM
}
