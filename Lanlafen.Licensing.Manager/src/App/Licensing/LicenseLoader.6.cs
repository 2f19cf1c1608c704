/*
 * Gathers machine identifiers from WMI and converts license data between bytes and text.
 * CollectHardwareReport fills a HardwareReport with one record each from the first network adapter
 * configuration, disk drive and baseboard instance, while QueryFirstWmiValue returns only a
 * baseboard serial number. The date and byte helpers turn byte arrays into hex text or
 * three-character groups and back. Where a stream transform is used, the bytes go into a
 * MemoryStream that is rewound before a LicenseLoader transform reads it. WMI failures are
 * swallowed, so callers get empty strings or partly filled reports instead of exceptions.
 */
using System;
using System.IO;
using System.Management;
using System.Runtime.CompilerServices;

namespace App.Licensing
{
    internal sealed partial class LicenseLoader
    {

        /// <summary>
        /// Returns the SerialNumber of the first WIN32_BaseBoard instance that has a Product
        /// property and a non-null, non-empty serial, or an empty string if no instance qualifies
        /// or the query itself fails.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static string QueryFirstWmiValue()
        {

            try
            {
                string result = "";

                var t = new ManagementClass("WIN32_BaseBoard");
                var tmp = (ManagementObjectCollection)t.GetInstances();
                foreach (ManagementObject manage in tmp)
                {
                    // An error while reading one instance is swallowed, so the loop moves on to
                    // the next board.
                    try
                    {
                        if (result == string.Empty)
                        {
                            if (manage.Properties["Product"] == null)
                                continue;
                            if (manage["SerialNumber"] == null)
                                continue;
                            result = manage["SerialNumber"].ToString();//主板序列号
                            if (result.Length != 0)
                                break;
                            // An empty serial is reset and the loop continues, so a later board
                            // can still supply a value.
                            result = string.Empty;
                        }

                    }
                    catch { }

                }
                if (result == string.Empty)
                {
                    result = "";
                }
                return result;
            }
            catch
            {
                return "";
            }

        }


        /// <summary>
        /// Each of the three WMI queries sits in its own try block, so a failure in one class still
        /// lets the later ones add their records, and the report can come back partly filled or
        /// empty.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]

        internal static HardwareReport CollectHardwareReport()
        {

            HardwareReport result = new HardwareReport();

            try
            {

                var managementClass = new ManagementClass("Win32_NetworkAdapterConfiguration");

                var managementObjectCollection = (ManagementObjectCollection)managementClass.GetInstances();

                foreach (ManagementObject managementObject in managementObjectCollection)
                {
                    // A missing property still adds its field with an empty value, so the record
                    // keeps the same set of fields whatever WMI returns.
                    LicenseRecord record = new LicenseRecord(ResourceStrings.StringTable.GetString(9504));

                    if (managementObject[ResourceStrings.StringTable.GetString(9516)] != null)
                        AddRecordField(record, ResourceStrings.StringTable.GetString(9544), managementObject[ResourceStrings.StringTable.GetString(9572)].ToString(), "");
                    else
                        AddRecordField(record, ResourceStrings.StringTable.GetString(9600), "", "");

                    if (managementObject[ResourceStrings.StringTable.GetString(9628)] != null)
                        AddRecordField(record, ResourceStrings.StringTable.GetString(9646), managementObject[ResourceStrings.StringTable.GetString(9664)].ToString(), "");
                    else
                        AddRecordField(record, ResourceStrings.StringTable.GetString(9682), "", "");

                    if (managementObject[ResourceStrings.StringTable.GetString(9700)] != null)
                        AddRecordField(record, ResourceStrings.StringTable.GetString(9738), managementObject[ResourceStrings.StringTable.GetString(9776)].ToString(), "");
                    else
                        AddRecordField(record, ResourceStrings.StringTable.GetString(9814), "", "");

                    // The record is added to the serialized report and the loop stops, so only the
                    // first adapter configuration returned is recorded.
                    VisitKeyValue(GetSerializedObject(result), record);
                    break;
                }
            }
            catch { }
            try
            {

                ManagementClass t = new ManagementClass("WIN32_DiskDrive");
                ManagementObjectCollection tmp = (ManagementObjectCollection)t.GetInstances();
                foreach (ManagementObject manage1 in tmp)
                {
                    LicenseRecord record = new LicenseRecord(ResourceStrings.StringTable.GetString(9886));

                    if (manage1[ResourceStrings.StringTable.GetString(9900)] != null)
                        AddRecordField(record, ResourceStrings.StringTable.GetString(9928), manage1[ResourceStrings.StringTable.GetString(9956)].ToString(), "");
                    else
                        AddRecordField(record, ResourceStrings.StringTable.GetString(9984), "", "");

                    VisitKeyValue(GetSerializedObject(result), record);
                    // As with the adapters, only the first disk drive contributes a record.
                    break;
                }
            }
            catch { }
            try
            {

                ManagementClass t1 = new ManagementClass("WIN32_BaseBoard");
                ManagementObjectCollection tmp1 = (ManagementObjectCollection)t1.GetInstances();
                // Only the first baseboard instance is read, because the loop breaks after its
                // record is added.
                foreach (ManagementObject manage1 in tmp1)
                {
                    LicenseRecord record = new LicenseRecord(ResourceStrings.StringTable.GetString(10046));

                    if (manage1[ResourceStrings.StringTable.GetString(10068)] != null)
                        AddRecordField(record, ResourceStrings.StringTable.GetString(10096), manage1[ResourceStrings.StringTable.GetString(10124)].ToString(), "");
                    else
                        AddRecordField(record, ResourceStrings.StringTable.GetString(10152), "", "");

                    if (manage1[ResourceStrings.StringTable.GetString(10180)] != null)
                        AddRecordField(record, ResourceStrings.StringTable.GetString(10192), manage1[ResourceStrings.StringTable.GetString(10204)].ToString(), "");
                    else
                        AddRecordField(record, ResourceStrings.StringTable.GetString(10216), "", "");

                    if (manage1[ResourceStrings.StringTable.GetString(10228)] != null)
                        AddRecordField(record, ResourceStrings.StringTable.GetString(10254), manage1[ResourceStrings.StringTable.GetString(10280)].ToString(), "");
                    else
                        AddRecordField(record, ResourceStrings.StringTable.GetString(10306), "", "");

                    VisitKeyValue(GetSerializedObject(result), record);
                    break;
                }
            }
            catch { }
            return result;
        }


