/*
 * Records one packet sent to or received from the device, stamped with local time at construction,
 * and renders it as a single log line of timestamp, direction and bytes as hex.
 */
using System;
using Lanlafen.DORSANEX.Protocols.Heidenhain.Extensions;

namespace Lanlafen.DORSANEX.Protocols.Heidenhain.Client
{
    public class PacketData
    {
        public DateTime SendOrReceiveTime { get; }
        public bool IsRequest { get; }
        public byte[] Data { get; }

        internal PacketData(bool isRequest, byte[] Data)
        {
            SendOrReceiveTime = DateTime.Now;
            // The caller's array is stored by reference, so later changes to it show in ToString.
            this.Data = Data;
            IsRequest = isRequest;
        }

        public override string ToString()
        {
            var direction = IsRequest ? " request " : " response ";
            return SendOrReceiveTime.ToString("dd.MM.yyyy HH:mm:ss,ffff") + direction + Data.ConvertToHexByteString();
        }
    }
}
