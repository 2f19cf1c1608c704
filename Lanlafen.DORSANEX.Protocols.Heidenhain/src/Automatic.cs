/*
 * Reads and changes the automatic-mode state of a CNC control: program status, cutter positions,
 * execution point, override values, active tool, DNC mode and program selection. AutomaticBase
 * holds the reads shared by both subclasses; each builds a command with TcpCommandManager, sends
 * it through the JHMachineInProcess given to the constructor, and decodes the reply bytes.
 * AutomaticITNC sends mode, override and program-selection requests as TCP commands. AutomaticNCK
 * sends them as RPC commands on the "Automatic" interface of the machine's active RPC client. Some
 * reads turn failures into an empty or unknown result, while others let exceptions through or
 * throw HeidenhainExternalException.
 */
using System;
using System.Globalization;
using System.Linq;
using Lanlafen.DORSANEX.Protocols.Heidenhain.Client;
using Lanlafen.DORSANEX.Protocols.Heidenhain.Commands;
using Lanlafen.DORSANEX.Protocols.Heidenhain.Extensions;

namespace Lanlafen.DORSANEX.Protocols.Heidenhain
{
  internal abstract class AutomaticBase : IAutomaticCommands
  {
    protected enum OverrideType
    {
      Feed,
      Speed,
      Rapid
    }

    protected JHMachineInProcess machineInProcess;

    public abstract DNC_MODE GetDncMode();
    public abstract Result SetOverrideFeed(int feed);
    public abstract Result SetOverrideSpeed(int speed);
    public abstract Result SetOverrideRapid(int rapid);
    public abstract Result SelectProgram(int channel, string programName);
    protected abstract Result SetOverride(OverrideType overrideType, int value);


    public DNC_STS_PROGRAM GetProgramStatus()
    {
      try
      {
        TcpProtocolData data;
        short errCode;

        // The status is decoded only when the call does not return Result.ER and the reply holds
        // at least two bytes for the short code. An error result, a shorter reply or any exception
        // ends at DNC_PRG_STS_UNKNOWN below.
        if ((machineInProcess.ExecuteWithDNCModeExceptCNC(
          TcpCommandManager.GetCommand(TcpMethod.GetProgramStatus),
          out data, out errCode, DNC_CNC_TYPE.DNC_CNC_TYPE_ITNC) != Result.ER) && (data.Data.Length > 1))
        {
          return (DNC_STS_PROGRAM)data.Data.BitConvertTo<short>(false);
        }
      }
      catch (Exception)
      {
      }
      return DNC_STS_PROGRAM.DNC_PRG_STS_UNKNOWN;
    }

    public IJHCutterLocationList GetCutterLocation(int channel)
    {
      // The request goes straight to the active TCP client with no result check and no catch, so
      // transport exceptions reach the caller.
      var cutterLocationData = machineInProcess.ActiveTcpClient.ProcessTcpRequest(
        TcpCommandManager.GetCommand(TcpMethod.GetCutterLocation).AssembledData).Data;
      // Reply layout: byte 0 is 0xFF for inch units and byte 1 is the axis count. NUL-separated
      // ASCII fields start at byte 2, and the last byte is left out of decoding.
      bool inch = cutterLocationData[0] == 0xFF;
      byte axisCount = cutterLocationData[1];
      var result = new IJHCutterLocationList();

      if ((axisCount == 0) || (cutterLocationData.Length < 3))
      {
        return result;
      }
      var encodedPositionNames = cutterLocationData.EncodeTo(System.Text.Encoding.ASCII, 2, cutterLocationData.Length - 3).Split('\0');
      // The fields split into two halves, values first and coordinate names second. For two axes,
      // the fields "1.5","-20","X","Y" give X = 1.5 and Y = -20.
      var encodedPositionValues = encodedPositionNames.SubArray(0, encodedPositionNames.Length / 2);
      var encodedPositionDescriptions = encodedPositionNames.SubArray(encodedPositionNames.Length / 2, encodedPositionNames.Length / 2);      
      for (int i = 0; i < axisCount; i++)
      {
        // Values are parsed with the invariant culture, so '.' is read as the decimal point on any
        // host locale.
        result.Add(new IJHCutterLocation(encodedPositionDescriptions[i], inch, double.Parse(encodedPositionValues[i], NumberFormatInfo.InvariantInfo)));
      }
      return result;
    }

