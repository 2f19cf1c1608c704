/*
 * Holds one block of raw memory and its start address. ToString joins the address and the hex
 * bytes with spaces.
 */
using System;
using Lanlafen.DORSANEX.Protocols.Heidenhain.Extensions;

namespace Lanlafen.DORSANEX.Protocols.Heidenhain
{
	public class DataModel
	{
		public UInt32 Address { get; set; }
		public Byte[] Data { get; set; }

		public override String ToString()
		{
			return String.Join(" ", Address, Data.ConvertToHexByteString(), " ");
		}
	}
}
