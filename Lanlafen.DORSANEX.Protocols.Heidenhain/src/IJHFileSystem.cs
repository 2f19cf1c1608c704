using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Lanlafen.DORSANEX.Protocols.Heidenhain.Client;
using Lanlafen.DORSANEX.Protocols.Heidenhain.Commands;
using Lanlafen.DORSANEX.Protocols.Heidenhain.Extensions;

namespace Lanlafen.DORSANEX.Protocols.Heidenhain
{
  /// <summary>
  /// Wraps file-system commands on the control; header state is kept in fields, so one instance
  /// must not run two transfers at once.
  /// </summary>
  public class IJHFileSystem : MachineInProcessChildBase
  {
    /// <summary>
    /// Every reply header is 8 bytes: a 4-byte big-endian data size, then a 4-byte response code.
    /// </summary>
    private const byte headerLength = 8;
    private readonly byte[] dataSizeBytes = new byte[4];
    private readonly byte[] responseCodeBytes = new byte[4];
    /// <summary>
    /// Caches only options that were enabled; a failed check throws instead of storing false.
    /// </summary>
    private readonly Dictionary<byte, bool> optionStates = new Dictionary<byte, bool>();

    /// <summary>
    /// Fills the shared size and code fields that ReadDataFromSocket reads next, so these two calls
    /// must run in pairs and in this order.
    /// </summary>
    private void ReadHeaderFromSocket(System.Net.Sockets.Socket socket)
    {
      var headerData = SocketReceive(socket, headerLength);

      for(var i = 0; i < 4; i++) {
        dataSizeBytes[i] = headerData[i];
        responseCodeBytes[i] = headerData[i + 4];
      }
    }

    private byte[] ReadDataFromSocket(System.Net.Sockets.Socket socket)
    {
      // The size arrives big-endian; reversing in place means this method must be called at most
      // once per header, or a second call reads the bytes reversed back.
      if(BitConverter.IsLittleEndian) {
        Array.Reverse(dataSizeBytes);
      }
      var dataSize = BitConverter.ToInt32(dataSizeBytes, 0);
      // A size whose top bit is set comes out negative here and is refused before any allocation.
      if(dataSize < 0)
        throw new HeidenhainExternalException(responseCodeBytes, $"Invalid data size received: {dataSize}");
      return SocketReceive(socket, dataSize);
    }

    /// <summary>
    /// Reads exactly dataSize bytes, since one Receive may return fewer; a size of zero returns an
    /// empty array without touching the socket.
    /// </summary>
    private byte[] SocketReceive(System.Net.Sockets.Socket socket, int dataSize)
    {
      using(var dataStream = new MemoryStream())
      {
        // Caps the receive buffer at 8192 bytes, so a large size does not allocate a large buffer
        // up front.
        var buffer = new byte[Math.Min(dataSize, 8192)];
        var bytesReceived = 0;
        while(bytesReceived < dataSize)
        {
          var count = socket.Receive(buffer, 0, Math.Min(buffer.Length, dataSize - bytesReceived), System.Net.Sockets.SocketFlags.None);
          // Receive returning 0 means the peer closed the connection; without this check the loop
          // would never end.
          if(count == 0)
            throw new EndOfStreamException($"Connection closed after {bytesReceived} of {dataSize} bytes.");
          dataStream.Write(buffer, 0, count);
          bytesReceived += count;
        }

        return dataStream.ToArray();
      }
    }

    /// <summary>
    /// Gets the free disk space of the NC.
    /// </summary>
    /// <param name="bstrPath">The fully qualified path for a specific logical drive on the NC.</param>
    /// <param name="pdFreeSpace">Accepts the free bytes of the logical drive.</param>
    /// <param name="pdTotalSize">Not set.</param>
    public void GetDiskSpace(string bstrPath, ref object pdFreeSpace, ref object pdTotalSize)
    {
      // The free space is read as a big-endian uint from the first four bytes of the reply;
      // bstrPath is not sent and pdTotalSize is left unchanged.
      pdFreeSpace
        = machineInProcess.ActiveTcpClient
          .ProcessTcpRequest(new TcpCommandTemplate(TcpCommandType.C_FS).GetCommand().AssembledData).Data
          .BitConvertTo<uint>(0, 4, false);
    }

    /// <returns>Current directory of the NC.</returns>
    public string GetCurrentDirectory()
    {
      var data = machineInProcess.ActiveTcpClient.ProcessTcpRequest(new TcpCommandTemplate(TcpCommandType.C_FS).GetCommand().AssembledData).Data;
      // Drops the last byte, the terminator, then keeps the text after the last NUL, which is
      // taken as the current directory.
      return data.EncodeTo(System.Text.Encoding.ASCII, 0, data.Length - 1).Split('\0').Last();
    }