    public DNC_EXEC_MODE GetExecutionMode()
    {
      // The first reply bytes form a short mode code. Unlike GetProgramStatus, there is no error
      // check or catch here.
      return (DNC_EXEC_MODE)machineInProcess.ActiveTcpClient.ProcessTcpRequest(
        TcpCommandManager.GetCommand(TcpMethod.GetExecutionMode).AssembledData).Data.BitConvertTo<short>(false);
    }

    /// <summary>
    /// Returns one position for the current block, or an empty list on Result.ER, a reply under
    /// four bytes or any exception. The ref parameter program receives the decoded program name.
    /// </summary>
    public JHProgramPositionList GetExecutionPoint(ref object program)
    {
      try
      {
        TcpProtocolData data;
        short errCode;

        if (machineInProcess.ExecuteWithDNCModeExceptCNC(
          TcpCommandManager.GetCommand(TcpMethod.GetProgramNameAndBlockNumber),
          out data, out errCode, DNC_CNC_TYPE.DNC_CNC_TYPE_ITNC) == Result.ER || data.Data.Length < 4)
        {
          return new JHProgramPositionList();
        }
        var chunk = data.Data;
        // Bytes 0 to 3 hold the block number. The NUL-separated ASCII text starts at byte 4 and
        // leaves out the final byte.
        var blockNumber = chunk.BitConvertTo<int>(0, 4, false);
        var progNameData = chunk.EncodeTo(System.Text.Encoding.ASCII, 4, chunk.Length - 5).Split('\0');
        string blockContent = @"<not available>";

        if (progNameData.Length == 2)
        {
          program = progNameData[0];

          // When the second field repeats the program name, the block number is appended: program
          // "PART.H", field "PART.H" and block 12 give "PART.H(12)".
          if (progNameData[1] != (string)program)
          {
            blockContent = progNameData[1];
          }
          else
          {
            blockContent = progNameData[1] + string.Format(@"({0})", blockNumber);
          }
        }

        // With a single field, only the program name is known and blockContent keeps the
        // placeholder. With any other field count, program keeps the caller's value, and if that
        // value is not a string the cast below throws and the catch returns an empty list.
        if (progNameData.Length == 1)
        {
          program = progNameData[0];
        }
        return new JHProgramPositionList
        {
          new IJHProgramPosition(blockNumber, blockContent, (string) program)
        };
      }
      catch (Exception)
      {
      }
      return new JHProgramPositionList();
    }


    /// <summary>
    /// The ref values are set only when the call does not return Result.ER and the reply is exactly
    /// 12 bytes; otherwise they keep what the caller passed.
    /// </summary>
    public void GetOverrideInfo(ref int? feed, ref int? speed, ref int? rapid)
    {
      TcpProtocolData data;
      short errCode;

      if (machineInProcess.ExecuteWithDNCMode(
        TcpCommandManager.GetCommand(TcpMethod.GetOverride),
        out data, out errCode) != Result.ER)
      {
        var chunk = data.Data;

        if (chunk.Length == 12)
        {
          // Each value arrives as a four-byte integer scaled by 100 and is cut down by integer
          // division, so 10050 becomes 100. This mirrors the multiplication in
          // AutomaticITNC.SetOverride.
          feed = chunk.BitConvertTo<int>(0, 4, false) / 100;
          speed = chunk.BitConvertTo<int>(4, 4, false) / 100;
          rapid = chunk.BitConvertTo<int>(8, 4, false) / 100;
        }
      }
    }

