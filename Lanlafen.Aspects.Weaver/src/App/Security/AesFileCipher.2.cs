/*
 * Builds machine-identity data and hashes of identity text for the license code in this partial
 * class. GetMachineInfo reads three management classes in turn and takes only the first instance
 * of each. Each instance's property values go into a LicenseRecord row, which is submitted into
 * one shared CompressionStream. That stream is then written through a writer backed by an
 * in-memory buffer, whose bytes are returned. The static helpers hash UTF-16 text with SHA-256,
 * write prepared data to a file, and join selected identity values with looked-up separators.
 */
namespace App.Security
{
    #region Using Directives
    using System;
    using System.IO;
    using System.Management;
    using System.Runtime.CompilerServices;
    using System.Text;
    using System.Security.Cryptography;

    #endregion

    /// <summary>
    /// Collects machine information and hashes identity values.
    /// </summary>
    internal sealed partial class AesFileCipher
    {
        /// <summary>
        /// Gathers the machine information from the management classes.
        /// </summary>
        /// <returns>The serialized machine information.</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public byte[] GetMachineInfo()
        {
            // The memory stream is the final byte sink; the StreamWriter on top of it is the
            // target that WriteTo receives once all rows are submitted.
            var machineInfo = new System.IO.MemoryStream();
            var sr = new System.IO.StreamWriter(machineInfo);
            // One CompressionStream collects the rows from all three management classes, so their
            // submission order is the order they reach the writer.
            CompressionStream sb = new CompressionStream();

            // The management class name comes from the message table by index, as do all property
            // names, labels and separators below.
            ManagementClass mc = new ManagementClass(ResourceLookup.MessageTable.f2ZLu9HUqh(3504));
            ManagementObjectCollection moc = mc.GetInstances();
            foreach (ManagementObject mo in moc)
            {
                // A new row is made for this instance with a label read from the message table.
                var row = new LicenseRecord(ResourceLookup.MessageTable.f2ZLu9HUqh(3528));

                // If the checked property is non-null, a value read from the instance is applied;
                // otherwise an entry with an empty value is applied under another label. Either
                // way this slot adds an entry.
                if (mo[ResourceLookup.MessageTable.f2ZLu9HUqh(3540)] != null)
                    ApplyValues(row, ResourceLookup.MessageTable.f2ZLu9HUqh(3568), mo[ResourceLookup.MessageTable.f2ZLu9HUqh(3596)].ToString(), "");
                else
                    ApplyValues(row, ResourceLookup.MessageTable.f2ZLu9HUqh(3624), "", "");
                // Second property slot, using the same present-or-empty pattern as the first.
                if (mo[ResourceLookup.MessageTable.f2ZLu9HUqh(3652)] != null)
                    ApplyValues(row, ResourceLookup.MessageTable.f2ZLu9HUqh(3670), mo[ResourceLookup.MessageTable.f2ZLu9HUqh(3688)].ToString(), "");
                else
                    ApplyValues(row, ResourceLookup.MessageTable.f2ZLu9HUqh(3706), "", "");
                // Third property slot for this class.
                if (mo[ResourceLookup.MessageTable.f2ZLu9HUqh(3724)] != null)
                    ApplyValues(row, ResourceLookup.MessageTable.f2ZLu9HUqh(3762), mo[ResourceLookup.MessageTable.f2ZLu9HUqh(3800)].ToString(), "");
                else
                    ApplyValues(row, ResourceLookup.MessageTable.f2ZLu9HUqh(3838), "", "");

                // The row goes into the nested result of the shared stream, so it is kept with the
                // rows from the other classes.
                SubmitItem(GetNestedResult(sb), row);
                // Only the first instance is used. If the class has no instances, no row is
                // submitted for it and the method goes on.
                break;
            }

            // The variables are reused for a second management class; this row has one property
            // slot.
            mc = new ManagementClass(ResourceLookup.MessageTable.f2ZLu9HUqh(3876));
            moc = mc.GetInstances();
            foreach (ManagementObject mo in moc)
            {
                var row = new LicenseRecord(ResourceLookup.MessageTable.f2ZLu9HUqh(3910));

                if (mo[ResourceLookup.MessageTable.f2ZLu9HUqh(3924)] != null)
                    ApplyValues(row, ResourceLookup.MessageTable.f2ZLu9HUqh(3952), mo[ResourceLookup.MessageTable.f2ZLu9HUqh(3980)].ToString(), "");
                else
                    ApplyValues(row, ResourceLookup.MessageTable.f2ZLu9HUqh(4008), "", "");

                // Submitted into the same shared stream, after the first class's row.
                SubmitItem(GetNestedResult(sb), row);
                break;
            }

            // Third management class, with three property slots like the first.
            mc = new ManagementClass(ResourceLookup.MessageTable.f2ZLu9HUqh(4036));
            moc = mc.GetInstances();
            foreach (ManagementObject mo in moc)
            {
                var row = new LicenseRecord(ResourceLookup.MessageTable.f2ZLu9HUqh(4070));

                if (mo[ResourceLookup.MessageTable.f2ZLu9HUqh(4092)] != null)
                    ApplyValues(row, ResourceLookup.MessageTable.f2ZLu9HUqh(4120), mo[ResourceLookup.MessageTable.f2ZLu9HUqh(4148)].ToString(), "");
                else
                    ApplyValues(row, ResourceLookup.MessageTable.f2ZLu9HUqh(4176), "", "");
                if (mo[ResourceLookup.MessageTable.f2ZLu9HUqh(4204)] != null)
                    ApplyValues(row, ResourceLookup.MessageTable.f2ZLu9HUqh(4216), mo[ResourceLookup.MessageTable.f2ZLu9HUqh(4228)].ToString(), "");
                else
                    ApplyValues(row, ResourceLookup.MessageTable.f2ZLu9HUqh(4240), "", "");
                if (mo[ResourceLookup.MessageTable.f2ZLu9HUqh(4252)] != null)
                    ApplyValues(row, ResourceLookup.MessageTable.f2ZLu9HUqh(4278), mo[ResourceLookup.MessageTable.f2ZLu9HUqh(4304)].ToString(), "");
                else
                    ApplyValues(row, ResourceLookup.MessageTable.f2ZLu9HUqh(4330), "", "");

                // The last row is submitted before the stream is serialized, so every submitted
                // row comes before WriteTo.
                SubmitItem(GetNestedResult(sb), row);
                break;
            }
            // The collected stream is written out through the writer into the memory stream whose
            // bytes are returned.
            WriteTo(sb, sr);

            // ToArray copies the buffer's contents into a new array sized to the data written, not
            // the whole capacity.
            return machineInfo.ToArray();
        }