    /// <returns>File editing date of the file specified in the parameter</returns>
    /// <exception cref="ArgumentNullException">A directory does not present in the path</exception>
    public DateTime GetFileEditTime(string path)
    {
      // If no entry matches the name, FirstOrDefault yields null and reading dateTime throws.
      return ReadDirectory(path).FirstOrDefault(x => x.name.Equals(Path.GetFileName(path), StringComparison.InvariantCultureIgnoreCase)).dateTime;
    }

    /// <summary>
    /// Gets directory information.
    /// </summary>
    /// <param name="fileName">File to be found</param>
    /// <param name="pAttributeSelection">Not used</param>
    /// <param name="pAttributeState">Not used</param>
    /// <exception cref="ArgumentNullException">Directory is not present in a path</exception>
    /// <exception cref="InvalidOperationException">Sixth option (permition to change directories) is not enabled</exception>
    public IJHDirectoryEntryList ReadDirectory(string fileName, JHFileAttributes pAttributeSelection = null,
                                               JHFileAttributes pAttributeState = null)
    {
      // The current directory is saved so it can be restored after the listing.
      var oldDir = GetCurrentDirectory();
      var destDir = Path.GetDirectoryName(fileName);
      if(string.IsNullOrWhiteSpace(destDir))
        throw new ArgumentNullException("'fileName' is null");
      // Option 6 is checked before any directory change is sent.
      if(!OptCheckAndEnable(6))
        throw new InvalidOperationException($"It is impossible to read the directory '{destDir}' - the sixth option is not enabled");

      // changing dir for next reading
      var changeResult = Result.OK;
      TcpProtocolData trash;
      // The change is skipped when already there; the check below still compares against the
      // device's reported directory.
      if(oldDir.SlashEndingCheckAndRemove() != destDir)
        changeResult = ChangeDirectory(destDir, out trash);

      // checking for success
      if(changeResult != Result.OK || Path.GetDirectoryName(GetCurrentDirectory()) != destDir.Replace("%OEM%", "PLC:").Replace('/', '\\'))
        throw new InvalidOperationException($"It is impossible to read the directory '{destDir}' - the sixth option is not enabled");

      // reading directory data straight after C_DC operation and sending confirmation
      machineInProcess.ActiveTcpClient.SendToDevice(new TcpCommandTemplate(TcpCommandType.C_DD).GetCommandWithAdditionalData(new byte[] { 1 })
                                                    .AssembledData);
      var directoryData = new List<byte>();
      string receivedDataType;
      // Each S_DR packet is one part of the listing and must be acknowledged with S_EM before the
      // next one is sent; any other type ends the loop.
      while(true)
      {
        trash = machineInProcess.ActiveTcpClient.ReceiveFormattedProtocolData();
        receivedDataType = trash.DataType.EncodeTo(System.Text.Encoding.ASCII, 0);
        if(receivedDataType != "S_DR")
          break;
        directoryData.AddRange(trash.Data);
        machineInProcess.ActiveTcpClient.SendToDevice(new TcpCommandTemplate(TcpCommandType.S_EM).GetCommand().AssembledData);
      }

      // T_FD marks a complete listing; anything else is an error.
      if(receivedDataType != "T_FD")
        throw new HeidenhainExternalException(trash,
          $"Unexpected answer received on C_DD operation. Received data type: {receivedDataType}.\nReceived data: {trash.Data.EncodeTo(System.Text.Encoding.ASCII, 0)}");

      // changing current dir to the initial one and checking for success
      if(destDir != oldDir.SlashEndingCheckAndRemove() && ChangeDirectory(oldDir, out trash) != Result.OK)
        throw new HeidenhainExternalException(trash, "The directory has not changed to the initial. Current directory is '" + destDir + "'");

      return EncodeDirectoryData(directoryData);
    }

    /// <summary>
    /// Changes the current directory to the specified one
    /// </summary>
    /// <param name="newDirName">Relative path of a new directory</param>
    public Result ChangeDirectory(string newDirName, out TcpProtocolData receivedData)
    {
      return OperationWithFileSystem(TcpCommandType.C_DC, newDirName, "newDirName", out receivedData);
    }

    /// <summary>
    /// Deletes the specified file or directory
    /// </summary>
    /// <param name="fileName">Path to a directory/file to be deleted</param>
    public Result DeleteFile(string fileName, out TcpProtocolData receivedData)
    {
      return OperationWithFileSystem(TcpCommandType.C_FD, fileName, "fileName", out receivedData);
    }

