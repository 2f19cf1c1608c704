/*
 * Opens a TCP link to the device at construction, on port 19000 unless another is given, sends raw
 * requests and wraps each reply's bytes in a TcpProtocolData. The checked variants map the reply's
 * data type onto Result and, for ER replies, read a short error code from the payload.
 */
using System;
using System.Linq;
using System.Net;
using Lanlafen.DORSANEX.Protocols.Heidenhain.Commands;
using Lanlafen.DORSANEX.Protocols.Heidenhain.Extensions;

namespace Lanlafen.DORSANEX.Protocols.Heidenhain.Client
{
    public class TcpClient : ClientBase
    {
        internal TcpClient(IPAddress ipAddress, ushort port)
            : base(ipAddress, port)
        {
            Connect();
        }

        internal TcpClient(IPAddress ipAddress)
            : this(ipAddress, 19000)
        {
        }

        public TcpProtocolData ReceiveFormattedProtocolData()
        {
            return new TcpProtocolData(ReceiveRawDataFromDevice().ToList());
        }

        public TcpProtocolData ProcessTcpRequest(byte[] data)
        {
            SendToDevice(data);
            return new TcpProtocolData(ReceiveRawDataFromDevice().ToList());
        }

        public Result ProcessTcpRequestWithCheck(byte[] data, out TcpProtocolData receivedData, out short errorCode)
        {
            SendToDevice(data);
            return ReceiveAndCheckResult(out receivedData, out errorCode);
        }

        public Result ReceiveAndCheckResult(out TcpProtocolData receivedData, out short errorCode)
        {
            receivedData = ReceiveFormattedProtocolData();
            Result result;
            // The data type is encoded as two ASCII characters and parsed by member name; text
            // that TryParse rejects becomes Undefined.
            if (!Enum.TryParse(receivedData.DataType.EncodeTo(System.Text.Encoding.ASCII, 2), out result))
                result = Result.Undefined;

            // A code is read only for ER replies with at least two payload bytes; every other case
            // yields 0.
            errorCode = result == Result.ER && receivedData.Data.Length > 1 ? receivedData.Data.BitConvertTo<short>(false) : (short)0;
            return result;
        }
    }
}