        /// <summary>
        /// Each byte from CollectHardwareBytes becomes two uppercase hex digits, so byte 10 becomes
        /// 0A and the string is twice the array length.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string ToHexString()
        {
            var hex = CollectHardwareBytes();
            var result = "";
            int i;
            for (i = 0; i < hex.Length; i++)
            {
                result += hex[i].ToString("X2");
            }
            return result;
        }


        /// <summary>
        /// The formatted year is split into two two-character halves, each parsed as a byte; if
        /// that text were 2031, the bytes would be 20 and 31. Month and day follow as bytes 2 and
        /// 3. byte.Parse throws if a half is not a number from 0 to 255.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string EncodeDate(DateTime expireDateTime)
        {
            byte[] bytes = new byte[4];
            bytes[0] = byte.Parse(expireDateTime.Year.ToString(ResourceStrings.StringTable.GetString(10340)).Substring(0, 2));
            bytes[1] = byte.Parse(expireDateTime.Year.ToString(ResourceStrings.StringTable.GetString(10348)).Substring(2, 2));
            bytes[2] = Convert.ToByte(expireDateTime.Month);
            bytes[3] = Convert.ToByte(expireDateTime.Day);
            // ConvertToString turns the four bytes into text, and DecodeDate later reads that text
            // back in three-character groups.
            string encString = (string)ConvertToString(bytes);
            return encString;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static DateTime DecodeDate(object encString)
        {
            // Every three characters become one byte, and integer division drops a trailing
            // partial group, so 13 characters give 4 bytes.
            byte[] bytes = new Byte[GetStringLength(encString) / 3];
            for (int i = 0; i < GetStringLength(encString) / 3; i++)
            {
                bytes[i] = StringToByte(SubstringOf(encString, i * 3, 3));
            }

            MemoryStream ms = new MemoryStream();
            ms.Write(bytes, 0, bytes.Length);
            // Rewinding is required because Write leaves the position at the end, and the
            // transform would otherwise read nothing.
            ms.Position = 0;
            LicenseLoader loader = new LicenseLoader();
            bytes = (byte[])InvokeStreamTransform1(loader, ms, true);

            // The year is rebuilt by formatting the first two bytes and joining their text before
            // parsing, while month and day come straight from bytes 2 and 3. Indexing throws if
            // the transform returns fewer than four bytes, and the constructor throws on an
            // invalid date.
            DateTime time = new DateTime(StringToInt(bytes[0].ToString(ResourceStrings.StringTable.GetString(10356)) + bytes[1].ToString(ResourceStrings.StringTable.GetString(10364))), bytes[2], bytes[3]);
            return time;
        }

        /// <summary>
        /// Uses lowercase hex, unlike ToHexString, so byte 10 becomes 0a, and the two outputs
        /// differ when compared as text.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string BytesToHexString(object bytes)
        {
            string encString = "";
            for (int i = 0; i < ((byte[])bytes).Length; i++)
            {
                encString += ((byte[])bytes)[i].ToString("x2");
            }
            return encString;
        }




        /// <summary>
        /// The argument must be a byte array: any other type fails the cast, and null fails when
        /// Length is read.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string ToCompressedString(object secretMessage)
        {
            System.IO.MemoryStream ms = new System.IO.MemoryStream();
            Byte[] firstGroup = (byte[])secretMessage;
            ms.Write(firstGroup, 0, firstGroup.Length);
            // The stream is rewound for the same reason as in DecodeDate, before
            // InvokeStreamTransform2 reads it.
            ms.Position = 0;
            LicenseLoader gson = new LicenseLoader();
            return (string)ResolveRecord(InvokeStreamTransform2(gson, ms, true));
        }
    }
}
