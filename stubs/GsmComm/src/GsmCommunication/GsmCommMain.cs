// Stand-in for GsmComm: a GSM modem on a serial port, driven with AT commands in PDU mode.
using System.IO.Ports;
using System.Text;
using GsmComm.PduConverter;

namespace GsmComm.GsmCommunication;

public class GsmCommMain
{
    private const char CtrlZ = (char)0x1A;

    private readonly string portName;
    private readonly int baudRate;
    private readonly TimeSpan timeout;
    private SerialPort serialPort;

    public event EventHandler<MessageEventArgs> MessageSendComplete;

    public event EventHandler<MessageErrorEventArgs> MessageSendFailed;

    /// <summary>
    /// The timeout, in seconds, is how long the modem may take to answer one command.
    /// </summary>
    public GsmCommMain(string portName, int baudRate, int timeout)
    {
        this.portName = portName;
        this.baudRate = baudRate;
        this.timeout = TimeSpan.FromSeconds(timeout);
    }

    /// <summary>
    /// Opens the port and checks that a modem answers, then switches it to PDU mode.
    /// </summary>
    public void Open()
    {
        serialPort = new SerialPort(portName, baudRate) { NewLine = "\r\n", Encoding = Encoding.ASCII };
        serialPort.Open();
        Execute("AT\r", "OK");
        Execute("AT+CMGF=0\r", "OK");
    }

    public bool IsOpen() => serialPort?.IsOpen ?? false;

    public void Close()
    {
        serialPort?.Close();
        serialPort = null;
    }

    /// <summary>
    /// Sends each PDU with AT+CMGS; each outcome is raised as an event, and a failure also ends the
    /// call with its exception.
    /// </summary>
    public void SendMessages(OutgoingSmsPdu[] pdus)
    {
        foreach (var pdu in pdus)
        {
            try
            {
                var tpdu = pdu.ToTpdu();
                Execute($"AT+CMGS={tpdu.Length}\r", "> ");
                // "00": the SMSC stored in the modem is used.
                Execute("00" + Convert.ToHexString(tpdu) + CtrlZ, "OK");
                MessageSendComplete?.Invoke(this, new MessageEventArgs(pdu));
            }
            catch (Exception e)
            {
                MessageSendFailed?.Invoke(this, new MessageErrorEventArgs(pdu, e));
                throw;
            }
        }
    }

    /// <summary>
    /// Writes the command and reads until the expected answer; "ERROR" (also "+CMS ERROR: n") or
    /// silence past the timeout fails.
    /// </summary>
    private void Execute(string command, string expected)
    {
        if (serialPort is not { IsOpen: true })
            throw new InvalidOperationException("The port is not open.");

        serialPort.DiscardInBuffer();
        serialPort.Write(command);
        var answer = new StringBuilder();
        var deadline = DateTime.UtcNow + timeout;
        while (DateTime.UtcNow < deadline)
        {
            if (serialPort.BytesToRead > 0)
            {
                answer.Append(serialPort.ReadExisting());
                var text = answer.ToString();
                if (text.Contains(expected))
                    return;
                if (text.Contains("ERROR"))
                    throw new IOException($"The modem refused '{command.TrimEnd('\r', CtrlZ)}': {text.Trim()}");
            }
            else
            {
                Thread.Sleep(50);
            }
        }

        throw new TimeoutException($"The modem did not answer '{command.TrimEnd('\r', CtrlZ)}' in {timeout}.");
    }
}
