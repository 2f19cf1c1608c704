/*
 * Represents a frame as a 4-byte length, a 4-byte type and the remaining data bytes, either built
 * from those parts or split out of received bytes. AssembledData returns the whole frame, joined
 * from the parts on first read and then cached.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Lanlafen.DORSANEX.Protocols.Heidenhain.Commands
{
    public class TcpProtocolData
    {
        private byte[] assembledData;

        public byte[] DataLength { get; protected set; }
        public byte[] DataType { get; }
        public byte[] Data { get; protected set; }
        public byte[] AssembledData
        {
            get
            {
                // Only the parts constructor leaves the cache empty. Once it is built, later
                // changes to DataLength or Data through the protected setters are not reflected.
                if (assembledData == null)
                {
                    var rawData = new List<byte>();
                    rawData.AddRange(DataLength);
                    rawData.AddRange(DataType);
                    rawData.AddRange(Data);
                    assembledData = rawData.ToArray();
                }
                return assembledData;
            }
            private set { assembledData = value; }
        }

        #region Internal Methods

        internal TcpProtocolData(byte[] dataLength, byte[] dataType, byte[] data)
        {
            DataLength = dataLength;
            DataType = dataType;
            Data = data ?? new byte[0];
        }

        internal TcpProtocolData(List<byte> assembledData)
        {
            // An 11-byte input gives a 3-byte Data from index 8, and exactly 8 bytes give empty
            // Data. Fewer than 8 give empty length, type and data, while AssembledData still
            // returns the raw input.
            Data = assembledData.Count > 8 ? new byte[assembledData.Count - 8] : new byte[0];
            if (assembledData.Count >= 8)
            {
                DataLength = new byte[4];
                DataType = new byte[4];
                assembledData.CopyTo(0, DataLength, 0, 4);
                assembledData.CopyTo(4, DataType, 0, 4);
                if (Data.Length != 0)
                {
                    assembledData.CopyTo(8, Data, 0, assembledData.Count - 8);
                }
            }
            else
            {
                DataLength = new byte[0];
                DataType = new byte[0];
            }
            this.assembledData = assembledData.ToArray();
        }
        #endregion
    }
}