        /// <summary>
        /// Creates the hash of the specified text as text.
        /// </summary>
        /// <param name="text">The text.</param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string CreateHash(object text)
        {
            // Gives the 32-byte SHA-256 digest of the text's UTF-16 bytes, which ToTextValue then
            // turns into text.
            var hash = CreateHashBuff(text);

            return (string)ToTextValue(hash);
        }

        /// <summary>
        /// Creates the SHA-256 hash of the specified text.
        /// </summary>
        /// <param name="text">The text.</param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static byte[] CreateHashBuff(object text)
        {
            // The argument is cast to string, so a non-string throws InvalidCastException. A null
            // reaches GetBytes, which throws ArgumentNullException.
            var data = Encoding.Unicode.GetBytes((string)text);
            // A new SHA-256 instance is created on each call, so calls share no hashing state.
            var hashProvider = SHA256.Create();
            var hash = hashProvider.ComputeHash(data);

            return hash;
        }

        /// <summary>
        /// Creates the SHA-256 hash of the specified text with its bytes reversed.
        /// </summary>
        /// <param name="text">The text.</param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static byte[] CreateReversedHashBuff(object text)
        {
            // Encoding.Unicode is UTF-16 little-endian, two bytes per basic character.
            var data = Encoding.Unicode.GetBytes((string)text);
            // The whole byte array is reversed, so the bytes inside each character swap too. For
            // example, "AB" gives 41 00 42 00, which becomes 00 42 00 41 before hashing.
            Array.Reverse(data);
            var hashProvider = SHA256.Create();
            var hash = hashProvider.ComputeHash(data);

            return hash;
        }

