/*
 * Builds exception messages for unexpected DNC replies. Each non-string constructor first renders
 * its input as tab-indented lines: the command type passes through EncodeTo with ASCII, and the
 * bytes pass through ConvertToHexByteString. It then chains to the string constructor, which
 * places that text after the caller's message, a newline and "DNC sent an unexpected response:".
 */
using System;
using System.Text;
using Lanlafen.DORSANEX.Protocols.Heidenhain.Commands;
using Lanlafen.DORSANEX.Protocols.Heidenhain.Extensions;

namespace Lanlafen.DORSANEX.Protocols.Heidenhain
{
    public class HeidenhainExternalException : Exception
    {
        private static string DescribeProtocolData(TcpProtocolData data) =>
            $"\n\t\tresponseCommand: '{data.DataType.EncodeTo(Encoding.ASCII, 0)}'" +
            $"\n\t\tresponseData: '{data.AssembledData.ConvertToHexByteString()}'";

        private static string DescribeRequestData(TcpProtocolData data) =>
            $"\n\t\trequestCommand: '{data.DataType.EncodeTo(Encoding.ASCII, 0)}'" +
            $"\n\t\trequestData: '{data.AssembledData.ConvertToHexByteString()}'";

        private static string DescribeData(byte[] responseData) =>
            $"\n\t\tresponseData: '{responseData.ConvertToHexByteString()}'";

        /// <summary>
        /// With the default empty message, the text starts with a bare newline before the DNC
        /// sentence.
        /// </summary>
        public HeidenhainExternalException(string response, string message = "", Exception innerException = null)
            : base($"{message}\nDNC sent an unexpected response: '{response}'", innerException)
        {
        }

        public HeidenhainExternalException(TcpProtocolData responseData, string message = "",
            Exception innerException = null)
            : this(DescribeProtocolData(responseData), message, innerException)
        {
        }

        /// <summary>
        /// The request lines are written before the response lines, so the message reads
        /// requestCommand, requestData, responseCommand, responseData.
        /// </summary>
        public HeidenhainExternalException(TcpProtocolData requestData, TcpProtocolData responseData,
            string message = "", Exception innerException = null)
            : this(DescribeRequestData(requestData) + DescribeProtocolData(responseData), message,
                innerException)
        {
        }

        public HeidenhainExternalException(byte[] responseData, string message = "",
            Exception innerException = null)
            : this(DescribeData(responseData), message, innerException)
        {
        }
    }
}
