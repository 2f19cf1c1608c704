/*
 * Reads iTNC PLC entries by name in three steps. First, a request with the ASCII name returns the
 * entry's layout. Second, a block read must reply T_FD. Third, one value request is sent per
 * property. The entry is built from the layout reply of the first step, not from the block reply.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;



using Lanlafen.DORSANEX.Protocols.Heidenhain.Commands;
using Lanlafen.DORSANEX.Protocols.Heidenhain.Extensions;

namespace Lanlafen.DORSANEX.Protocols.Heidenhain
{
	internal class DataAccessiTNC : DataAccessBase
	{
		public override void InternalSetAccessMode(DNC_ACCESS_MODE accessMode, string password)
		{
			// The mode is marked granted only if LogIn returns without throwing.
			LogIn(accessMode, password);
			dataAccessGrantedModes[accessMode] = true;
		}

		protected override IJHDataEntry ExecutePlcRequest(String bstrDataSelection)
		{
			TcpProtocolData readRequestProcessData;
			short readRequestError;


			var plMemoryReadCommandBase = new TcpCommandTemplate(TcpCommandType.TCP_CMD_REQ_PLC_MEM);
			var rawBytes = new List<byte>(bstrDataSelection.EncodeToASCIIByteArray());

			rawBytes.Add(0);


			TcpCommand plMemoryReadCommand = plMemoryReadCommandBase.GetCommandWithAdditionalData(rawBytes.ToArray());

			var processTcpRequestResult = machineInProcess.ActiveTcpClient.ProcessTcpRequestWithCheck(plMemoryReadCommand.AssembledData, out readRequestProcessData, out readRequestError);

			// On an error result the reply is thrown. Otherwise it is kept and parsed after the
			// block read.
			if (processTcpRequestResult == Result.ER)
			{
				throw new HeidenhainExternalException(readRequestProcessData);
			}

			TcpProtocolData receivedMemoryDataResponse =
				machineInProcess.ActiveTcpClient.ProcessTcpRequest(
					new TcpCommandTemplate(TcpCommandType.TCP_CMD_READ_PLC_MEM_BLOCK).GetCommand().AssembledData);

			String receivedMemoryDataType = receivedMemoryDataResponse.DataType.EncodeTo(System.Text.Encoding.ASCII);
			if (receivedMemoryDataType != "T_FD")
			{
				throw new HeidenhainExternalException(receivedMemoryDataResponse);
			}

			return ParsePlcDataEntry(readRequestProcessData, bstrDataSelection);
		}

		/// <summary>
		/// The data is consumed as four-byte chunks in pop order: child count, property count, one
		/// kind per property, one tag flag per property (1 means true), and the same number of
		/// ignored chunks. All remaining chunks are joined as ASCII and split on zero bytes into
		/// names. There must be at least as many names as properties.
		/// </summary>
		private IJHDataEntry ParsePlcDataEntry(TcpProtocolData receivedData, string bstrDataSelection)
		{
			Stack<byte[]> stackOfParts = receivedData.Data.ToSubArraysStack(4);

			var dataEntry = new IJHDataEntry(false, false, bstrDataSelection, bstrDataSelection.Split('\\').Last(), new IJHDataEntryList(stackOfParts.Pop().BitConvertTo<int>(false)), new IJHDataEntryList(0), new IJHDataEntryPropertyList(stackOfParts.Pop().BitConvertTo<int>(false)), new IJHDataEntryPropertyList(0));

			var pCount = dataEntry.propertyList.Capacity;


			var pKinds = new int[pCount];
			var pTags = new bool[pCount];


			for (int i = 0; i < pCount; i++)
			{
				pKinds[i] = stackOfParts.Pop().BitConvertTo<int>(false);
			}

			for (int i = 0; i < pCount; i++)
			{
				pTags[i] = stackOfParts.Pop().BitConvertTo<int>(false) == 1;
			}

			for (int i = 0; i < pCount; i++)
			{
				stackOfParts.Pop();
			}

			var stringBuilder = new StringBuilder();
			while (stackOfParts.Count > 0)
			{
				stringBuilder.Append(stackOfParts.Pop().EncodeTo(System.Text.Encoding.ASCII));
			}

			var pNames = stringBuilder.ToString().Split(new char[1], StringSplitOptions.RemoveEmptyEntries);

			for (int i = 0; i < pCount; i++)
			{
				// Each property costs one extra request to the control.
				var value = GetPropertyValue(pKinds[i], bstrDataSelection);
				var valueType = 1;
				dataEntry.propertyList.Add(new IJHDataEntryProperty(dataEntry, false, pTags[i], pNames[i], pKinds[i], valueType, value, value, 0));
				dataEntry.propertyList[i].kind = pKinds[i];
			}
			return dataEntry;
		}

		/// <summary>
		/// The payload is the four-byte kind, the ASCII entry name and two zero bytes. The reply is
		/// decoded by the shared ParsePropertyValue.
		/// </summary>
		private Object GetPropertyValue(int kind, String entryName)
		{
			var readBytes = new List<byte>(ValueTypesExtensions.ToByteArray(kind));
			readBytes.AddRange(StringExtensions.EncodeToASCIIByteArray(entryName));
			readBytes.AddRange(new byte[2]);

			TcpProtocolData receivedData = machineInProcess.ActiveTcpClient.ProcessTcpRequest(
				new TcpCommandTemplate(TcpCommandType.TCP_CMD_GET_PLC_VAL).GetCommandWithAdditionalData(readBytes.ToArray()).AssembledData);

			return ParsePropertyValue(receivedData.Data);
		}


		internal DataAccessiTNC(JHMachineInProcess machineInProcess)
			: base(machineInProcess) { }
	}
}