    private Result OperationWithFileSystem(TcpCommandType command, string fileSystemItem, string fileSystemItemName, out TcpProtocolData receivedData)
    {
      if(string.IsNullOrEmpty(fileSystemItem))
        throw new ArgumentNullException($"String '{fileSystemItemName}' is null or empty.");
      // The result is not assigned, so a trailing slash stays in the name that is sent.
      fileSystemItem.SlashEndingCheckAndRemove();
      // The device expects a NUL-terminated ASCII name.
      fileSystemItem += "\x00";
      short _;
      return machineInProcess.ActiveTcpClient.ProcessTcpRequestWithCheck(new TcpCommandTemplate(command).GetCommandWithAdditionalData(fileSystemItem.EncodeToASCIIByteArray()).AssembledData, out receivedData, out _);
    }

    /// <summary>
    /// Receives file from device
    /// </summary>
    /// <param name="bstrSourceFileName">Abs. path to required file </param>
    /// <param name="bstrDestFileName">Dest path</param>
    /// <param name="binaryMode">Transfer data in binary mode</param>
    public void ReceiveFile(string bstrSourceFileName, string bstrDestFileName, bool binaryMode = true, bool isSixthOptionRequired = true)
    {
      File.WriteAllBytes(bstrDestFileName, ReceiveFile(bstrSourceFileName, binaryMode, isSixthOptionRequired));
    }

    /// <summary>
    /// Receives file from device
    /// </summary>
    /// <param name="srcFileName">Abs. path to required file </param>
    /// <param name="binaryMode">Transfer data in binary mode</param>
    public byte[] ReceiveFile(string srcFileName, bool binaryMode = true, bool isSixthOptionRequired = true)
    {
      // Callers that have already enabled option 6 can pass false and skip the round trip.
      if(isSixthOptionRequired && !OptCheckAndEnable(6))
        throw new InvalidOperationException($"It is impossible to receive the file '{srcFileName}' - the sixth option is not enabled");
      var client = machineInProcess.ActiveTcpClient;
      var commandPacket = FileSystemUtility.BuildCommandPacket(TcpCommandType.C_FL,
                                                               FileSystemUtility.ConvertFileSystemItemNameToCncBytes(srcFileName, binaryMode));

      client.SendToDevice(commandPacket);

      var chunks = new List<byte[]>();
      var confirmCommandPacket = FileSystemUtility.BuildCommandPacket(TcpCommandType.S_EM);

      // S_FL packets carry file chunks, and each one is acknowledged with S_EM; the first other
      // code ends the transfer.
      while(true)
      {
        ReadHeaderFromSocket(client.Socket);
        if(!FileSystemUtility.ResponseCodeBytesMatch(responseCodeBytes, TcpCommandType.S_FL))
          break;
        chunks.Add(ReadDataFromSocket(client.Socket));
        client.Socket.Send(confirmCommandPacket);
      }

      // T_FD ends the transfer and is acknowledged too; T_ER carries a big-endian short error
      // number.
      if(FileSystemUtility.ResponseCodeBytesMatch(responseCodeBytes, TcpCommandType.T_FD))
        client.Socket.Send(confirmCommandPacket);
      else if(FileSystemUtility.ResponseCodeBytesMatch(responseCodeBytes, TcpCommandType.T_ER))
      {
        var errorNoArray = ReadDataFromSocket(client.Socket);
        if(errorNoArray.Length != 0)
        {
          var errorNo = errorNoArray.BitConvertTo<short>(false);
          switch(errorNo)
          {
            // Error 279 is reported as its own exception type so callers can handle access rights
            // separately.
            case 279:
              throw new AccessPrivilegeNotGrantedException(responseCodeBytes, "Heidenhain: AccessPrivilegeNotGranted");
            default:
              throw new HeidenhainExternalException(responseCodeBytes, $"Error received:{errorNo}");
          }
        }
        throw new HeidenhainExternalException(responseCodeBytes, "Unexpected response");
      }
      else
        throw new HeidenhainExternalException(responseCodeBytes, "Unexpected response");

      // In ASCII mode the chunks are joined with CR LF line endings.
      return binaryMode ? FileSystemUtility.ChunksToData(chunks) : FileSystemUtility.ChunksWithTerminatorsToDataWithCrLf(chunks);
    }

