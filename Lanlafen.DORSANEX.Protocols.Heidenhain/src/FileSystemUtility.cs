/*
 * Static helpers for building control commands and reassembling file data. Strings become ASCII
 * bytes with terminators, and response codes are checked against three known command types.
 * Received chunks are joined either unchanged or with each zero byte turned into CR LF. Command
 * packets are framed with a length prefix. The table of expected response bytes is filled once
 * from TcpCommandManager.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Lanlafen.DORSANEX.Protocols.Heidenhain.Commands;
using Lanlafen.DORSANEX.Protocols.Heidenhain.Extensions;

namespace Lanlafen.DORSANEX.Protocols.Heidenhain
{
  internal class FileSystemUtility
  {
    /// <summary>
    /// Holds only S_FL, T_FD and T_ER, so ResponseCodeBytesMatch with any other type throws
    /// KeyNotFoundException.
    /// </summary>
    private static readonly Dictionary<TcpCommandType, byte[]> responseBytesByCode = new Dictionary<TcpCommandType, byte[]>
        {
            { TcpCommandType.S_FL, TcpCommandManager.GetTcpCommandBytes(TcpCommandType.S_FL) },
            { TcpCommandType.T_FD, TcpCommandManager.GetTcpCommandBytes(TcpCommandType.T_FD) },
            { TcpCommandType.T_ER, TcpCommandManager.GetTcpCommandBytes(TcpCommandType.T_ER) }
        };

    internal static byte[] ConvertStrToCncBytes( string str, params byte[] suffix )
    {
      byte[] source = Encoding.UTF8.GetBytes( str ?? string.Empty );
      // Characters outside ASCII do not survive the conversion and come out as '?', so "Maß"
      // becomes "Ma?".
      byte[] data = Encoding.Convert( Encoding.UTF8, Encoding.ASCII, source );

      // A null or empty suffix returns the converted text unchanged.
      if ( ( suffix != null ? suffix.Length : 0 ) > 0 )
      {
        return Enumerable.ToArray( Enumerable.Concat( data, suffix ) );
      }
      else
      {
        return data;
      }
    }


    internal static byte[] ConvertFileSystemItemNameToCncBytes( string itemName, bool binaryMode )
    {
      if ( string.IsNullOrWhiteSpace( itemName ) )
        throw new ArgumentOutOfRangeException( "itemName" );

      if ( !binaryMode )
      {
        // Trailing backslashes are trimmed and a NUL terminator is appended; binary mode also adds
        // 0x01 after it. For example, "PROG\" in binary mode becomes 'P','R','O','G',0x00,0x01.
        return ConvertStrToCncBytes( itemName.TrimEnd( '\\' ), 0x00 );
      }
      else
      {
        return ConvertStrToCncBytes( itemName.TrimEnd( '\\' ), 0x00, 0x01 );
      }
    }

    internal static bool ResponseCodeBytesMatch( byte[] responseCodeBytes, TcpCommandType commandType )
    {
      byte[] expectedBytes = responseBytesByCode[ commandType ];
      // Only the lengths and bytes 2 and 3 are compared, so bytes 0 and 1 may differ.
      if ( responseCodeBytes.Length != expectedBytes.Length ||
        responseCodeBytes[ 2 ] != expectedBytes[ 2 ] ||
        responseCodeBytes[ 3 ] != expectedBytes[ 3 ] )
      {
        return false;
      }

      return true;
    }

    internal static byte[] ChunksWithTerminatorsToDataWithCrLf( List<byte[]> chunks )
    {
      if ( !Enumerable.Any( chunks ) )
        throw new ArgumentOutOfRangeException( "chunks" );

      // Each zero byte becomes two bytes, CR and LF, so the output length is the total length plus
      // the zero count. The chunk {'A',0,'B',0} gives 4 + 2 = 6 bytes: A CR LF B CR LF.
      int zeroBytesCounter = Enumerable.Sum( chunks, delegate( byte[] chunk ) { return Enumerable.Count( chunk, delegate( byte b ) { return b == 0x00; } ); } );
      byte[] fileData = new byte[ Enumerable.Sum( chunks, delegate( byte[] chunk ) { return chunk.Length; } ) + zeroBytesCounter ];

      int dataIndex = 0;
      for ( int i = 0; i < chunks.Count; i++ )
      {
        byte[] curChunk = chunks[ i ];
        for ( int j = 0; j < curChunk.Length; j++ )
        {
          if ( curChunk[ j ] != 0x00 )
          {
            fileData[ dataIndex++ ] = curChunk[ j ];
          }
          else
          {
            fileData[ dataIndex++ ] = (byte)'\r';
            fileData[ dataIndex++ ] = (byte)'\n';
          }
        }
      }

      return fileData;
    }

    internal static byte[] ChunksToData( List<byte[]> chunks )
    {
      if ( !Enumerable.Any (chunks ))
        throw new ArgumentOutOfRangeException( "chunks" );

      // Concatenates the chunks in list order with no separators. An empty list throws instead of
      // returning an empty array.
      byte[] fileData = new byte[ Enumerable.Sum( chunks, delegate( byte[] chunk ) { return chunk.Length; } ) ];

      int currentOffset = 0;
      for ( int i = 0; i < chunks.Count; i++ )
      {
        int chunkLength = chunks[ i ].Length;
        Buffer.BlockCopy( chunks[ i ], 0, fileData, currentOffset, chunkLength );
        currentOffset += chunkLength;
      }
      return fileData;
    }


    internal static byte[] BuildCommandPacket( TcpCommandType cmdType )
    {
      return BuildCommandPacket( cmdType, Array.Empty<byte>());
    }


    internal static byte[] BuildCommandPacket( TcpCommandType cmdType, byte[] data )
    {
      data = data.Ensure();
      return BuildCommandPacket( cmdType, data, 0, data.Length );
    }

    internal static byte[] BuildCommandPacket( TcpCommandType cmdType, byte[] data, int offset, int count )
    {
      data = data.Ensure();

      byte[] cmdTypeBytes = TcpCommandManager.GetTcpCommandBytes( cmdType ) ??
        throw new Exception( string.Format( "Could not find command bytes for [{0}] command", cmdType ) );
      
      // Packet layout: a four-byte payload length, then the command-type bytes, then count payload
      // bytes.
      byte[] command = new byte[ 4 + cmdTypeBytes.Length + count ];
      byte[] commandLengthBuffer = BitConverter.GetBytes( count );
      // The length is written big-endian regardless of host byte order, so count 10 becomes 00 00
      // 00 0A.
      if ( BitConverter.IsLittleEndian )
      {
        Array.Reverse( commandLengthBuffer );
      }
      int lengthBufferIndex = commandLengthBuffer.Length;
      int commandBufferIndex = 4;
      // Copies length bytes from the end backwards into positions 3 down to 0, stopping when
      // either index runs out.
      while ( --lengthBufferIndex >= 0 && --commandBufferIndex >= 0 )
      {
        command[ commandBufferIndex ] = commandLengthBuffer[ lengthBufferIndex ];
      }
      cmdTypeBytes.CopyTo( command, 4 );
      if ( count > 0 )
      {
        Buffer.BlockCopy( data, offset, command, 4 + cmdTypeBytes.Length, count );
      }
      return command;
    }
  }

}
