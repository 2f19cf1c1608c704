// Stand-in for AberrantSMPP: an SMPP 3.4 session with an SMSC over TCP. Bind opens it, SendRequest
// submits and waits for the answer, incoming deliver_sm and enquire_link are answered, Dispose unbinds.
using System.Buffers.Binary;
using System.Collections.Concurrent;
using System.Net.Sockets;
using System.Text;
using AberrantSMPP.EventObjects;
using AberrantSMPP.Packet;
using AberrantSMPP.Packet.Request;
using AberrantSMPP.Packet.Response;

namespace AberrantSMPP;

public class SMPPCommunicator : IDisposable
{
    private const uint GenericNack = 0x80000000;
    private const uint SubmitSm = 0x00000004;
    private const uint DeliverSm = 0x00000005;
    private const uint Unbind = 0x00000006;
    private const uint EnquireLink = 0x00000015;
    private const uint ResponseBit = 0x80000000;
    private const ushort MessagePayloadTag = 0x0424;
    private const ushort ReceiptedMessageIdTag = 0x001E;
    private static readonly TimeSpan ResponseTimeout = TimeSpan.FromSeconds(30);
    private static readonly Encoding Latin1 = Encoding.Latin1;

    private readonly ConcurrentDictionary<uint, TaskCompletionSource<(uint CommandId, uint Status, byte[] Body)>> pending = new();
    private readonly SemaphoreSlim writeLock = new(1, 1);
    private TcpClient tcpClient;
    private NetworkStream stream;
    private Timer enquireLinkTimer;
    private int sequenceNumber;
    private bool bound;

    public string Host { get; set; }

    public ushort Port { get; set; }

    public string SystemId { get; set; }

    public string Password { get; set; }

    /// <summary>
    /// Seconds between enquire_link requests while bound; zero sends none.
    /// </summary>
    public int EnquireLinkInterval { get; set; }

    public SmppBind.BindingType BindType { get; set; } = SmppBind.BindingType.BindAsTransceiver;

    public Pdu.NpiType NpiType { get; set; }

    public Pdu.TonType TonType { get; set; }

    public Pdu.SmppVersionType Version { get; set; } = Pdu.SmppVersionType.Version3_4;

    public event EventHandler<DeliverSmEventArgs> OnDeliverSm;

    public event EventHandler<BindEventArgs> OnBind;

    public event EventHandler<CommonErrorEventArgs> OnError;

    /// <summary>
    /// Connects and binds; true when the SMSC accepted the bind. Blocks until it answers.
    /// </summary>
    public bool Bind()
    {
        try
        {
            tcpClient = new TcpClient();
            tcpClient.Connect(Host, Port);
            stream = tcpClient.GetStream();
            _ = Task.Run(ReadLoopAsync);

            var body = new MemoryStream();
            WriteCString(body, SystemId);
            WriteCString(body, Password);
            WriteCString(body, string.Empty);
            body.WriteByte((byte)Version);
            body.WriteByte((byte)TonType);
            body.WriteByte((byte)NpiType);
            WriteCString(body, string.Empty);

            var (_, status, _, sequence) = Request((uint)BindType, body.ToArray());
            var response = new SmppBindResp { CommandStatus = (CommandStatus)status, SequenceNumber = sequence };
            OnBind?.Invoke(this, new BindEventArgs(response));

            bound = response.CommandStatus == CommandStatus.ESME_ROK;
            if (bound && EnquireLinkInterval > 0)
            {
                var period = TimeSpan.FromSeconds(EnquireLinkInterval);
                enquireLinkTimer = new Timer(_ => SendEnquireLink(), null, period, period);
            }

            return bound;
        }
        catch (Exception e)
        {
            OnError?.Invoke(this, new CommonErrorEventArgs(e));
            return false;
        }
    }

