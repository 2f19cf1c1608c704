/*
 * Reads values from a CNC control over TCP and returns them as data entries. GetDataEntry splits a
 * backslash path and dispatches on its first part: PLC goes to the subclass, CFG and MP go to a
 * configuration read, and ABS goes to a raw memory read. Memory reads pass through
 * ReceiveMemoryData, which accepts only S_MB or S_MC replies. One memory-offset request fills the
 * base address of every variable type and the string length, and these are cached. Subclasses
 * record the access modes they have been granted in a shared map.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using Lanlafen.DORSANEX.Protocols.Heidenhain.Commands;
using Lanlafen.DORSANEX.Protocols.Heidenhain.Extensions;

namespace Lanlafen.DORSANEX.Protocols.Heidenhain
{
	internal abstract class DataAccessBase : MachineInProcessChildBase
	{
		/// <summary>
		/// Base address per variable type, all filled at once by ParseDataOffset. W and D reuse the
		/// B value.
		/// </summary>
		private Dictionary<VariableType, uint> addressOffsets = new Dictionary<VariableType, uint>();
		/// <summary>
		/// String slot length taken from the offset reply. Zero means the offsets have not been
		/// read yet.
		/// </summary>
		private byte stringLength = 0;
		/// <summary>
		/// Modes a subclass has marked as granted. A missing key reads as not granted.
		/// </summary>
		protected Dictionary<DNC_ACCESS_MODE, bool> dataAccessGrantedModes = new Dictionary<DNC_ACCESS_MODE, bool>();
		public abstract void InternalSetAccessMode(DNC_ACCESS_MODE accessMode, string password);
		protected abstract IJHDataEntry ExecutePlcRequest(string bstrDataSelection);

		protected DataAccessBase(JHMachineInProcess machineInProcess)
			: base(DNC_INTERFACE_OBJECT.DNC_INTERFACE_JHDATAACCESS, machineInProcess) { }

		/// <summary>
		/// Any other reply type, including an error reply, is raised as an external exception that
		/// carries the reply.
		/// </summary>
		protected TcpProtocolData ReceiveMemoryData(Byte[] commandBytes)
		{
			TcpProtocolData receivedMemoryDataResponse = machineInProcess.ActiveTcpClient.ProcessTcpRequest(commandBytes);

			String receivedDataType = receivedMemoryDataResponse.DataType.EncodeTo(System.Text.Encoding.ASCII);
			if (receivedDataType != "S_MB" && receivedDataType != "S_MC")
			{
				throw new HeidenhainExternalException(receivedMemoryDataResponse);
			}


			return receivedMemoryDataResponse;
		}

		/// <summary>
		/// The payload is the address bytes followed by one length byte, so one call reads at most
		/// 255 bytes. The address is sent unchanged, so callers must add the type offset
		/// themselves.
		/// </summary>
		protected TcpProtocolData ReadMemoryBytes(uint address, Byte length)
		{
			var addressWithOffset = address;


			var readMemoryCommand = new TcpCommandTemplate(TcpCommandType.TCP_CMD_HM_RM);
			var listBytes = new List<byte>(addressWithOffset.ToByteArray());
			listBytes.Add(length);

			var command = readMemoryCommand.GetCommandWithAdditionalData(listBytes.ToArray());

			return ReceiveMemoryData(command.AssembledData);
		}

		/// <summary>
		/// On a cache miss this sends one offset request, caches every type and looks the key up
		/// again. A type that ParseDataOffset never fills therefore throws KeyNotFoundException.
		/// </summary>
		protected uint GetAddressOffset(VariableType variableType)
		{
			uint dataOffset = 0;
			if (addressOffsets.TryGetValue(variableType, out dataOffset))
			{
				return dataOffset;
			}

			TcpProtocolData receivedData = machineInProcess.ActiveTcpClient.ProcessTcpRequest(
				new TcpCommandTemplate(TcpCommandType.TCP_CMD_MEMORY_OFFSET).GetCommand().AssembledData);

			ParseDataOffset(receivedData.Data);

			return addressOffsets[variableType];
		}

		/// <summary>
		/// Reads fixed positions in the reply: bytes 0–3 for M, 40–43 for B, 48–51 for S, and byte
		/// 56 for the string length. The reply must therefore be at least 57 bytes long.
		/// </summary>
		private void ParseDataOffset(byte[] receivedOffsetData)
		{
			addressOffsets[VariableType.M] = receivedOffsetData.SubEnumerable(0, 4).BitConvertTo<uint>(false);
			addressOffsets[VariableType.B] = receivedOffsetData.SubEnumerable(40, 4).BitConvertTo<uint>(false);
			addressOffsets[VariableType.W] = addressOffsets[VariableType.B];
			addressOffsets[VariableType.D] = addressOffsets[VariableType.B];
			addressOffsets[VariableType.S] = receivedOffsetData.SubEnumerable(48, 4).BitConvertTo<uint>(false);
			stringLength = receivedOffsetData[56];
		}

		/// <summary>
		/// Builds a leaf entry with one property named Value. The entry name is the text after the
		/// last backslash, so PLC\M\5 gives 5.
		/// </summary>
		internal static IJHDataEntry CreateDataEntry(string dataSelection, object value)
		{
			var result = new IJHDataEntry(false, false, dataSelection, dataSelection.Split('\\').Last(), new IJHDataEntryList(0), new IJHDataEntryList(0), new IJHDataEntryPropertyList(1), new IJHDataEntryPropertyList(0));
			result.propertyList.Add(new IJHDataEntryProperty(result, false, true, "Value", 0, 1, value, value, ""));
			return result;
		}

		/// <summary>
		/// Empty segments are dropped, so a leading backslash does not produce an empty first part.
		/// </summary>
		protected Tuple<String, String[]> SplitDataSelectionRequest(String bstrDataSelection)
		{
			var pathParts = bstrDataSelection.Split(new Char[] { '\\' }, StringSplitOptions.RemoveEmptyEntries);

			return new Tuple<String, String[]>(pathParts[0], pathParts);
		}

		/// <summary>
		/// While the length is zero, reading this triggers the offset request, which fills the
		/// length as a side effect.
		/// </summary>
		public byte StringLength
		{
			get
			{
				if (stringLength == 0)
				{
					GetAddressOffset(VariableType.S);
				}
				return stringLength;
			}
		}

		protected bool IsDataAccessGranted(DNC_ACCESS_MODE accessMode)
		{
			bool dataAccessGranted;
			dataAccessGrantedModes.TryGetValue(accessMode, out dataAccessGranted);
			return dataAccessGranted;
		}

		public IJHDataEntry GetDataEntry(String dataSelection)
		{
			Tuple<String, String[]> dataSelectionResult = SplitDataSelectionRequest(dataSelection);

			String memoryType = dataSelectionResult.Item1;
			String[] pathParts = dataSelectionResult.Item2;

			// The type is matched case-insensitively. Only the configuration read also receives
			// the split parts.
			switch (memoryType.ToUpperInvariant())
			{
				case "PLC":
					return ExecutePlcRequest(dataSelection);
				case "CFG":
				case "MP":
					return ExecuteMcRequest(dataSelection, pathParts);
				case "ABS":
					return ExecuteAbsRequest(dataSelection);
				default:
					throw new Exception("Unknown memory type: '" + memoryType + "'");
			};
		}

		/// <summary>
		/// Works only on iTNC controls. The payload is four zero bytes, the ASCII path and a zero
		/// terminator. Tool 12 with index 3 reads TABLE\TOOL\T\12.3\field. T must be exactly the
		/// boxed type that ParsePropertyValue returns, because unboxing to any other type throws. A
		/// reply of four bytes or fewer yields default(T).
		/// </summary>
		public virtual T GetToolTableData<T>(int toolNumber, short toolIndex, string fieldName)
		{
			if (machineInProcess.cncType != DNC_CNC_TYPE.DNC_CNC_TYPE_ITNC)
			{
				throw new NotSupportedException();
			}

			String toolId = toolNumber.ToString();
			if (toolIndex > 0)
			{
				toolId += String.Format(".{0}", toolIndex);
			}

			var requestBytes = new List<byte>(new byte[4]);
			requestBytes.AddRange(StringExtensions.EncodeToASCIIByteArray("\\TABLE\\TOOL\\T\\" + toolId + "\\" + fieldName));
			requestBytes.AddRange(new byte[1]);

			TcpCommand toolDataCommand = new TcpCommandTemplate(TcpCommandType.TCP_CMD_GET_PLC_VAL).GetCommandWithAdditionalData(requestBytes.ToArray());

			TcpProtocolData toolDataResponse;
			short requestError;
			if (machineInProcess.ActiveTcpClient.ProcessTcpRequestWithCheck(toolDataCommand.AssembledData, out toolDataResponse, out requestError) == Result.ER)
			{
				throw new HeidenhainExternalException(toolDataCommand, toolDataResponse, String.Format("GetToolTableData error (code: {0})", requestError), null);
			}

			if (toolDataResponse.Data.Length > 4)
			{
				return (T)ParsePropertyValue(toolDataResponse.Data);
			}

			return default(T);
		}

		/// <summary>
		/// The first four bytes hold a type code and the value starts at byte 4. Codes 2, 3, 5, 11,
		/// 16 and 17 give short, int, double, bool, sbyte and byte respectively. Any other code
		/// decodes the rest as UTF-8 text.
		/// </summary>
		protected Object ParsePropertyValue(Byte[] data)
		{
			if (data.Length <= 4)
			{
				return null;
			}

			var valueType = data.BitConvertTo<int>(0, 4, false);
			switch (valueType)
			{
				case 2:
					return data.BitConvertTo<short>(4, false);
				case 3:
					return data.BitConvertTo<int>(4, false);
				case 5:
					return data.BitConvertTo<double>(4, true);
				case 11:
					return data.BitConvertTo<bool>(4, false);
				case 16:
					return data.BitConvertTo<sbyte>(4, false);
				case 17:
					return data[4];
				default:
					return data.EncodeTo(System.Text.Encoding.UTF8, 4);
			}
		}

		/// <summary>
		/// The last two parts are the address and a Byte count, so counts above 255 are rejected.
		/// The value is returned as a hex string, with no offset added.
		/// </summary>
		private IJHDataEntry ExecuteAbsRequest(String bstrDataSelection)
		{
			var pathParts = bstrDataSelection.Split(new String[] { "\\" }, StringSplitOptions.RemoveEmptyEntries);
			var memoryOffsetString = pathParts[pathParts.Length - 2];
			var memoryLeangh = pathParts[pathParts.Length - 1];

			UInt32 memoryAddress = 0;
			Byte dataLength = 0;
			if (!(UInt32.TryParse(memoryOffsetString, out memoryAddress) && Byte.TryParse(memoryLeangh, out dataLength)))
			{
				throw new ArgumentException("Invalid memory address: '" + pathParts[pathParts.Length - 1] + "'");
			}

			var hmRmCommandTemplate = new TcpCommandTemplate(TcpCommandType.TCP_CMD_HM_RM);

			var rawBytes = new List<byte>(ValueTypesExtensions.ToByteArray(memoryAddress));
			rawBytes.Add(dataLength);
			var hmRmCommand = hmRmCommandTemplate.GetCommandWithAdditionalData(rawBytes.ToArray());

			return CreateDataEntry(bstrDataSelection, ReceiveMemoryData(hmRmCommand.AssembledData).Data.ConvertToHexByteString());
		}

		public void SetAccessMode(DNC_ACCESS_MODE accessMode, string password)
		{
			InternalSetAccessMode(accessMode, password);
		}

		public virtual List<DataModel> GetAllMemoryData()
		{
			throw new NotSupportedException();
		}


		/// <summary>
		/// Requires exactly three parts, so CFG\A\B becomes the payload A.B plus a zero byte. The
		/// ASCII reply, with its zero bytes removed, is the value.
		/// </summary>
		protected IJHDataEntry ExecuteMcRequest(String bstrDataSelection, String[] pathParts)
		{
			if ((pathParts.Length != 3))
			{
				throw new Exception("Unknown request type: '" + bstrDataSelection + "'");
			}


			var mcReadCommandTemplate = new TcpCommandTemplate(TcpCommandType.TCP_CMD_MC_READ);
			var commandPayload = new List<byte>(StringExtensions.EncodeToASCIIByteArray(String.Join(".", pathParts, 1, 2)));
			commandPayload.Add((byte)0);


			TcpProtocolData receivedMemoryDataResponse = null;

			TcpCommand mcReadCommand = mcReadCommandTemplate.GetCommandWithAdditionalData(commandPayload.ToArray());
			try
			{
				receivedMemoryDataResponse = ReceiveMemoryData(mcReadCommand.AssembledData);

				return CreateDataEntry(bstrDataSelection, receivedMemoryDataResponse.Data.EncodeTo(System.Text.Encoding.ASCII).Replace("\0", ""));
			}
			catch (Exception e)
			{

				// Any failure is rewrapped with the command, the reply (or empty data if none
				// arrived) and the original exception as inner.
				throw new HeidenhainExternalException(mcReadCommand, receivedMemoryDataResponse ?? new TcpProtocolData(new List<byte>()), "", e);
			}



		}

		/// <summary>
		/// Reads the flags from the lowest to the highest address in 255-byte batches from the M
		/// base, and treats 0xFF as set. For addresses 10 and 300, the span is 291 bytes, so two
		/// batches read 510 bytes starting at base+10, and address 300 maps to index 290. The list
		/// must be non-empty and is sorted in place.
		/// </summary>
		internal void UpdateErrorVariables(List<ErrorByVariableFactory.PlcErrorInfo> variables)
		{
			variables.Sort((x, y) => x.Variable.Address.CompareTo(y.Variable.Address));

			var lastAddress = variables.Last().Variable.Address;
			var firstAddress = variables[0].Variable.Address;
			double batchCount = Math.Ceiling((lastAddress - firstAddress + 1) / 255d);
			uint startAddress = GetAddressOffset(VariableType.M) + firstAddress;

			var errorFlags = new List<bool>();
			for (uint batch = 0; batch < batchCount; batch++)
			{
				errorFlags.AddRange(ReadMemoryBytes(startAddress + batch * 255, 255).Data.Select(x => x == 0xFF));
			}

			foreach (var errorInfo in variables)
			{
				bool isActive = errorFlags[Convert.ToInt32(errorInfo.Variable.Address - firstAddress)];
				errorInfo.Variable.Value.propertyList[0].value = isActive;
				errorInfo.Variable.Value.propertyList[0].varValue = isActive;
			}
		}

	}
}
