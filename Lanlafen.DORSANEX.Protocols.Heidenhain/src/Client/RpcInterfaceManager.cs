/*
 * Runs named RPC commands grouped by interface. It logs in to an interface the first time one of
 * its commands is used and remembers which interfaces are logged in. Every request captures the
 * client's current message identifier, sends the built command and accepts only a response with
 * that identifier. It also turns stacks of byte arrays from responses into strings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Lanlafen.DORSANEX.Protocols.Heidenhain.Commands;
using Lanlafen.DORSANEX.Protocols.Heidenhain.Extensions;

namespace Lanlafen.DORSANEX.Protocols.Heidenhain.Client
{
    internal class RpcInterfaceManager
    {
        private RpcClient client { get; }

        /// <summary>
        /// Names of interfaces whose login succeeded; an interface with no RpcLogin entry is never
        /// added.
        /// </summary>
        private List<string> loggedInInterfaces;

        internal RpcInterfaceManager(RpcClient client)
        {
            this.client = client;
            loggedInInterfaces = new List<string>();
        }

        internal RpcProtocolData ExecuteRpcCommand(string interfaceName, string commandName, byte[] commandData = null)
        {
            // Interfaces without an RpcLogin entry send no login and are checked again on each
            // call.
            if (!loggedInInterfaces.Contains(interfaceName))
                LogInToInterface(interfaceName);
            var commandSet = GetCommandSet(interfaceName);
            // An unknown interface throws ArgumentOutOfRangeException from GetCommandSet, and an
            // unknown command name throws KeyNotFoundException.
            return RequestWithIdVerification(commandSet[commandName], commandData);
        }

        internal void LogOutFromInterface(string interfaceName)
        {
            if (!loggedInInterfaces.Contains(interfaceName) || !client.Commands.RpcLogin.ContainsKey(interfaceName))
                return;
            var loginCommandSet = client.Commands.RpcLogout;
            var loginCommand = client.Commands.RpcLogoutCommand;
            var response = RequestWithIdVerification(loginCommand, loginCommandSet[interfaceName]);
            // On failure the name stays in the list, so the interface still counts as logged in.
            if (response.CheckResponseResult() != RpcCommandExecutionResult.RPC_NET_RUN_RESULT_SUCCESSFUL)
                throw new HeidenhainExternalException(response.AssembledData, $"{interfaceName} RPC logout error!");
            loggedInInterfaces.Remove(interfaceName);
        }

        internal string ParseRpcStringByteStack(Stack<byte[]> stackByteString)
        {
            // The first element is the character count, and each of the next count elements
            // becomes one character; too few elements make Pop throw InvalidOperationException.
            // The result passes through ReplaceNonPrintableSymbols with '|'.
            var length = stackByteString.Pop().BitConvertTo<int>(false);
            var value = new StringBuilder();
            for (var i = 0; i < length; i++) {
                value.Append(stackByteString.Pop().BitConvertTo<char>(false));
            }
            return value.ReplaceNonPrintableSymbols('|').ToString();
        }

        internal List<string> ParseRpcStrings(Stack<byte[]> stackByteString, byte[] delimiter)
        {
            var value = new StringBuilder();
            var values = new List<string>();

            // Splits the whole stack at elements equal to delimiter. Elements a, b, D, c with D as
            // the delimiter give "ab" and "c". An empty stack gives one empty string, and a
            // trailing delimiter gives a final empty string.
            while (stackByteString.Count > 0) {
                if (stackByteString.Peek().SequenceEqual(delimiter)) {
                    stackByteString.Pop();
                    values.Add(value.ToString());
                    value.Clear();
                }
                else {
                    value.Append(stackByteString.Pop().BitConvertTo<char>(false));
                }
            }
            values.Add(value.ToString());
            return values;
        }

        private void LogInToInterface(string interfaceName)
        {
            if (loggedInInterfaces.Contains(interfaceName) || !client.Commands.RpcLogin.ContainsKey(interfaceName))
                return;
            var loginCommandSet = client.Commands.RpcLogin;
            var loginCommand = client.Commands.RpcLoginCommand;
            var response = RequestWithIdVerification(loginCommand, loginCommandSet[interfaceName]);
            if (response.CheckResponseResult() != RpcCommandExecutionResult.RPC_NET_RUN_RESULT_SUCCESSFUL)
                throw new HeidenhainExternalException(response.AssembledData, $"{interfaceName} RPC login error!");
            loggedInInterfaces.Add(interfaceName);
        }

        internal void ReLogInToInterface(string interfaceName)
        {
            // If the interface was not logged in, the logout returns early and only the login
            // runs.
            LogOutFromInterface(interfaceName);
            LogInToInterface(interfaceName);
        }

        private Dictionary<string, byte[]> GetCommandSet(string interfaceName)
        {
            switch (interfaceName) {
                case "Automatic": return client.Commands.RpcAutomatic;
                case "Error": return client.Commands.RpcError;
                case "ProcessData": return client.Commands.RpcProcessData;
                case "Version": return client.Commands.RpcVersion;
                case "DataAccess": return client.Commands.RpcDataAccess;
                default:
                    throw new ArgumentOutOfRangeException(nameof(interfaceName),
                        $"Interface named '{interfaceName}' could not be found!");
            }
        }

        private RpcProtocolData RequestWithIdVerification(byte[] commandType, byte[] commandData)
        {
            // Captured before the command is built; the response must carry this value or
            // ReceiveFormattedProtocolData throws.
            var messageId = client.CurrentMessageID;
            var command = client.CommandManager.GetCommand(commandType, commandData, 4).AssembledData;
            client.SendToDevice(command);
            return client.ReceiveFormattedProtocolData(messageId);
        }
    }
}
