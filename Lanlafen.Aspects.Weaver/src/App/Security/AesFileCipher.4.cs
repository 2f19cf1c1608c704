/*
 * Reads machine identity values through WMI and converts dates and byte arrays to and from text
 * forms for the partial AesFileCipher class. GetFirstNonEmptyValue scans network adapter
 * configurations for a usable MacAddress. CollectHardwareReport queries Win32_BIOS,
 * Win32_Processor and Win32_BaseBoard in turn, builds one LicenseRecord from the first instance of
 * each, and passes it to SubmitItem with the result of GetNestedResult on one shared
 * CompressionStream. The date and byte helpers copy data into a rewound MemoryStream and hand it,
 * with a new AesFileCipher, to stream-reading helpers.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Security;
using System.ServiceModel;
using System.Windows.Forms;
using System.Management;
using System.Runtime.CompilerServices;


namespace App.Security
{
    internal sealed partial class AesFileCipher
    {
    
        /// <summary>
        /// Returns the MacAddress of the first adapter configuration holding a non-null, non-empty
        /// one, or an empty string when no adapter has one or the WMI query throws.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static string GetFirstNonEmptyValue()
        { 
            try
            {
                String sMacAddress = "";
                // определить адрес
                ManagementClass mc = new ManagementClass("Win32_NetworkAdapterConfiguration");
                ManagementObjectCollection moc = mc.GetInstances();
                foreach (ManagementObject mo in moc)
                {
                    // A failure reading one adapter is swallowed so the scan moves on to the next
                    // adapter.
                    try
                    {
                        // An adapter whose MacAddress is an empty string leaves the value empty,
                        // so the loop keeps going instead of breaking.
                        if (sMacAddress == "")
                        {
                            // Both the property entry and its value are checked for null before
                            // ToString is called on the value.
                            if (mo.Properties["MacAddress"] != null && mo.GetPropertyValue("MacAddress") != null)
                            {
                                sMacAddress = mo.GetPropertyValue("MacAddress").ToString();
                                if (sMacAddress.Length != 0)
                                {
                                    break;
                                }
                            }
                        }
                    }
                    catch {  }
                }
                if (sMacAddress == "") sMacAddress = "";
                return sMacAddress;
            }
            catch
            {
                return "";
            }
        }
        
     

        #region // Bios serial
        /// <summary>
        /// Builds one CompressionStream and adds at most three LicenseRecords to it, one per WMI
        /// class. Each query has its own try, so a class that throws or has no instances adds
        /// nothing and the next query still runs.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static CompressionStream CollectHardwareReport()
        {
            CompressionStream bios = new CompressionStream();

            ManagementClass manag = null;
            ManagementObjectCollection manag1 = null;
            try
            {
                manag = new ManagementClass("Win32_BIOS");
                manag1 = manag.GetInstances();

                foreach (ManagementObject manag2 in manag1)
                {
                    // A null property is recorded as an empty string rather than skipped, so the
                    // same keys are applied whether or not WMI supplied a value.
                    LicenseRecord temp = new LicenseRecord("Name");
                    if (manag2.GetPropertyValue("Name") != null)
                    {
                        ApplyValues(temp, "Data", manag2.GetPropertyValue("Name").ToString(), "");
                    }
                    else
                    {
                        ApplyValues(temp, "Data", "", "");
                    }
                    if (manag2.GetPropertyValue("CodeSet") != null)
                    {
                        // The BIOS CodeSet value is stored under the MacAddress key.
                        ApplyValues(temp, "MacAddress", manag2.GetPropertyValue("CodeSet").ToString(), "");
                    }
                    else
                    {
                        ApplyValues(temp, "MacAddress", "", "");
                    }
                    if (manag2.GetPropertyValue("IdentificationCode") != null)
                    {
                        ApplyValues(temp, "IdentificationCode", manag2.GetPropertyValue("IdentificationCode").ToString(), "");
                    }
                    else
                    {
                        ApplyValues(temp, "IdentificationCode", "", "");
                    }
                    // The break keeps only the first BIOS instance.
                    SubmitItem(GetNestedResult(bios), temp);
                    break;
                }
            }
            catch
            {
            }

            try
            {
                manag = new ManagementClass("Win32_Processor");
                manag1 = manag.GetInstances();
                foreach (ManagementObject manag2 in manag1)
                {
                    // The processor record is constructed with the name MacAddress and carries the
                    // ProcessorId.
                    LicenseRecord temp = new LicenseRecord("MacAddress");
                    if (manag2.GetPropertyValue("ProcessorId") != null)
                    {
                        ApplyValues(temp, "ProcessorId", manag2.GetPropertyValue("ProcessorId").ToString(), "");
                    }
                    else
                    {
                        ApplyValues(temp, "ProcessorId", "", "");
                    }

                    SubmitItem(GetNestedResult(bios), temp);
                    break;
                }
            }
            catch
            {
            }

            try
            {
                manag = new ManagementClass("Win32_BaseBoard");
                manag1 = manag.GetInstances();
                foreach (ManagementObject manag2 in manag1)
                {
                    // The baseboard Product value goes under Data, alongside Manufacturer and
                    // Name.
                    LicenseRecord temp = new LicenseRecord("SerialNumber");
                    if (manag2.GetPropertyValue("Product") != null)
                    {
                        ApplyValues(temp, "Data", manag2.GetPropertyValue("Product").ToString(), "");
                    }
                    else
                    {
                        ApplyValues(temp, "Data", "", "");
                    }
                    if (manag2.GetPropertyValue("Manufacturer") != null)
                    {
                        ApplyValues(temp, "Manufacturer", manag2.GetPropertyValue("Manufacturer").ToString(), "");
                    }
                    else
                    {
                        ApplyValues(temp, "Manufacturer", "", "");
                    }
                    if (manag2.GetPropertyValue("Name") != null)
                    {
                        ApplyValues(temp, "Name", manag2.GetPropertyValue("Name").ToString(), "");
                    }
                    else
                    {
                        ApplyValues(temp, "Name", "", "");
                    }

                    SubmitItem(GetNestedResult(bios), temp);
                    break;
                }
            }
            catch
            {
            }
            // Returned even when every query failed, in which case nothing was submitted to it.
            return bios;
        }
        #endregion

        /// <summary>
        /// Formats each byte from A96XOZeoUr as two lowercase hex digits, so bytes 0x0A and 0xFF
        /// give "0aff".
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string ToHexString()
        {
            byte[] digest = A96XOZeoUr();
            string data = "";
            for (int i = 0; i < digest.Length; i++)
            {
                data = data + (digest[i].ToString("x2"));
            }
            return data;
        }
        #region // For dates
        /// <summary>
        /// Splits the four-digit year into two-digit halves, each parsed by ParseByte, and then
        /// adds month and day. For example, 2024-03-15 gives the parsed "20" and "24", then 3 and
        /// 15. A year below 1000 makes Substring throw.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static String EncodeDateToString(DateTime objDate)
        {
            byte[] date = new byte[4];
            date[0] = ParseByte(objDate.Year.ToString().Substring(0, 2));
            date[1] = ParseByte(objDate.Year.ToString().Substring(2, 2));
            date[2] = (byte)objDate.Month;
            date[3] = (byte)objDate.Day;
            return (string)ToTextValue(date);
        }
        #endregion


        #region // Encodings methods
        /// <summary>
        /// Reads the input string as three-character groups and ignores any trailing characters
        /// past a multiple of three. Each group is parsed by ParseByte, and the bytes go through
        /// ReadEntryFromStream, whose first four bytes are read as the year halves, month and day.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static DateTime DecodeDateFromBytes(object obj)
        {
            byte[] values = new byte[(obj as String).Length / 3];
            for (int i = 0; i < (obj as String).Length / 3; i++)
            {
                values[i] = ParseByte((obj as String).Substring(i * 3, 3));
            }
            MemoryStream memorystream = new MemoryStream();
            memorystream.Write(values, 0, values.Length);
            // Rewinding makes the following read start at the first written byte instead of at the
            // end of the stream.
            memorystream.Position = 0;
            AesFileCipher base32 = new AesFileCipher();
            values = (byte[])ReadEntryFromStream(base32, memorystream, true);

            // The year is rebuilt by joining the decimal text of the first two bytes, so 20 and 24
            // give 2024, while 20 and 5 give 205.
            return new DateTime(Convert.ToInt32(values[0].ToString() + values[1].ToString()), values[2], values[3]);
        }
        /// <summary>
        /// Concatenates each byte's decimal text with no separator, so {12, 34} and {1, 234} both
        /// give "1234".
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static String BytesToDecimalString(object obj)
        {
            string val = "";
            for (int i = 0; i < ((byte[])obj).Length; i++)
            {
                val += ((byte[])obj)[i].ToString();
            }
            return val;
        }
        /// <summary>
        /// Copies the array into a stream rewound to the start, passes the result of
        /// ReadStreamValue with a new AesFileCipher to ForwardToSenaryAlt, and casts that result to
        /// string.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static String CompressToString(object obj)
        {

            MemoryStream memorystream = new MemoryStream();
            memorystream.Write((byte[])obj, 0, ((byte[])obj).Length);
            memorystream.Position = 0;
            AesFileCipher base32 = new AesFileCipher();
            return (string)ForwardToSenaryAlt(ReadStreamValue(base32, memorystream, true));
        }
        #endregion

           
    }
}
