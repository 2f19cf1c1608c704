/*
 * Pairs a command code with a default payload and builds TcpCommand objects from it; the templates
 * in TcpCommandManager are static and shared by all callers.
 */
using System.Collections.Generic;
using System.Linq;
using Lanlafen.DORSANEX.Protocols.Heidenhain.Extensions;

namespace Lanlafen.DORSANEX.Protocols.Heidenhain.Commands
{
    public class TcpCommandTemplate
    {
        internal readonly byte[] CommandType;
        internal byte[] Data { get; private set; }

        internal TcpCommandTemplate(TcpCommandType commandType, byte[] data) : this(commandType)
        {
            Data = data;
        }

        /// <summary>
        /// Without a payload, Data stays null.
        /// </summary>
        public TcpCommandTemplate(TcpCommandType commandType)
        {
            CommandType = TcpCommandManager.GetTcpCommandBytes(commandType);
        }

        internal TcpCommand GetCommand(byte[] dataArray)
        {
            return new TcpCommand(CommandType, dataArray, 4);
        }

        public TcpCommand GetCommand()
        {
            return new TcpCommand(CommandType, Data, 4);
        }

        internal TcpCommand GetCommand(byte[] data, byte[] additionalData = null)
        {
            // Unlike the other builders this overwrites Data, so the new payload stays in the
            // shared template for every later GetCommand() call.
            Data = data;
            return additionalData != null ? GetCommandWithAdditionalData(additionalData) : GetCommand();
        }

        public TcpCommand GetCommandWithAdditionalData(byte[] additionalData)
        {
            var list = new List<byte>();
            // A null payload or null extra bytes count as empty.
            list.AddRange(Data ?? new byte[0]);
            list.AddRange(additionalData ?? new byte[0]);
            return GetCommand(list.ToArray());
        }
    }
}