    public ActiveToolInfo GetActiveTool()
    {
      TcpProtocolData data;
      short errCode;

      if (machineInProcess.ExecuteWithDNCMode(
        TcpCommandManager.GetCommand(TcpMethod.GetTool),
        out data, out errCode) != Result.ER)
      {
        var chunk = data.Data;

        // Replies of 16 bytes or more carry tool number, index, blade count and an eight-byte
        // length. The radius is read only when 24 bytes are present; otherwise it is 0.
        if (chunk.Length >= 16)
        {
          var toolNumber = chunk.BitConvertTo<int>(0, 4, false);
          var toolIndex = chunk.BitConvertTo<short>(4, 2, false);
          var bladeQuantity = chunk.BitConvertTo<short>(6, 2, false);
          var length = chunk.BitConvertTo<double>(8, 8, true);
          var radius = chunk.Length >= 24 ? chunk.BitConvertTo<double>(16, 8, true) : 0D;
          return new ActiveToolInfo(toolNumber, toolIndex, bladeQuantity, length, radius);
        }
        // Replies of 8 to 15 bytes carry only the integer fields, so length and radius are 0.
        if (chunk.Length >= 8)
        {
          var toolNumber = chunk.BitConvertTo<int>(0, 4, false);
          var toolIndex = chunk.BitConvertTo<short>(4, 2, false);
          var bladeQuantity = chunk.BitConvertTo<short>(6, 2, false);
          return new ActiveToolInfo(toolNumber, toolIndex, bladeQuantity, 0, 0);
        }
      }
      // Reached on Result.ER or on a reply shorter than 8 bytes.
      throw new HeidenhainExternalException(data.AssembledData, "Automatic.GetToolInfo wrong response");
    }

    protected AutomaticBase(JHMachineInProcess machineInProcess)
    {
      this.machineInProcess = machineInProcess;
    }
  }

  internal class AutomaticITNC : AutomaticBase
  {
    public override DNC_MODE GetDncMode()
    {
      var data = machineInProcess.ActiveTcpClient.ProcessTcpRequest(TcpCommandManager.GetCommand(TcpMethod.GetMode).AssembledData);
      // The reply is compared with one fixed byte pattern. An exact match means remote mode; every
      // other reply, including an empty one, reads as local.
      return data.Data.SequenceEqual(@"0000000100000001".StringToByteArray()) ? DNC_MODE.DNC_MODE_REMOTE : DNC_MODE.DNC_MODE_LOCAL;
    }

    public override Result SetOverrideFeed(int feed)
    {
      return SetOverride(OverrideType.Feed, feed);
    }

    public override Result SetOverrideSpeed(int speed)
    {
      return SetOverride(OverrideType.Speed, speed);
    }

    public override Result SetOverrideRapid(int rapid)
    {
      return SetOverride(OverrideType.Rapid, rapid);
    }

    /// <summary>
    /// The channel argument is not sent. The request carries only the ASCII program name followed
    /// by a NUL terminator.
    /// </summary>
    public override Result SelectProgram(int channel, string programName)
    {
      var additionalData = programName.EncodeToASCIIByteArray().ToList();
      additionalData.Add(0);
      TcpProtocolData protocolData;
      short errCode;
      return machineInProcess.ExecuteWithDNCMode(TcpCommandManager.GetCommandWithAdditionalData(TcpMethod.SelectProgram, additionalData.ToArray()), out protocolData, out errCode);
    }

    protected override Result SetOverride(OverrideType overrideType, int value)
    {
      // The value is multiplied by 100 before sending, so 80 goes out as 8000, as four bytes in
      // the host's BitConverter byte order.
      var additionalData = BitConverter.GetBytes(value*100).ToList();
      var method = OverrideTypeToTcpMethod(overrideType);
      TcpProtocolData protocolData;
      short errCode;
      return machineInProcess.ExecuteWithDNCMode(
        TcpCommandManager.GetCommandWithAdditionalData(method, additionalData.ToArray()), out protocolData,
        out errCode);
    }

