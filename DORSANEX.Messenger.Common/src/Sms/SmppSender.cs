/*
 * Holds the data for SMPP sending: a request with phone and message, a response that records
 * timing, success and any exception, and the connection settings.
 */
using Microsoft.Extensions.Logging;

namespace DORSANEX.Messenger.Common.Sms;

public class SmppRequest
{
    public SmppRequest(string phoneNumber, string message)
    {
        PhoneNumber = phoneNumber;
        Message = message;
    }

    public string PhoneNumber { get; private set; }

    public string Message { get; private set; }

    public override string ToString()
    {
        // Puts both fields in the text, including the full message, e.g. "Phone: 123; Message:
        // hi".
        return $"Phone: {PhoneNumber}; Message: {Message}";
    }
}

public class SmppResponse
{
    public SmppResponse(string phoneNumber, string message)
    {
        PhoneNumber = phoneNumber;
        Message = message;
    }

    public string PhoneNumber { get; private set; }

    public long RequestTime { get; internal set; }

    public string Message { get; private set; }

    public bool Success { get; internal set; }

    public Exception? Exception { get; internal set; }
}

public class SmppSettings
{
    public string Host { get; set; } = null!;

    public int Port { get; set; }

    public string SystemId { get; set; } = null!;

    public string Password { get; set; } = null!;

    public long EnquireLinkInterval { get; set; }

    /// <summary>
    /// Lists host, port, system id and enquire-link interval. The password is left out of this
    /// text, so it can be logged.
    /// </summary>
    public override string ToString()
    {
        return $"Host: {Host}; Port: {Port}; SystemId: {SystemId}; EnquireLinkInterval: {EnquireLinkInterval}";
    }
}
