/*
 * Holds equipment settings keyed by driver. The channels ignored in summary state are stored as a
 * raw byte array, and the IgnoredInSummaryStateChannels property converts that array to and from
 * int values.
 */
#region

using DORSANEX.Adapter.Dto.Contracts;
using DORSANEX.Core.Contracts;
using Lanlafen.DORSANEX.Host.Contracts;
using System;

#endregion

namespace DORSANEX.Adapter.Dto
{
    public class EquipmentDto : IDriverOwner, IIdContainer
    {
        public Guid DriverId { get; set; }

        public long Id { get; private set; }

        public string Name { get; set; }

        public NcSystemNameFormatType NcSystemNameFormatType { get; set; }

        public ParseNcDataType ParseNcDataType { get; set; }

        // a binary serialized array of int
        public byte[] PrivateIgnoredInSummaryStateChannels { get; private set; }

        /// <summary>
        /// Each int takes four bytes in the machine's byte order. For example, setting [3, 7]
        /// stores eight bytes, and reading them back yields 2 ints.
        /// </summary>
        public int[] IgnoredInSummaryStateChannels
        {
            get
            {
                // Null or empty storage reads as an empty array. Every other read allocates a new
                // array, so editing the result leaves the stored bytes unchanged.
                if (PrivateIgnoredInSummaryStateChannels == null || PrivateIgnoredInSummaryStateChannels.Length == 0)
                    return Array.Empty<int>();

                var channels = new int[PrivateIgnoredInSummaryStateChannels.Length / 4];
                Buffer.BlockCopy(PrivateIgnoredInSummaryStateChannels, 0, channels, 0, PrivateIgnoredInSummaryStateChannels.Length);
                return channels;
            }

            set
            {
                // The byte length is always four times the count, which keeps the getter's
                // division by four exact.
                var bytes = new byte[value.Length * 4];
                Buffer.BlockCopy(value, 0, bytes, 0, bytes.Length);
                PrivateIgnoredInSummaryStateChannels = bytes;
            }
        }


        public int ReleaseDiscreteness { get; set; }

        public ReleaseQualityMark ReleaseQualityMark { get; set; }

        public CounterIncrementType CounterIncrementType { get; set; }
    }
}