    private TcpMethod OverrideTypeToTcpMethod(OverrideType overrideType)
    {
      switch (overrideType)
      {
        case OverrideType.Feed:
          return TcpMethod.SetOverrideFeed;
        case OverrideType.Speed:
          return TcpMethod.SetOverrideSpeed;
        case OverrideType.Rapid:
          return TcpMethod.SetOverrideRapid;
        default:
          // Reachable only for an OverrideType value outside the three defined members, such as
          // one produced by a cast.
          throw new ArgumentOutOfRangeException("overrideType", "Unknown override type");
      }
    }

    internal AutomaticITNC(JHMachineInProcess machineInProcess)
      : base(machineInProcess)
    {
    }
  }

  internal class AutomaticNCK : AutomaticBase, IDisposable
  {
    private const string InterfaceName = @"Automatic";

    /// <summary>
    /// Read on every access, so each call uses whichever RPC client the machine object has active
    /// at that moment.
    /// </summary>
    private RpcClient rpcClient
    {
      get { return machineInProcess.ActiveRpcClient; }
    }

    public override DNC_MODE GetDncMode()
    {
      var result = rpcClient.InterfaceManager.ExecuteRpcCommand(InterfaceName, "GetDncMode", null);
      // Only an 8-byte result is decoded: it is remote when it equals the configured
      // "GetDncMode.Remote" response and local otherwise. Any other length throws.
      if (result.CheckDataLength(8))
      {
        return result.Data.SequenceEqual(rpcClient.Responses.RpcAutomatic["GetDncMode.Remote"]) ? DNC_MODE.DNC_MODE_REMOTE : DNC_MODE.DNC_MODE_LOCAL;
      }
      throw new HeidenhainExternalException(result.AssembledData, "");
    }

    public override Result SetOverrideFeed(int feed)
    {
      return SetOverride(OverrideType.Feed, feed);
    }

    public override Result SetOverrideSpeed(int speed)
    {
      return SetOverride(OverrideType.Speed, speed);
    }

    public override Result SetOverrideRapid(int rapid)
    {
      return SetOverride(OverrideType.Rapid, rapid);
    }

    public override Result SelectProgram(int channel, string programName)
    {
      string command = @"SelectProgram";
      byte[] parameter = EncodeProgramName(programName, channel);

      return rpcClient.InterfaceManager.ExecuteRpcCommand(InterfaceName, command, parameter).CheckResponseResult();
    }

    /// <summary>
    /// Unlike the TCP variant, the value is sent without scaling by 100.
    /// </summary>
    protected override Result SetOverride(OverrideType overrideType, int value)
    {
      string command = string.Empty;
      switch (overrideType)
      {
        case OverrideType.Feed:
          command = @"SetOverrideFeed";
          break;
        case OverrideType.Speed:
          command = @"SetOverrideSpeed";
          break;
        case OverrideType.Rapid:
          command = @"SetOverrideRapid";
          break;
      }

      return rpcClient.InterfaceManager.ExecuteRpcCommand(InterfaceName, command, value.ToByteArray()).CheckResponseResult();
    }

    public void Dispose()
    {
      rpcClient.InterfaceManager.LogOutFromInterface(InterfaceName);
    }

    /// <summary>
    /// Layout: channel, then the name's character count, then each ASCII byte in its own four-byte
    /// group as 0,0,0,byte, closed by four zero bytes. After the two integers, "AB" yields 00 00 00
    /// 41, 00 00 00 42, 00 00 00 00.
    /// </summary>
    private Byte[] EncodeProgramName(string programName, int channel)
    {
      var remappedProgramData = programName.EncodeToASCIIByteArray();
      var programParameters = new byte[0].ToList();
      programParameters.AddRange(channel.ToByteArray());
      programParameters.AddRange(remappedProgramData.Length.ToByteArray());

      foreach (var item in remappedProgramData)
      {
        programParameters.AddRange(new byte[] {0, 0, 0, item});
      }
      programParameters.AddRange(new byte[] {0, 0, 0, 0});          
      return programParameters.ToArray();
    }

    internal AutomaticNCK(JHMachineInProcess machineInProcess)
      : base(machineInProcess)
    {
    }
  }
}