    /// <summary>
    /// Sends the request and blocks until the SMSC answers it.
    /// </summary>
    public SmppResponse SendRequest(SmppSubmitSm submitSm)
    {
        var text = submitSm.DataCoding == DataCoding.UCS2
            ? Encoding.BigEndianUnicode.GetBytes(submitSm.ShortMessage ?? string.Empty)
            : Latin1.GetBytes(submitSm.ShortMessage ?? string.Empty);

        var body = new MemoryStream();
        WriteCString(body, string.Empty); // service_type
        body.WriteByte((byte)submitSm.SourceAddressTon);
        body.WriteByte((byte)submitSm.SourceAddressNpi);
        WriteCString(body, submitSm.SourceAddress);
        body.WriteByte((byte)submitSm.DestinationAddressTon);
        body.WriteByte((byte)submitSm.DestinationAddressNpi);
        WriteCString(body, submitSm.DestinationAddress);
        body.Write([0, 0, 0]); // esm_class, protocol_id, priority_flag
        WriteCString(body, string.Empty); // schedule_delivery_time
        WriteCString(body, string.Empty); // validity_period
        body.Write([0, 0]); // registered_delivery, replace_if_present_flag
        body.WriteByte((byte)submitSm.DataCoding);
        body.WriteByte(0); // sm_default_msg_id
        // A text longer than short_message holds goes in the message_payload option instead.
        if (text.Length <= 254)
        {
            body.WriteByte((byte)text.Length);
            body.Write(text);
        }
        else
        {
            body.WriteByte(0);
            var tag = new byte[4];
            BinaryPrimitives.WriteUInt16BigEndian(tag, MessagePayloadTag);
            BinaryPrimitives.WriteUInt16BigEndian(tag.AsSpan(2), (ushort)text.Length);
            body.Write(tag);
            body.Write(text);
        }

        var (commandId, status, responseBody, sequence) = Request(SubmitSm, body.ToArray());
        if (commandId == GenericNack)
            return new SmppResponse { CommandStatus = (CommandStatus)status, SequenceNumber = sequence };

        var offset = 0;
        return new SmppSubmitSmResp
        {
            CommandStatus = (CommandStatus)status,
            SequenceNumber = sequence,
            MessageId = responseBody.Length > 0 ? ReadCString(responseBody, ref offset) : string.Empty
        };
    }

    /// <summary>
    /// Unbinds when bound, then closes the connection.
    /// </summary>
    public void Dispose()
    {
        enquireLinkTimer?.Dispose();
        try
        {
            if (bound)
                Request(Unbind, []);
        }
        catch (Exception e)
        {
            OnError?.Invoke(this, new CommonErrorEventArgs(e));
        }

        bound = false;
        tcpClient?.Dispose();
        GC.SuppressFinalize(this);
    }

    private void SendEnquireLink()
    {
        try
        {
            Request(EnquireLink, []);
        }
        catch (Exception e)
        {
            OnError?.Invoke(this, new CommonErrorEventArgs(e));
        }
    }

    private (uint CommandId, uint Status, byte[] Body, uint Sequence) Request(uint commandId, byte[] body)
    {
        var sequence = (uint)Interlocked.Increment(ref sequenceNumber);
        var answer = new TaskCompletionSource<(uint, uint, byte[])>(TaskCreationOptions.RunContinuationsAsynchronously);
        pending[sequence] = answer;
        try
        {
            Write(commandId, 0, sequence, body);
            if (!answer.Task.Wait(ResponseTimeout))
                throw new TimeoutException($"The SMSC did not answer command 0x{commandId:X8} in {ResponseTimeout}.");
            var (responseId, status, responseBody) = answer.Task.Result;
            return (responseId, status, responseBody, sequence);
        }
        finally
        {
            pending.TryRemove(sequence, out _);
        }
    }

    private void Write(uint commandId, uint status, uint sequence, byte[] body)
    {
        var pdu = new byte[16 + body.Length];
        BinaryPrimitives.WriteUInt32BigEndian(pdu, (uint)pdu.Length);
        BinaryPrimitives.WriteUInt32BigEndian(pdu.AsSpan(4), commandId);
        BinaryPrimitives.WriteUInt32BigEndian(pdu.AsSpan(8), status);
        BinaryPrimitives.WriteUInt32BigEndian(pdu.AsSpan(12), sequence);
        body.CopyTo(pdu, 16);
        writeLock.Wait();
        try
        {
            stream.Write(pdu);
        }
        finally
        {
            writeLock.Release();
        }
    }

