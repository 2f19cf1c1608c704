/*
 * Serves data access for the NCK variant. A PLC path names a variable type and an index, and
 * becomes a memory read at that type's base address plus the index. Access modes are set through
 * an RPC call. The constructor performs two TCP exchanges and throws unless both reply as
 * expected. EncodeMemoryData turns the raw bytes into typed values.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;



using Lanlafen.DORSANEX.Protocols.Heidenhain.Commands;
using Lanlafen.DORSANEX.Protocols.Heidenhain.Extensions;

namespace Lanlafen.DORSANEX.Protocols.Heidenhain
{
	internal class DataAccessNCK : DataAccessBase
	{

		private const String InterfaceName = "DataAccess";

		/// <summary>
		/// Resolved on each use, so it always follows the RPC client the machine currently holds.
		/// </summary>
		private Client.RpcClient rpcClient
		{
			get
			{
				return machineInProcess.ActiveRpcClient;
			}
		}

		internal DataAccessNCK(JHMachineInProcess machineInProcess)
			: base(machineInProcess)
		{
			TcpProtocolData receivedResult;
			short requestError;

			var result = machineInProcess.ActiveTcpClient.ProcessTcpRequestWithCheck(new TcpCommandTemplate(TcpCommandType.TCP_CMD_REQ_ALL_DATA).GetCommandWithAdditionalData(new byte[2] { 0, 7 }).AssembledData, out receivedResult, out requestError);

			// Both the check result and the following reply type must match, or construction
			// fails. The offsets are not parsed here; GetAddressOffset caches them later.
			if (result != Result.OK)
			{
				throw new HeidenhainExternalException(receivedResult);
			}

			receivedResult = machineInProcess.ActiveTcpClient.ProcessTcpRequest(
				new TcpCommandTemplate(TcpCommandType.TCP_CMD_MEMORY_OFFSET).GetCommand().AssembledData);
			if (receivedResult.DataType.EncodeTo(System.Text.Encoding.ASCII) != "S_PR")
			{
				throw new HeidenhainExternalException(receivedResult);
			}
		}

		/// <summary>
		/// The mode is recorded as granted only after an OK reply. If the call throws, the mode
		/// stays ungranted.
		/// </summary>
		public override void InternalSetAccessMode(DNC_ACCESS_MODE accessMode, string password)
		{

			var accessCode = CreateAccessCode(accessMode, password);

			RpcProtocolData remoteProcedureCallResult = rpcClient.InterfaceManager.ExecuteRpcCommand(InterfaceName, "SetAccessMode", accessCode);

			if (remoteProcedureCallResult.CheckResponseResult() != Result.OK)
				throw new HeidenhainExternalException(remoteProcedureCallResult.AssembledData, "Set data access exception!");

			dataAccessGrantedModes[accessMode] = true;

		}

		/// <summary>
		/// The payload is three zero bytes, one byte mapped from the mode, then the password as an
		/// RPC ASCII string. A mode with no mapping throws NotImplementedException.
		/// </summary>
		private Byte[] CreateAccessCode(DNC_ACCESS_MODE accessMode, String password)
		{
			Byte GetAccessCode()
			{
				switch ((Byte)accessMode)
				{
					case 2:
						return 0x06;
					case 4:
						return 0x01;
					case 5:
						return 0x02;
					case 7:
						return 0x04;
					case 8:
						return 0x08;
					case 15:
						return 0x0F;
					case 22:
						return 0x12;
					case 23:
						return 0x14;
					case 24:
						return 0x15;
					case 25:
						return 0x16;
					case 26:
						return 0x17;
					default:
						throw new NotImplementedException(String.Format("Unknown DataAccessMode: {0} for this type CNC: {1}", accessMode, machineInProcess.cncType));
				}
			}

			var access = new List<byte>(new byte[] { 0, 0, 0, GetAccessCode() });

			access.AddRange(rpcClient.CommandManager.GenerateAsciiRpcString(password));

			return access.ToArray();
		}

		/// <summary>
		/// The second-to-last part names the type (case-insensitive, and Enum.Parse rejects unknown
		/// names). The last part is the index. K returns the index itself without reading memory.
		/// An S index is scaled by the string length, so with length 20, string 3 starts 60 bytes
		/// past the S base.
		/// </summary>
		protected override IJHDataEntry ExecutePlcRequest(string bstrDataSelection)
		{
			var pathParts = bstrDataSelection.Split(new String[] { "\\" }, StringSplitOptions.RemoveEmptyEntries);
			var memoryType = (VariableType)Enum.Parse(typeof(VariableType), pathParts[pathParts.Length - 2], true);
			var memoryOffsetString = pathParts[pathParts.Length - 1];

			UInt32 memoryAddress = 0;
			if (!UInt32.TryParse(memoryOffsetString, out memoryAddress))
			{
				throw new ArgumentException("Invalid memory address: '" + pathParts[pathParts.Length - 1] + "'");
			}

			Byte dataLength = 0;
			switch (memoryType)
			{
				case VariableType.K:
					return CreateDataEntry(bstrDataSelection, Int32.Parse(bstrDataSelection.Split(new char[] { '\\' }, StringSplitOptions.RemoveEmptyEntries).Last()));
				case VariableType.M:
					dataLength = 1;
					break;
				case VariableType.B:
					dataLength = 1;
					break;
				case VariableType.W:
					dataLength = 2;
					break;
				case VariableType.D:
					dataLength = 4;
					break;
				case VariableType.S:
					dataLength = this.StringLength;
					memoryAddress *= dataLength;
					break;
				default:

					throw new ArgumentException("Invalid data type: '" + pathParts[0] + "'");
			}

			var dataBaseOffset = GetAddressOffset(memoryType);
			var memoryAddressWithOffset = dataBaseOffset + memoryAddress;


			var commandResult = ReadMemoryBytes(memoryAddressWithOffset, dataLength);

			return CreateDataEntry(bstrDataSelection, EncodeMemoryData(memoryType, commandResult.Data));
		}

		/// <summary>
		/// Scans addresses 0 to 300000 in 16-byte blocks, which is 18,751 requests. The send and
		/// the receive are separate calls. Any block that throws, or whose reply type is not S_MB,
		/// is skipped, so the list holds only readable blocks.
		/// </summary>
		public override List<DataModel> GetAllMemoryData()
		{
			Int32 endAdress = 300000;
			var batchSize = 16;

			List<DataModel> dataList = new List<DataModel>((Int32)(endAdress / batchSize));


			for (UInt32 adress = 0; adress <= endAdress; adress += (UInt32)batchSize)
			{
				try
				{

					var rawBytes = new List<byte>(ValueTypesExtensions.ToByteArray(adress));
					rawBytes.Add((Byte)batchSize);

					this.machineInProcess.ActiveTcpClient
						.SendToDevice(
							new TcpCommandTemplate(TcpCommandType.TCP_CMD_HM_RM)
							.GetCommandWithAdditionalData(rawBytes.ToArray()).AssembledData);

					TcpProtocolData storedMemoryData = machineInProcess.ActiveTcpClient.ReceiveFormattedProtocolData();

					if (storedMemoryData.DataType.EncodeTo(System.Text.Encoding.ASCII) != "S_MB")
					{
						throw new HeidenhainExternalException(storedMemoryData);
					}

					dataList.Add(new DataModel() { Address = adress, Data = storedMemoryData.Data });
				}
				catch { }
			}
			return dataList;
		}

		/// <summary>
		/// Drops the first four bytes and splits the rest into four-byte chunks. The first three
		/// chunks popped are discarded, and the remaining stack goes to the RPC string parser.
		/// </summary>
		protected String ParseStringData(Byte[] receivedData)
		{
			Stack<Byte[]> stackOfParts = receivedData.SubArray(4).ToSubArraysStack(4);
			for (int i = 0; i < 3; i++)
			{
				stackOfParts.Pop();
			}

			return rpcClient.InterfaceManager.ParseRpcStringByteStack(stackOfParts);
		}

		/// <summary>
		/// M is true only for 0xFF. W and D reverse their bytes before conversion. S removes zero
		/// bytes before UTF-8 decoding. T tests byte 19, so its data must be at least 20 bytes
		/// long.
		/// </summary>
		private Object EncodeMemoryData(VariableType dataType, Byte[] receivedData)
		{
			switch (dataType)
			{
				case VariableType.M:
					return receivedData[0] == 0xFFUL;
				case VariableType.B:
					return receivedData[0];
				case VariableType.W:
					return receivedData.Reverse().BitConvertTo<short>(false);
				case VariableType.D:
					return receivedData.Reverse().BitConvertTo<int>(false);
				case VariableType.S:
					return receivedData.Where(x => x != 0).ToArray().EncodeTo(System.Text.Encoding.UTF8);
				case VariableType.T:
					return receivedData[19] == 1;
				default:
					throw new ArgumentException(String.Format("Invalid data type: '{0}'", dataType));
			}
		}


	}
}