    /// <summary>
    /// Transfers a file to the NC from the external personal computer
    /// </summary>
    /// <param name="bstrSourceFileName"> The fully qualified source path name of the file.</param>
    /// <param name="bstrDestFileName">The destination path + file name on the NC.
    /// Only the path of the specified destination may be different of the current directory.</param>
    /// <param name="binaryMode"> The mode for file transfer; true for binary and false for ASCII.</param>
    /// <param name="rewrite"> Flag to determine whether to overwrite an existing file with same name.</param>
    /// <remarks>Path to the destination of file bstrDestFileName must already exist.</remarks>
    public Result TransmitFile(string bstrSourceFileName, string bstrDestFileName,
                               bool binaryMode = true, bool rewrite = false)
    {
      // The result is ignored; a failure already throws inside OptCheckAndEnable.
      OptCheckAndEnable(19);

      // Data packet sizes for each mode; every file chunk is at most this long.
      const int binaryTransferSize = 3067;
      const int asciiTransferSize = 1023;
      var tcpTransferSize = binaryMode ? binaryTransferSize : asciiTransferSize;
      var arguments = bstrDestFileName.EncodeToASCIIByteArray().ToList();
      // NUL ends the name; the extra 1 byte selects binary mode.
      arguments.Add(0);
      if(binaryMode)
        arguments.Add(1);

      var commandData = new TcpCommandTemplate(TcpCommandType.C_FW).GetCommandWithAdditionalData(arguments.ToArray()).AssembledData;

      short errNo;
      Result returnCode;
      TcpProtocolData receivedData;

      returnCode = machineInProcess.ActiveTcpClient.ProcessTcpRequestWithCheck(commandData, out receivedData, out errNo);
      // With rewrite, a refused open is taken as an existing file: it is deleted and the open is
      // sent again, without checking its result.
      if(rewrite && returnCode != Result.OK)
      {
        ChangeDirectory(Path.GetDirectoryName(bstrDestFileName), out receivedData);
        DeleteFile(bstrDestFileName, out receivedData);
        machineInProcess.ActiveTcpClient.ProcessTcpRequest(new TcpCommandTemplate(TcpCommandType.C_FW).GetCommandWithAdditionalData(arguments.ToArray()).AssembledData);
      }
      else
      {
        if(returnCode != Result.OK)
          throw new InvalidOperationException("A file with the same name already exists.");
      }

      // The stream is only opened for binary mode, so it is closed by hand on the error path and
      // in finally.
      var stream = binaryMode ? File.OpenRead(bstrSourceFileName) : null;
      var buffers = binaryMode ? GetBinaryBuffer(stream, tcpTransferSize) : GetNonBinaryBuffer(bstrSourceFileName, tcpTransferSize);
      foreach(var bDatum in buffers)
      {
        var commandWithAdditionalData = new TcpCommandTemplate(TcpCommandType.S_FL).GetCommandWithAdditionalData(bDatum).AssembledData;

        if((returnCode = machineInProcess.ActiveTcpClient.ProcessTcpRequestWithCheck(commandWithAdditionalData, out receivedData, out errNo)) != Result.OK)
        {
          if(stream != null)
            stream.Close();
          throw new HeidenhainExternalException(receivedData, "");
        }
      }

      try
      {
        // S_FO closes the transfer; a SocketException here is swallowed and still counts as
        // success.
        if((returnCode = machineInProcess.ActiveTcpClient.ProcessTcpRequestWithCheck(new TcpCommandTemplate(TcpCommandType.S_FO).GetCommand().AssembledData, out receivedData, out errNo)) == Result.ER)
          throw new HeidenhainExternalException(receivedData, "");
      }
      catch(System.Net.Sockets.SocketException)
      {
        // ignored
      }
      finally
      {
        if(stream != null)
          stream.Close();
      }
      return Result.OK;
    }

    /// <summary>
    /// Each record is a 12-byte header (big-endian length, timestamp, 4 attribute bytes), then a
    /// NUL-terminated ASCII name. This consumes directoryData as it goes.
    /// </summary>
    private IJHDirectoryEntryList EncodeDirectoryData(List<byte> directoryData)
    {
      var returnedList = new IJHDirectoryEntryList();
      var tmpDtList = directoryData;

      while(tmpDtList.Count != 0)
      {
        var dataLength = tmpDtList.BitConvertTo<int>(0, 4, false);
        var timestamp = tmpDtList.BitConvertTo<int>(4, 4, false);
        var listAttributes = tmpDtList.GetRange(8, 4);
        // removing current record header
        tmpDtList.RemoveRange(0, 12);
        // searching for a name end index
        var index = tmpDtList.FindIndex(x => x == 0x0);
        // record processing
        var name = tmpDtList.GetRange(0, index).ToArray().EncodeTo(System.Text.Encoding.ASCII, 0);
        tmpDtList.RemoveRange(0, index + 1);
        // creating a record object
        returnedList.Add(new IJHDirectoryEntry(name, dataLength, timestamp, new JHFileAttributes(JHFileAttributes.EncodeAttributes(listAttributes))));
      }
      return returnedList;
    }