    /// <summary>
    /// Hands each answer to the request waiting for its sequence number, and answers the SMSC's own
    /// requests.
    /// </summary>
    private async Task ReadLoopAsync()
    {
        var header = new byte[16];
        try
        {
            while (true)
            {
                await stream.ReadExactlyAsync(header);
                var length = BinaryPrimitives.ReadUInt32BigEndian(header);
                var commandId = BinaryPrimitives.ReadUInt32BigEndian(header.AsSpan(4));
                var status = BinaryPrimitives.ReadUInt32BigEndian(header.AsSpan(8));
                var sequence = BinaryPrimitives.ReadUInt32BigEndian(header.AsSpan(12));
                var body = new byte[length - 16];
                await stream.ReadExactlyAsync(body);

                if ((commandId & ResponseBit) != 0)
                {
                    if (pending.TryGetValue(sequence, out var answer))
                        answer.TrySetResult((commandId, status, body));
                }
                else if (commandId == DeliverSm)
                {
                    var deliverSm = ReadDeliverSm(body, status, sequence);
                    Write(DeliverSm | ResponseBit, 0, sequence, [0]);
                    OnDeliverSm?.Invoke(this, new DeliverSmEventArgs(deliverSm));
                }
                else
                {
                    // enquire_link and unbind are acknowledged; anything else is refused.
                    Write(commandId is EnquireLink or Unbind ? commandId | ResponseBit : GenericNack,
                        commandId is EnquireLink or Unbind ? 0u : 0x00000003u, sequence, []);
                }
            }
        }
        catch (Exception e) when (e is EndOfStreamException or IOException or ObjectDisposedException)
        {
            foreach (var answer in pending.Values)
                answer.TrySetException(new IOException("The SMSC closed the connection.", e));
            if (bound)
                OnError?.Invoke(this, new CommonErrorEventArgs(e));
        }
        catch (Exception e)
        {
            OnError?.Invoke(this, new CommonErrorEventArgs(e));
        }
    }

    private static SmppDeliverSm ReadDeliverSm(byte[] body, uint status, uint sequence)
    {
        var offset = 0;
        ReadCString(body, ref offset); // service_type
        offset += 2;
        var source = ReadCString(body, ref offset);
        offset += 2;
        var destination = ReadCString(body, ref offset);
        offset += 3; // esm_class, protocol_id, priority_flag
        ReadCString(body, ref offset); // schedule_delivery_time
        ReadCString(body, ref offset); // validity_period
        offset += 4; // registered_delivery, replace_if_present_flag, data_coding, sm_default_msg_id
        offset += 1 + body[offset]; // sm_length, short_message

        string receiptedMessageId = null;
        while (offset + 4 <= body.Length)
        {
            var tag = BinaryPrimitives.ReadUInt16BigEndian(body.AsSpan(offset));
            var length = BinaryPrimitives.ReadUInt16BigEndian(body.AsSpan(offset + 2));
            if (tag == ReceiptedMessageIdTag)
                receiptedMessageId = Latin1.GetString(body, offset + 4, length).TrimEnd('\0');
            offset += 4 + length;
        }

        return new SmppDeliverSm
        {
            CommandStatus = (CommandStatus)status,
            SequenceNumber = sequence,
            SourceAddress = source,
            DestinationAddress = destination,
            ReceiptedMessageId = receiptedMessageId
        };
    }

    private static void WriteCString(Stream stream, string value)
    {
        stream.Write(Latin1.GetBytes(value ?? string.Empty));
        stream.WriteByte(0);
    }

    private static string ReadCString(byte[] buffer, ref int offset)
    {
        var end = Array.IndexOf(buffer, (byte)0, offset);
        if (end < 0)
            end = buffer.Length;
        var value = Latin1.GetString(buffer, offset, end - offset);
        offset = Math.Min(end + 1, buffer.Length);
        return value;
    }
}
