// Stand-in for GsmComm: splits a long text into concatenated SMS parts.
namespace GsmComm.PduConverter.SmartMessaging;

public static class SmartMessageFactory
{
    /// <summary>
    /// UCS2 characters that fit one part alone, and one part of several (which carries a 6-octet
    /// concatenation header).
    /// </summary>
    private const int SinglePartLength = 70;
    private const int ConcatPartLength = 67;

    private static int reference;

    /// <summary>
    /// One PDU when the text fits one message, else one per part, all with the same reference.
    /// Only UCS2 text is made here.
    /// </summary>
    public static SmsSubmitPdu[] CreateConcatTextMessage(string userDataText, bool unicode, string destinationAddress)
    {
        if (!unicode)
            throw new NotSupportedException("Only UCS2 text messages are made.");

        if (userDataText.Length <= SinglePartLength)
            return [new SmsSubmitPdu(userDataText, destinationAddress)];

        var parts = userDataText.Chunk(ConcatPartLength).Select(x => new string(x)).ToArray();
        var messageReference = (byte)Interlocked.Increment(ref reference);
        return parts.Select((text, i) => new SmsSubmitPdu(text, destinationAddress,
                [0x05, 0x00, 0x03, messageReference, (byte)parts.Length, (byte)(i + 1)]))
            .ToArray();
    }
}