    private IEnumerable<byte[]> GetNonBinaryBuffer(string fileName, int bufferLength)
    {
      var sourceStrs = File.ReadAllLines(fileName);
      var bufferLengthCounter = 0;
      var outerList = new List<byte>();

      for(var i = 0; i < sourceStrs.Length; i++)
      {
        // Every line gets a trailing LF, so CR LF in the file becomes LF.
        var tBuffer = System.Text.Encoding.UTF8.GetBytes(sourceStrs[i] + '\n');
        var counter = 0;

        // A line longer than one packet goes out alone in pieces: for 7000 bytes at 3067, that is
        // 3067, 3067 and 866.
        if(tBuffer.Length > bufferLength)
        {
          // Pending short lines in outerList are sent first, ended the same way as on overflow.
          if(outerList.Count != 0)
          {
            outerList.RemoveAt(outerList.Count - 1);
            outerList.Add(0);
            yield return outerList.ToArray();
            outerList.Clear();
            bufferLengthCounter = 0;
          }
          var lastBufferLength = tBuffer.Length % bufferLength;
          // Also sent as its own packets.
          var cycles = lastBufferLength == 0 ? tBuffer.Length / bufferLength : tBuffer.Length / bufferLength + 1;
          for(var j = 0; j < cycles; j++)
          {
            counter = bufferLength * j;
            var chunkLength = j == cycles - 1 && lastBufferLength != 0 ? lastBufferLength : bufferLength;
            yield return tBuffer.SubEnumerable(counter, chunkLength).ToArray();
          }
        }
        else
        {
          bufferLengthCounter += tBuffer.Length;
          // When a line would overflow the packet, the last LF of the pending data becomes NUL and
          // that data is sent; the new line starts the next packet.
          if(bufferLengthCounter > bufferLength)
          {
            outerList.RemoveAt(outerList.Count - 1);
            outerList.Add(0);
            yield return outerList.ToArray();
            outerList.Clear();
            outerList.AddRange(tBuffer);
            bufferLengthCounter = tBuffer.Length;
          }
          else
            outerList.AddRange(System.Text.Encoding.UTF8.GetBytes(sourceStrs[i] + '\n'));
        }
      }
      // The last packet is always sent, even when empty, and has no NUL.
      yield return outerList.ToArray();
    }

    private IEnumerable<byte[]> GetBinaryBuffer(FileStream stream, int bufferLength)
    {
      using(stream)
      {
        // Packets are full size except the last: 7000 bytes give 3067, 3067, 866. Files over 2 GB
        // overflow the int casts.
        var lastBufferLength = (int)stream.Length % bufferLength;
        var cycles = lastBufferLength == 0 ? (int)stream.Length / bufferLength : (int)stream.Length / bufferLength + 1;
        for(var i = 0; i < cycles; i++)
        {
          if(i == cycles - 1 && lastBufferLength != 0)
            bufferLength = lastBufferLength;
          var data = new byte[bufferLength];
          // Assumes Read fills the whole buffer and does not check the count it returns.
          stream.Read(data, 0, bufferLength);
          yield return data;
        }
      }
    }

    /// <summary>
    /// Supports optional software by machine
    /// </summary>
    /// <remarks>
    /// Takes an option number and unlock corresponding functions
    /// </remarks>
    public bool OptCheckAndEnable(byte optNumber)
    {
      bool isOptEnabled;
      if(!optionStates.TryGetValue(optNumber, out isOptEnabled) || !isOptEnabled)
      {
        // The argument is a zero byte followed by the option number.
        var commandWithAdditionalData = TcpCommandManager.GetCommandWithAdditionalData(TcpMethod.OptCheckAndEnable, new byte[] { 0, optNumber }).AssembledData;
        TcpProtocolData receivedData;
        short _;
        if(machineInProcess.ActiveTcpClient.ProcessTcpRequestWithCheck(commandWithAdditionalData, out receivedData, out _) == Result.OK)
          optionStates[optNumber] = true;
        else
          throw new HeidenhainExternalException(receivedData, $"The {optNumber} option is not enabled");
      }
      return optionStates[optNumber];
    }
    #region Constructors

    internal IJHFileSystem(DNC_INTERFACE_OBJECT type, JHMachineInProcess machineInProcess)
      : base(type, machineInProcess, A_LG_CommandData.FILE, true)
    {
    }

    #endregion
  }
}
