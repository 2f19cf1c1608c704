/*
 * An RPC client that connects on construction and runs a fixed handshake before it can be used. It
 * starts a descending message counter from two fixed bytes plus two random ones. Every read of
 * MessageID hands out the current value and lowers the counter by one. Responses can be read with
 * or without a check that they carry the expected message identifier.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using Lanlafen.DORSANEX.Protocols.Heidenhain.Commands;
using Lanlafen.DORSANEX.Protocols.Heidenhain.Extensions;

namespace Lanlafen.DORSANEX.Protocols.Heidenhain.Client
{
    public class RpcClient : ClientBase
    {
        internal readonly RpcInterfaceManager InterfaceManager;

        internal uint CurrentMessageID { get; private set; }

        /// <summary>
        /// Post-decrement: with CurrentMessageID at 1000 this yields the bytes of 1000 and leaves
        /// 999, so each read consumes one identifier.
        /// </summary>
        internal byte[] MessageID => CurrentMessageID--.ToByteArray().Reverse().ToArray();

        internal RpcCommandManager CommandManager { get; }

        internal readonly RpcCommands Commands = new RpcCommands();
        internal readonly RpcResponses Responses = new RpcResponses();

        internal RpcClient(IPAddress ipAddress, ushort port = 19003) : base(ipAddress, port)
        {
            // Both managers must exist before Connect, which builds the handshake commands through
            // CommandManager.
            CommandManager = new RpcCommandManager(this);
            InterfaceManager = new RpcInterfaceManager(this);
            var messageID = GetInitialMessageID();
            // List<byte>.Reverse reverses the four bytes in place before they are converted.
            messageID.Reverse();
            CurrentMessageID = messageID.BitConvertTo<uint>(false);
            Connect();
        }

        private List<byte> GetInitialMessageID()
        {
            var messageID = new List<byte> { 94, 195 };
            messageID.AddRange(GenerateSessionID());
            return messageID;
        }

        private byte[] GenerateSessionID()
        {
            var sessionID = new byte[2];
            // Seeded with the current millisecond, so the seed is 0 to 999; each byte is drawn
            // from 40 to 254.
            var random = new Random(DateTime.Now.Millisecond);
            sessionID[0] = Convert.ToByte(random.Next(40, 255).ToString());
            sessionID[1] = Convert.ToByte(random.Next(40, 255).ToString());
            return sessionID;
        }

        protected override void Connect()
        {
            base.Connect();

            // Responses.RpcConnect needs an entry at each index used by Commands.RpcConnect. A
            // reply matching neither that entry nor RpcSuccess disposes the client and throws, so
            // construction fails.
            for (var i = 0; i < Commands.RpcConnect.Count; i++) {
                var command = Commands.RpcConnect[i];
                var bla = CommandManager.GetCommand(command, null, 4);
                SendToDevice(bla.AssembledData);
                var protocolData = ReceiveFormattedProtocolData();
                if (!protocolData.Data.SequenceEqual(Responses.RpcConnect[i]) &&
                    !protocolData.Data.SequenceEqual(Responses.RpcSuccess)) {
                    Dispose();
                    throw new HeidenhainExternalException(protocolData.AssembledData, "RPC connection error: Unexpected response!");
                }
            }
        }

        #region internal Methods

        internal RpcProtocolData ReceiveFormattedProtocolData()
        {
            return new RpcProtocolData(ReceiveRawDataFromDevice());
        }

        internal RpcProtocolData ReceiveFormattedProtocolData(uint messageId)
        {
            var protocolData = new RpcProtocolData(ReceiveRawDataFromDevice());
            if (protocolData.MessageId != messageId)
                throw new HeidenhainExternalException(protocolData.AssembledData,
                    $"Wrong answer received! Sent message identifier {messageId} is not equal received message identifier {protocolData.MessageId}.");
            return protocolData;
        }

        #endregion
    }
}