        /// <summary>
        /// Creates the hash of the specified text in its alternate text form.
        /// </summary>
        /// <param name="text">The text.</param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string CreateHashText(object text)
        {
            // Hashes the same way as CreateHash; only the conversion of the digest to text
            // differs.
            var hash = CreateHashBuff(text);

            return (string)aaieapSJcx1yc7wNsux(hash);
        }

        /// <summary>
        /// Writes the prepared data to the specified file.
        /// </summary>
        /// <param name="v">The file path.</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void Write(object v)
        {
            Stream fileStream = null;
            // The data to write is a CompressionStream from GetLoadedValue; the cast throws if it
            // holds any other type.
            var source = (CompressionStream)GetLoadedValue();
            byte[] buffer = (byte[])ResolveNested(source);

            // FileMode.Create replaces an existing file's contents or makes a new file at the
            // given path.
            fileStream = new FileStream((string)v, FileMode.Create, FileAccess.ReadWrite);
            fileStream.Write(buffer, 0, buffer.Length);
            fileStream.Close();
        }

        /// <summary>
        /// Joins the selected identity values, starting with the source value.
        /// </summary>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static string BuildMachineString(bool includeSource, bool includeTarget, bool includeFallback, bool includeCached)
        {
            // Starts empty, so each optional part adds a separator only after something is already
            // present. No leading separator appears.
            var stringmachine = string.Empty;
            if (includeSource == true)
            {
                // GetSourceValue must give a string; a null result would make the Length check
                // below throw when a later part is included.
                stringmachine = (string)GetSourceValue();
            }
            if (includeTarget == true)
            {
                // Example: with source off and target and fallback on, the result is the target
                // value, a separator, then the fallback value. If the source value is empty, the
                // target is appended with no separator.
                if (stringmachine.Length > 0)
                {
                    stringmachine = stringmachine + ResourceLookup.MessageTable.f2ZLu9HUqh(4356);
                }
                // Appending a null target value leaves the string unchanged, since string
                // concatenation treats null as empty.
                stringmachine = stringmachine + GetTargetValue();
            }
            if (includeFallback == true)
            {
                if (stringmachine.Length > 0)
                {
                    stringmachine = stringmachine + ResourceLookup.MessageTable.f2ZLu9HUqh(4362);
                }
                // The fallback part follows the target part whenever both are selected, so the
                // flags control which parts appear but not their order.
                stringmachine = stringmachine + GetFallbackValue();
            }
            if (includeCached == true)
            {
                if (stringmachine.Length > 0)
                {
                    stringmachine = stringmachine + ResourceLookup.MessageTable.f2ZLu9HUqh(4368);
                }
                // The cached value is always last when selected.
                stringmachine = stringmachine + GetCachedValue();
            }
            return stringmachine;
        }

        /// <summary>
        /// Joins the selected identity values, starting with the stored value.
        /// </summary>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static string BuildStoredMachineString(bool includeStored, bool includeTarget, bool includeFallback, bool includeCached)
        {
            // Same joining rules as BuildMachineString, except the first part comes from
            // GetStoredValue.
            var createmachine = string.Empty;

            if (includeStored == true)
            {
                // A null stored value would make the Length checks below throw when any later part
                // is included.
                createmachine = (string)GetStoredValue();
            }
            if (includeTarget == true)
            {
                if (createmachine.Length > 0)
                {
                    // Separator strings here use their own message-table indices, separate from
                    // those in BuildMachineString.
                    createmachine = createmachine + ResourceLookup.MessageTable.f2ZLu9HUqh(4374);
                }
                createmachine = createmachine + GetTargetValue();
            }
            if (includeFallback == true)
            {
                if (createmachine.Length > 0)
                {
                    createmachine = createmachine + ResourceLookup.MessageTable.f2ZLu9HUqh(4380);
                }
                createmachine = createmachine + GetFallbackValue();
            }
            if (includeCached == true)
            {
                if (createmachine.Length > 0)
                {
                    createmachine = createmachine + ResourceLookup.MessageTable.f2ZLu9HUqh(4386);
                }
                createmachine = createmachine + GetCachedValue();
            }

            // Returns an empty string when no flag is set.
            return createmachine;
        }
    }
}
