/*
 * Keeps static lookup tables for a TCP command protocol: four-character command codes by
 * TcpCommandType, login names by A_LG_CommandData, and a template of command code plus default
 * payload for each TcpMethod. All three are filled once in the static constructor. The GetCommand
 * methods look up a template and build a TcpCommand from its payload, from a replacement payload,
 * or from the payload with extra bytes appended. GetLoginCommand builds a login payload from a
 * name, an optional access mode and password, and zero terminators.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Lanlafen.DORSANEX.Protocols.Heidenhain.Extensions;

namespace Lanlafen.DORSANEX.Protocols.Heidenhain.Commands
{
    public static class TcpCommandManager
    {   
        /// <summary>
        /// Templates by TcpMethod; only the methods added in the static constructor can be looked
        /// up, and any other method throws KeyNotFoundException.
        /// </summary>
        private static readonly Dictionary<TcpMethod, TcpCommandTemplate> items;
        private static readonly Dictionary<A_LG_CommandData, byte[]> loginCommandDictionary;
        private static readonly Dictionary<TcpCommandType, byte[]> tcpCommandDictionary;

        static TcpCommandManager()
        {
            items = new Dictionary<TcpMethod, TcpCommandTemplate>();
            loginCommandDictionary = new Dictionary<A_LG_CommandData, byte[]>();
            tcpCommandDictionary = new Dictionary<TcpCommandType, byte[]>();
            // The code table must be filled before any template is created, because each
            // TcpCommandTemplate constructor looks its code up through GetTcpCommandBytes.
            // Reversing the order would throw inside the static constructor.
            InitializeLoginCommandDictionary();
            InitializeTcpCommandDictionary();

            // Dictionary.Add throws on a repeated key, so adding a TcpMethod twice fails the
            // static constructor and every later use of the class throws
            // TypeInitializationException. CloseConnection carries 24 zero bytes.
            items.Add(TcpMethod.CloseConnection, new TcpCommandTemplate(TcpCommandType.C_ST, new byte[24]));
            // Every R_RI template here carries two payload bytes, a 0 followed by a number, and
            // the templates differ only in that second byte.
            items.Add(TcpMethod.NcReset, new TcpCommandTemplate(TcpCommandType.R_RI, new byte[] { 0, 22 }));
            items.Add(TcpMethod.NcSoftKey, new TcpCommandTemplate(TcpCommandType.R_CI, new byte[] { 0, 0, 0, 2 }));
            items.Add(TcpMethod.NcOperatingMode, new TcpCommandTemplate(TcpCommandType.R_RI, new byte[] { 0, 23 }));
            items.Add(TcpMethod.PlcOperation, new TcpCommandTemplate(TcpCommandType.R_RI, new byte[] { 0, 24 }));
            items.Add(TcpMethod.NcStatus, new TcpCommandTemplate(TcpCommandType.R_RI, new byte[] { 0, 25 }));
            items.Add(TcpMethod.NcProgramToRun, new TcpCommandTemplate(TcpCommandType.R_RI, new byte[] { 0, 26 }));
            items.Add(TcpMethod.NcProgramCurrentLine, new TcpCommandTemplate(TcpCommandType.R_RI, new byte[] { 0, 51 }));
            items.Add(TcpMethod.RpcLogin, new TcpCommandTemplate(TcpCommandType.X_NC, new byte[] { 78, 0x01 }));
            items.Add(TcpMethod.RpcRunCommand, new TcpCommandTemplate(TcpCommandType.X_NC, new byte[] { 79, 0x14 }));
            items.Add(TcpMethod.RpcUndocRunCommand, new TcpCommandTemplate(TcpCommandType.X_NC, new byte[] { 79, 0x15 }));
            items.Add(TcpMethod.RpcSqlRunCommand, new TcpCommandTemplate(TcpCommandType.X_NC, new byte[] { 79, 0x16 }));
            items.Add(TcpMethod.NcBreakpoint, new TcpCommandTemplate(TcpCommandType.R_RI, new byte[] { 0, 20 }));
            items.Add(TcpMethod.SimulationMode, new TcpCommandTemplate(TcpCommandType.R_RI, new byte[] { 0, 20 }));
            // The payload is 0x00, 0x0C, the 14 bytes of SCREENDUMP.BMP from
            // EncodeToASCIIByteArray and a trailing 0, for 17 bytes in all.
            var list = new List<byte>() { 0x00, 0x0C };
            list.AddRange("SCREENDUMP.BMP".EncodeToASCIIByteArray());
            list.Add(0);
            items.Add(TcpMethod.TakeScreenshot, new TcpCommandTemplate(TcpCommandType.C_CC, list.ToArray()));
            items.Add(TcpMethod.RpcLogout, new TcpCommandTemplate(TcpCommandType.X_NC, new byte[] { 78, 0 }));
            items.Add(TcpMethod.Version, new TcpCommandTemplate(TcpCommandType.R_IN, new byte[] { 0, 0 }));
            items.Add(TcpMethod.NcSoftwareNumber, new TcpCommandTemplate(TcpCommandType.R_RI, new byte[] { 0, 27 }));
            items.Add(TcpMethod.NcFamilyId, new TcpCommandTemplate(TcpCommandType.R_RI, new byte[] { 0, 28 }));
            // Created without a payload, so Data is null. GetCommand passes that null to
            // TcpCommand, while GetCommandWithAdditionalData treats it as empty and sends only the
            // added bytes.
            items.Add(TcpMethod.DncGetFile, new TcpCommandTemplate(TcpCommandType.C_CC));
            items.Add(TcpMethod.NcServerType, new TcpCommandTemplate(TcpCommandType.R_RI, new byte[] { 0, 30 }));
            items.Add(TcpMethod.NcServerBuildDate, new TcpCommandTemplate(TcpCommandType.R_RI, new byte[] { 0, 31 }));
            items.Add(TcpMethod.NcPgmState, new TcpCommandTemplate(TcpCommandType.R_RI, new byte[] { 0, 32 }));
            items.Add(TcpMethod.NcLoopedPgmActiveReason, new TcpCommandTemplate(TcpCommandType.R_RI, new byte[] { 0, 33 }));
            items.Add(TcpMethod.RequestControl, new TcpCommandTemplate(TcpCommandType.R_VR, new byte[] { 5 }));
            items.Add(TcpMethod.CloseConnectionNoResponseNeeded, new TcpCommandTemplate(TcpCommandType.R_VR));
            items.Add(TcpMethod.NcSwitchBlockAndGetState, new TcpCommandTemplate(TcpCommandType.R_IN, new byte[] { 0, 2 }));
        }

        private static void InitializeLoginCommandDictionary()
        {
            // Each login type maps to its own name as encoded by EncodeToASCIIByteArray;
            // GetLoginCommand copies these arrays before adding to them.
            loginCommandDictionary[A_LG_CommandData.DATA] = "DATA".EncodeToASCIIByteArray();
            loginCommandDictionary[A_LG_CommandData.DIAGNOSTICS] = "DIAGNOSTICS".EncodeToASCIIByteArray();
            loginCommandDictionary[A_LG_CommandData.DNC] = "DNC".EncodeToASCIIByteArray();
            loginCommandDictionary[A_LG_CommandData.INSPECT] = "INSPECT".EncodeToASCIIByteArray();
            loginCommandDictionary[A_LG_CommandData.STREAMAXES] = "STREAMAXES".EncodeToASCIIByteArray();
            loginCommandDictionary[A_LG_CommandData.PLCDEBUG] = "PLCDEBUG".EncodeToASCIIByteArray();
            loginCommandDictionary[A_LG_CommandData.FILE] = "FILE".EncodeToASCIIByteArray();
            loginCommandDictionary[A_LG_CommandData.FILEPLC] = "FILEPLC".EncodeToASCIIByteArray();
        }

        private static void InitializeTcpCommandDictionary()
        {
            // Each TcpCommandType listed here maps to the bytes of its four-character code. A type
            // left out has no code, and any template or lookup using it throws
            // KeyNotFoundException.
            tcpCommandDictionary[TcpCommandType.A_LG] = "A_LG".EncodeToASCIIByteArray();
            tcpCommandDictionary[TcpCommandType.A_LO] = "A_LO".EncodeToASCIIByteArray();
            tcpCommandDictionary[TcpCommandType.C_CC] = "C_CC".EncodeToASCIIByteArray();
            tcpCommandDictionary[TcpCommandType.C_DC] = "C_DC".EncodeToASCIIByteArray();
            tcpCommandDictionary[TcpCommandType.C_EV] = "C_EV".EncodeToASCIIByteArray();
            tcpCommandDictionary[TcpCommandType.C_FD] = "C_FD".EncodeToASCIIByteArray();
            tcpCommandDictionary[TcpCommandType.C_FL] = "C_FL".EncodeToASCIIByteArray();
            tcpCommandDictionary[TcpCommandType.C_ST] = "C_ST".EncodeToASCIIByteArray();
            tcpCommandDictionary[TcpCommandType.M_CC] = "M_CC".EncodeToASCIIByteArray();
            tcpCommandDictionary[TcpCommandType.P_PR] = "P_PR".EncodeToASCIIByteArray();
            tcpCommandDictionary[TcpCommandType.R_CI] = "R_CI".EncodeToASCIIByteArray();
            tcpCommandDictionary[TcpCommandType.R_DI] = "R_DI".EncodeToASCIIByteArray();
            tcpCommandDictionary[TcpCommandType.R_DR] = "R_DR".EncodeToASCIIByteArray();
            tcpCommandDictionary[TcpCommandType.R_DT] = "R_DT".EncodeToASCIIByteArray();
            tcpCommandDictionary[TcpCommandType.R_DE] = "R_DE".EncodeToASCIIByteArray();
            tcpCommandDictionary[TcpCommandType.R_DP] = "R_DP".EncodeToASCIIByteArray();
            tcpCommandDictionary[TcpCommandType.R_FL] = "R_FL".EncodeToASCIIByteArray();
            tcpCommandDictionary[TcpCommandType.R_LB] = "R_LB".EncodeToASCIIByteArray();
            tcpCommandDictionary[TcpCommandType.R_IN] = "R_IN".EncodeToASCIIByteArray();
            tcpCommandDictionary[TcpCommandType.R_RI] = "R_RI".EncodeToASCIIByteArray();
            tcpCommandDictionary[TcpCommandType.R_PR] = "R_PR".EncodeToASCIIByteArray();
            tcpCommandDictionary[TcpCommandType.R_MB] = "R_MB".EncodeToASCIIByteArray();
            tcpCommandDictionary[TcpCommandType.R_MC] = "R_MC".EncodeToASCIIByteArray();
            tcpCommandDictionary[TcpCommandType.R_VR] = "R_VR".EncodeToASCIIByteArray();
            tcpCommandDictionary[TcpCommandType.S_DR] = "S_DR".EncodeToASCIIByteArray();
            tcpCommandDictionary[TcpCommandType.S_FL] = "S_FL".EncodeToASCIIByteArray();
            tcpCommandDictionary[TcpCommandType.S_LB] = "S_LB".EncodeToASCIIByteArray();
            tcpCommandDictionary[TcpCommandType.S_DI] = "S_DI".EncodeToASCIIByteArray();
            tcpCommandDictionary[TcpCommandType.T_FD] = "T_FD".EncodeToASCIIByteArray();
            tcpCommandDictionary[TcpCommandType.T_OK] = "T_OK".EncodeToASCIIByteArray();
            tcpCommandDictionary[TcpCommandType.T_ER] = "T_ER".EncodeToASCIIByteArray();
            tcpCommandDictionary[TcpCommandType.X_NC] = "X_NC".EncodeToASCIIByteArray();
            tcpCommandDictionary[TcpCommandType.X_LO] = "X_LO".EncodeToASCIIByteArray();
        }

        public static byte[] GetTcpCommandBytes(TcpCommandType command)
        {
            // Returns the stored array itself, not a copy, so every template of the same type
            // holds the same array.
            return tcpCommandDictionary[command];
        }

        #region Internal Methods

        internal static TcpCommand GetCommand(TcpMethod methodName)
        {
            // Uses the template's own payload; an unregistered method throws KeyNotFoundException.
            return items[methodName].GetCommand();
        }

        internal static TcpCommand GetCommand(TcpMethod methodName, byte[] data)
        {
            // Overload resolution picks the template's GetCommand(byte[]) over the overload with
            // an optional second parameter. So data replaces the payload for this command only,
            // and the shared template is left unchanged.
            return items[methodName].GetCommand(data);
        }

        internal static TcpCommand GetCommandWithoutData(TcpMethod methodName)
        {
            // A null literal resolves the same way, giving a command with null data whatever the
            // template's payload is.
            return items[methodName].GetCommand(null);
        }

        internal static TcpCommand GetCommandWithAdditionalData(TcpMethod methodName, params byte[] additionalData)
        {
            // Appends additionalData after the template payload without changing it: NcReset with
            // 1 gives 0, 22, 1.
            return items[methodName].GetCommandWithAdditionalData(additionalData);
        }

        internal static TcpCommand GetLoginCommand(TcpCommandType logCommand, A_LG_CommandData loginType,
                            DNC_ACCESS_MODE accessMode = DNC_ACCESS_MODE.DNC_ACCESS_MODE_NONE,
                            string accessPassword = null)
        {
            // new List copies the stored bytes, so appending below leaves loginCommandDictionary
            // unchanged; an unknown loginType throws KeyNotFoundException.
            var list = new List<byte>((byte[])loginCommandDictionary[loginType]);
            // Mode and password are added only together: a mode with a null password, or a
            // password with mode NONE, sends just the name.
            if (accessMode != DNC_ACCESS_MODE.DNC_ACCESS_MODE_NONE && accessPassword != null)
            {
                // A member named DNC_ACCESS_MODE_X contributes the text X, followed by a 0
                // separator and the password.
                list.AddRange(accessMode.ToString().Replace("DNC_ACCESS_MODE_", "").EncodeToASCIIByteArray());
                list.Add(0);
                list.AddRange(accessPassword.EncodeToASCIIByteArray());
            }
            // The closing 0 ends every login payload: FILE with no mode gives the four name bytes
            // plus 0, five bytes.
            list.Add(0);

            // logCommand picks the command code, so the same payload builder serves whichever
            // TcpCommandType is passed in.
            return new TcpCommand(GetTcpCommandBytes(logCommand), list.ToArray(), 4);
        }
        #endregion
    }
}
