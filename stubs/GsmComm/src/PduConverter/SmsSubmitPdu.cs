// Stand-in for GsmComm: an SMS-SUBMIT PDU with UCS2 user data, optionally one part of a concatenated message.
using System.Text;

namespace GsmComm.PduConverter;

public class SmsSubmitPdu : OutgoingSmsPdu
{
    private const byte DataCodingUcs2 = 0x08;

    private readonly byte[] userDataHeader;
    private readonly byte[] userData;

    public string DestinationAddress { get; }

    public string UserDataText { get; }

    public SmsSubmitPdu(string userDataText, string destinationAddress, byte[] userDataHeader = null)
    {
        UserDataText = userDataText;
        DestinationAddress = destinationAddress;
        this.userDataHeader = userDataHeader ?? [];
        userData = Encoding.BigEndianUnicode.GetBytes(userDataText);
    }

    /// <summary>
    /// First octet SMS-SUBMIT (with UDHI when a header is present), message reference 0, the
    /// destination in semi-octets (international when it starts with "+"), PID 0, DCS UCS2, no
    /// validity period, then the user data length and the user data.
    /// </summary>
    public override byte[] ToTpdu()
    {
        var digits = DestinationAddress.TrimStart('+');
        var tpdu = new List<byte>
        {
            (byte)(userDataHeader.Length > 0 ? 0x41 : 0x01),
            0x00,
            (byte)digits.Length,
            (byte)(DestinationAddress.StartsWith('+') ? 0x91 : 0x81)
        };
        for (var i = 0; i < digits.Length; i += 2)
        {
            var low = digits[i] - '0';
            var high = i + 1 < digits.Length ? digits[i + 1] - '0' : 0x0F;
            tpdu.Add((byte)(high << 4 | low));
        }

        tpdu.Add(0x00);
        tpdu.Add(DataCodingUcs2);
        tpdu.Add((byte)(userDataHeader.Length + userData.Length));
        tpdu.AddRange(userDataHeader);
        tpdu.AddRange(userData);
        return tpdu.ToArray();
    }
}
