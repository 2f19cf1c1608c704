namespace Lanlafen.Aldelin.Host.DORSANEX
{
    using System;
    using System.Globalization;
    using System.Text;

    /// <summary>
    /// Provides functionality to convert a string representation of a SID (Security Identifier)
    /// into its binary form and construct an LDAP filter string
    /// for querying the Active Directory based on the SID.
    /// </summary>
    public static class LdapObjectSidFilterBuilder
    {
        /// <summary>
        /// Builds an LDAP filter for a given objectSid and returns ready string.
        /// </summary>
        /// <param name="objectSid">A string representation of the objectSid.</param>
        /// <returns>
        /// A string representing an LDAP filter for searching objectSid.
        /// For example: "(objectSid=\01\02\00\00\00\00\00\05\15\00\00\00\...)"
        /// </returns>
        public static string BuildObjectSidFilter(string objectSid)
        {
            // Null, empty or whitespace-only input is rejected before parsing.
            if (string.IsNullOrWhiteSpace(objectSid))
            {
                throw new ArgumentException("SID must be provided.", nameof(objectSid));
            }

            byte[] sidBinary = ParseSidStringToBinary(objectSid);
            // Each byte becomes three characters, a backslash and two hex digits, so the capacity
            // is exact.
            var hexBuilder = new StringBuilder(sidBinary.Length * 3);
            foreach (var b in sidBinary)
            {
                // LDAP filters match binary attributes through escaped bytes; for example revision
                // 1 becomes "\01".
                hexBuilder.Append('\\').Append(b.ToString("X2"));
            }

            return $"(objectSid={hexBuilder})";
        }

        /// <summary>
        /// Parses a standard string representation of a SID (for example, "S-1-5-21-3052336059-3640037627-1746835146-1110")
        /// and converts it to a byte array in binary format.
        /// </summary>
        /// <param name="objectSid">String SID.</param>
        /// <returns>SID in binary form.</returns>
        private static byte[] ParseSidStringToBinary(string objectSid)
        {
            // Example: "S-1-5-21-3052336059-3640037627-1746835146-1110"
            var parts = objectSid.Split('-');
            // At least "S", a revision and an authority are required, so "S-1-5" is accepted with
            // no sub authorities.
            if (parts.Length < 3 || !parts[0].Equals("S", StringComparison.OrdinalIgnoreCase))
            {
                throw new FormatException($"Invalid SID format: '{objectSid}'");
            }

            // Parse revision
            if (!byte.TryParse(parts[1], NumberStyles.None, CultureInfo.InvariantCulture, out var revision))
            {
                // NumberStyles.None allows no sign or whitespace, and the revision must fit in 0
                // to 255.
                throw new FormatException($"Invalid SID revision: '{parts[1]}'");
            }

            // The second part of the SID is the identifier authority and is stored as a 48-bit value.
            var auth = ParseUInt64Flexible(parts[2]);
            // The authority takes six bytes, so the largest allowed value is 2^48 - 1.
            if (auth > 0xFFFFFFFFFFFF)
            {
                throw new FormatException($"Identifier authority is too large (must fit into 48 bits): '{parts[2]}'");
            }

            // The rest are subauthorities.
            var subAuthCount = parts.Length - 3;
            // The count is stored in a single byte, so more than 255 sub authorities cannot be
            // encoded.
            if (subAuthCount > 255)
            {
                throw new FormatException("Too many sub authorities (max 255).");
            }

            var subAuths = new uint[subAuthCount];
            for (int i = 0; i < subAuthCount; i++)
            {
                var val = parts[i + 3];
                // Each sub authority must be an unsigned 32-bit decimal; values of 2^32 or more
                // fail here.
                if (!uint.TryParse(val, NumberStyles.None, CultureInfo.InvariantCulture, out subAuths[i]))
                {
                    throw new FormatException($"Invalid sub authority: '{val}'");
                }
            }

            // Collect the binary representation. According to MS-DTYP:
            // - Revision (1 byte)
            // - SubAuthorityCount (1 byte)
            // - IdentifierAuthority (6 bytes)
            // - SubAuthority[] (4 bytes each)
            var sidBinary = new byte[8 + 4 * subAuthCount];
            // The length is 8 header bytes plus 4 per sub authority; for example
            // "S-1-5-21-1-2-3-4" gives 8 + 4*5 = 28 bytes.
            sidBinary[0] = revision;
            sidBinary[1] = (byte)subAuthCount;

            // 6 bytes for identifier authority (big-endian)
            sidBinary[2] = (byte)((auth >> 40) & 0xFF);
            // The authority is big-endian, so 5 comes out as 00 00 00 00 00 05.
            sidBinary[3] = (byte)((auth >> 32) & 0xFF);
            sidBinary[4] = (byte)((auth >> 24) & 0xFF);
            sidBinary[5] = (byte)((auth >> 16) & 0xFF);
            sidBinary[6] = (byte)((auth >> 8) & 0xFF);
            sidBinary[7] = (byte)(auth & 0xFF);

            // subauthorities — 4 bytes each (little-endian)
            for (int i = 0; i < subAuthCount; i++)
            {
                var val = subAuths[i];
                var offset = 8 + (i * 4);
                // Sub authorities are little-endian, so 21 comes out as 15 00 00 00.
                sidBinary[offset] = (byte)(val & 0xFF);
                sidBinary[offset + 1] = (byte)((val >> 8) & 0xFF);
                sidBinary[offset + 2] = (byte)((val >> 16) & 0xFF);
                sidBinary[offset + 3] = (byte)((val >> 24) & 0xFF);
            }

            return sidBinary;
        }

        private static ulong ParseUInt64Flexible(string part)
        {
            part = part.Trim();
            // A "0x" prefix selects hex, so "0x5" and "5" parse to the same authority.
            if (part.StartsWith("0x", StringComparison.OrdinalIgnoreCase))
            {
                // hex
                return ulong.Parse(part.AsSpan(2), NumberStyles.HexNumber, CultureInfo.InvariantCulture);
            }
            else
            {
                // plain decimal
                return ulong.Parse(part, NumberStyles.None, CultureInfo.InvariantCulture);
            }
        }
    }
}
