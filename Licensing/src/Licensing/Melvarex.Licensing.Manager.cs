/*
 * Reads values from WMI classes and converts data between byte arrays and strings for
 * LicenseLoader. One method scans every instance of a WMI class for the first non-empty property
 * value. Another reads the first instance of each of three WMI classes into one LicenseRecord per
 * class and adds those records to a LicenseSource. The static helpers turn their input into a byte
 * array, write it to a new MemoryStream rewound to position zero, pass that stream to a stream
 * method of a fresh LicenseLoader, and turn the output back into text. WMI failures are caught and
 * swallowed, so callers get empty or partial results instead of exceptions.
 */
namespace Licensing
{
    using System;
    using System.IO;
    using System.Management;
    using System.Runtime.CompilerServices;
    using v;

    internal sealed partial class LicenseLoader
    {
        /// <summary>
        /// Walks every instance of the queried WMI class. An instance qualifies only if one
        /// property is present and a second property's value is non-null; the method then reads a
        /// third property as a string and stops at the first non-empty one. Exceptions from a
        /// single instance are swallowed so the scan moves on to the next instance.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static string QueryFirstWmiValue()
        {
            string result;
            try
            {
                string value = string.Empty;

                ManagementClass managementClass = new ManagementClass(ResourceKeys.abj(8568));
                ManagementObjectCollection instances = (ManagementObjectCollection) GetManagementInstances(managementClass);
                ManagementObjectCollection.ManagementObjectEnumerator enumerator = (ManagementObjectCollection.ManagementObjectEnumerator) GetCollectionEnumerator(instances);
                try
                {
                    while (MoveNextObject(enumerator))
                    {
                        ManagementObject item = (ManagementObject) GetCurrentObject(enumerator);
                        try
                        {
                            // Skips any instance met after a value has already been captured.
                            if (!AreStringsEqual(value, string.Empty))
                            {
                                continue;
                            }
                            if (GetPropertyData(GetProperties(item), ResourceKeys.abj(8602)) == null)
                            {
                                continue;
                            }
                            if (GetPropertyValue(GetPropertyData(GetProperties(item), ResourceKeys.abj(8630))) == null)
                            {
                                continue;
                            }
                            value = GetPropertyValue(GetPropertyData(GetProperties(item), ResourceKeys.abj(8658))).ToString();
                            if (GetStringLength(value) != 0)
                            {
                                break;
                            }
                            // An empty string from the property is cleared so that the next
                            // instance is still tried.
                            value = string.Empty;
                        }
                        catch
                        {
                        }
                    }
                }
                finally
                {
                    // Disposal sits in finally so the enumerator is released even when the loop
                    // exits by break or by an exception.
                    if (enumerator != null)
                    {
                        DisposeObject(enumerator);
                    }
                }
                if (AreStringsEqual(value, string.Empty))
                {
                    value = "";
                }
                result = value;
            }
            catch
            {
                // Any failure while creating the class or enumerating it gives an empty string, so
                // callers cannot tell a failure from a missing value.
                result = "";
            }
            return result;
        }

        /// <summary>
        /// Runs three independent query blocks, each reading only the first instance of its WMI
        /// class. A failure in one block drops only that block's record, so the returned source
        /// holds between zero and three records, added in block order.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static LicenseSource CollectHardwareReport()
        {
            LicenseSource source = new LicenseSource();
            ManagementObjectCollection instances = null;
            ManagementClass managementClass = null;
            try
            {
                managementClass = new ManagementClass(ResourceKeys.abj(8686));
                instances = (ManagementObjectCollection) GetManagementInstances(managementClass);
                ManagementObjectCollection.ManagementObjectEnumerator enumerator = (ManagementObjectCollection.ManagementObjectEnumerator) GetCollectionEnumerator(instances);
                try
                {
                    if (MoveNextObject(enumerator))
                    {
                        ManagementObject item = (ManagementObject) GetCurrentObject(enumerator);
                        LicenseRecord Data = new LicenseRecord(ResourceKeys.abj(8710));
                        // The property value is checked for null before ToString is called. A
                        // missing value is stored as an empty string, so the record gets an entry
                        // in either case.
                        if (GetPropertyValue(GetPropertyData(GetProperties(item), ResourceKeys.abj(8722))) != null)
                        {
                            InvokeSetValue(Data, ResourceKeys.abj(8750), GetPropertyValue(GetPropertyData(GetProperties(item), ResourceKeys.abj(8778))).ToString(), "");
                        }
                        else
                        {
                            InvokeSetValue(Data, ResourceKeys.abj(8806), "", "");
                        }
                        if (GetPropertyValue(GetPropertyData(GetProperties(item), ResourceKeys.abj(8834))) != null)
                        {
                            InvokeSetValue(Data, ResourceKeys.abj(8852), GetPropertyValue(GetPropertyData(GetProperties(item), ResourceKeys.abj(8870))).ToString(), "");
                        }
                        else
                        {
                            InvokeSetValue(Data, ResourceKeys.abj(8888), "", "");
                        }
                        if (GetPropertyValue(GetPropertyData(GetProperties(item), ResourceKeys.abj(8906))) != null)
                        {
                            InvokeSetValue(Data, ResourceKeys.abj(8944), GetPropertyValue(GetPropertyData(GetProperties(item), ResourceKeys.abj(8982))).ToString(), "");
                        }
                        else
                        {
                            InvokeSetValue(Data, ResourceKeys.abj(9020), "", "");
                        }
                        // The record is added to the source only after all its entries are set,
                        // and only when the class returned at least one instance.
                        InvokeItemHandle(InvokeGetResult(source), Data);
                    }
                }
                finally
                {
                    if (enumerator != null)
                    {
                        DisposeObject(enumerator);
                    }
                }
            }
            catch
            {
            }
            // This block reuses the managementClass and instances variables from the first block,
            // but it does not depend on the first block succeeding.
            try
            {
                managementClass = new ManagementClass(ResourceKeys.abj(9058));
                instances = (ManagementObjectCollection) GetManagementInstances(managementClass);
                ManagementObjectCollection.ManagementObjectEnumerator enumerator = (ManagementObjectCollection.ManagementObjectEnumerator) GetCollectionEnumerator(instances);
                try
                {
                    if (MoveNextObject(enumerator))
                    {
                        ManagementObject item = (ManagementObject) GetCurrentObject(enumerator);
                        LicenseRecord secondRecord = new LicenseRecord(ResourceKeys.abj(9092));
                        if (GetPropertyValue(GetPropertyData(GetProperties(item), ResourceKeys.abj(9106))) != null)
                        {
                            InvokeSetValue(secondRecord, ResourceKeys.abj(9134), GetPropertyValue(GetPropertyData(GetProperties(item), ResourceKeys.abj(9162))).ToString(), "");
                        }
                        else
                        {
                            InvokeSetValue(secondRecord, ResourceKeys.abj(9190), "", "");
                        }
                        InvokeItemHandle(InvokeGetResult(source), secondRecord);
                    }
                }
                finally
                {
                    if (enumerator != null)
                    {
                        DisposeObject(enumerator);
                    }
                }
            }
            catch
            {
            }
            try
            {
                managementClass = new ManagementClass(ResourceKeys.abj(9218));
                instances = (ManagementObjectCollection) GetManagementInstances(managementClass);
                ManagementObjectCollection.ManagementObjectEnumerator enumerator = (ManagementObjectCollection.ManagementObjectEnumerator) GetCollectionEnumerator(instances);
                try
                {
                    if (MoveNextObject(enumerator))
                    {
                        ManagementObject item = (ManagementObject) GetCurrentObject(enumerator);
                        LicenseRecord thirdRecord = new LicenseRecord(ResourceKeys.abj(9252));
                        if (GetPropertyValue(GetPropertyData(GetProperties(item), ResourceKeys.abj(9274))) != null)
                        {
                            InvokeSetValue(thirdRecord, ResourceKeys.abj(9302), GetPropertyValue(GetPropertyData(GetProperties(item), ResourceKeys.abj(9330))).ToString(), "");
                        }
                        else
                        {
                            InvokeSetValue(thirdRecord, ResourceKeys.abj(9358), "", "");
                        }
                        if (GetPropertyValue(GetPropertyData(GetProperties(item), ResourceKeys.abj(9386))) != null)
                        {
                            InvokeSetValue(thirdRecord, ResourceKeys.abj(9398), GetPropertyValue(GetPropertyData(GetProperties(item), ResourceKeys.abj(9410))).ToString(), "");
                        }
                        else
                        {
                            InvokeSetValue(thirdRecord, ResourceKeys.abj(9422), "", "");
                        }
                        if (GetPropertyValue(GetPropertyData(GetProperties(item), ResourceKeys.abj(9434))) != null)
                        {
                            InvokeSetValue(thirdRecord, ResourceKeys.abj(9460), GetPropertyValue(GetPropertyData(GetProperties(item), ResourceKeys.abj(9486))).ToString(), "");
                        }
                        else
                        {
                            InvokeSetValue(thirdRecord, ResourceKeys.abj(9512), "", "");
                        }
                        InvokeItemHandle(InvokeGetResult(source), thirdRecord);
                    }
                }
                finally
                {
                    if (enumerator != null)
                    {
                        DisposeObject(enumerator);
                    }
                }
            }
            catch
            {
            }
            return source;
        }

        /// <summary>
        /// Gets bytes from CollectSystemInfo and appends each byte, formatted with one fixed format
        /// string, in array order.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string FormatHashAsHex()
        {
            byte[] hash = this.CollectSystemInfo();
            string str = "";
            for (int i = 0; i < hash.Length; i++)
            {
                str = (string) ConcatPair(str, hash[i].ToString(ResourceKeys.abj(9538)));
            }
            return str;
        }

        /// <summary>
        /// Packs the date into four bytes: the first two and the next two characters of the
        /// formatted year, then the month, then the day. If the year formats as 2024, those
        /// characters are "20" and "24". The byte array is then handed to GetHashValue for the
        /// string result.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string EncodeDateToString(DateTime dateTime)
        {
            byte[] data = new byte[4];
            data[0] = ToByteFromString(SubstringAt(dateTime.Year.ToString(ResourceKeys.abj(9546)), 0, 2));
            data[1] = ToByteFromString(SubstringAt(dateTime.Year.ToString(ResourceKeys.abj(9554)), 2, 2));
            data[2] = ToByteFromInt(dateTime.Month);
            data[3] = ToByteFromInt(dateTime.Day);
            return (string) GetHashValue(data);
        }

        /// <summary>
        /// Reads the input in three-character groups, each group becoming one byte, so a
        /// 12-character string yields 4 bytes from offsets 0, 3, 6 and 9. Characters past the last
        /// full group are ignored.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static DateTime DecodeDateFromString(object strData)
        {
            byte[] buffer = new byte[GetStringLength(strData) / 3];
            for (int i = 0; i < (GetStringLength(strData) / 3); i++)
            {
                buffer[i] = ToByteFromString(SubstringAt(strData, i * 3, 3));
            }
            MemoryStream stream = new MemoryStream();
            WriteStream(stream, buffer, 0, buffer.Length);
            SetStreamPosition(stream, 0L);
            LicenseLoader loader = new LicenseLoader();
            // The processed stream must give at least four bytes, laid out like the bytes
            // EncodeDateToString builds. Fewer bytes throw on indexing, and an out-of-range month
            // or day makes the DateTime constructor throw.
            buffer = (byte[]) InvokeAfyStream(loader, stream, true);
            // The year is rebuilt by joining the text of the first two bytes. This round-trips
            // only if the format pads each byte to two digits: year 2005 gives bytes 20 and 5,
            // which must print as "20" and "05".
            return new DateTime(ToInt32FromString(ConcatPair(buffer[0].ToString(ResourceKeys.abj(9562)), buffer[1].ToString(ResourceKeys.abj(9570)))), (int) buffer[2], (int) buffer[3]);
        }

        /// <summary>
        /// The argument must be a byte array, since it is cast to byte[] for each element. An empty
        /// array returns an empty string.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string FormatBytesAsHex(object btData)
        {
            string str = "";
            for (int i = 0; i <= (((Array) btData).Length - 1); i++)
            {
                str = (string) ConcatPair(str, ((byte[]) btData)[i].ToString(ResourceKeys.abj(9578)));
            }
            return str;
        }

        /// <summary>
        /// Writes every byte of the input array into the stream and returns the text form of the
        /// stream method's output. The input must be an array whose length matches the bytes
        /// written.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string CompressObjectToString(object btData)
        {
            MemoryStream serializationStream = new MemoryStream();
            WriteStream(serializationStream, btData, 0, ((Array) btData).Length);
            // Writing leaves a MemoryStream positioned at its end, so the stream is rewound before
            // the loader reads it.
            SetStreamPosition(serializationStream, 0L);
            LicenseLoader loader = new LicenseLoader();
            return (string) GetAhjValue(InvokeAftStream(loader, serializationStream, true));
        }

        /// <summary>
        /// Each character of the message becomes one byte through ToByte. The bytes go through the
        /// keyed stream method with byPass, and the Base64 text of the result is passed on to
        /// GetAghValue.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string ProtectStringWithKey(object strMsg, object byPass)
        {
            byte[] buffer = new byte[GetStringLength(strMsg)];
            for (int i = 0; i < GetStringLength(strMsg); i++)
            {
                buffer[i] = ToByte(GetCharAt(strMsg, i));
            }
            MemoryStream serializationStream = new MemoryStream();
            WriteStream(serializationStream, buffer, 0, buffer.Length);
            SetStreamPosition(serializationStream, 0L);
            LicenseLoader loader = new LicenseLoader();
            byte[] result = (byte[]) InvokeAfwStream(loader, serializationStream, byPass, true);
            return (string) GetAghValue(ToBase64String(result));
        }

        /// <summary>
        /// Takes the same path as ProtectStringWithKey, including the same keyed stream method. The
        /// only difference is that the plain Base64 text is returned without the final GetAghValue
        /// step.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string UnprotectStringWithKey(object strMsg, object byPass)
        {
            byte[] buffer = new byte[GetStringLength(strMsg)];
            for (int i = 0; i < GetStringLength(strMsg); i++)
            {
                buffer[i] = ToByte(GetCharAt(strMsg, i));
            }
            MemoryStream serializationStream = new MemoryStream();
            WriteStream(serializationStream, buffer, 0, buffer.Length);
            SetStreamPosition(serializationStream, 0L);
            LicenseLoader loader = new LicenseLoader();
            byte[] result = (byte[]) InvokeAfwStream(loader, serializationStream, byPass, true);
            return (string) ToBase64String(result);
        }

        /// <summary>
        /// Base64-decodes the input and passes the bytes through a different keyed stream method.
        /// Each output byte is then cast directly to a char, so every character falls in the range
        /// U+0000 to U+00FF.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string DecodeCharsWithKey(object strMsg, object byPass)
        {
            byte[] buffer = (byte[]) FromBase64String(strMsg);
            MemoryStream serializationStream = new MemoryStream();
            WriteStream(serializationStream, buffer, 0, buffer.Length);
            SetStreamPosition(serializationStream, 0L);
            LicenseLoader loader = new LicenseLoader();
            byte[] result = (byte[]) InvokeAfzStream(loader, serializationStream, byPass, true);
            string str = "";
            for (int i = 0; i < result.Length; i++)
            {
                str = (string) ConcatObjects(str, (object) ((char) result[i]));
            }
            return str;
        }

        /// <summary>
        /// Despite its parameter name, this method reads a string: each character is mapped to one
        /// byte through ToByte. It finishes with the same GetHashValue step used by
        /// EncodeDateToString.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string ConvertBytesToString(object btData)
        {
            byte[] data = new byte[GetStringLength(btData)];
            for (int i = 0; i < GetStringLength(btData); i++)
            {
                data[i] = ToByte(GetCharAt(btData, i));
            }
            return (string) GetHashValue(data);
        }

        /// <summary>
        /// Parses three-character groups into bytes as DecodeDateFromString does and runs the same
        /// stream method. It then maps every resulting byte through ToCharFromByte instead of
        /// reading a date, so any output length is accepted.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string DecodeTripletsToString(object strData)
        {
            byte[] buffer = new byte[GetStringLength(strData) / 3];
            for (int i = 0; i < (GetStringLength(strData) / 3); i++)
            {
                buffer[i] = ToByteFromString(SubstringAt(strData, i * 3, 3));
            }
            MemoryStream stream = new MemoryStream();
            WriteStream(stream, buffer, 0, buffer.Length);
            SetStreamPosition(stream, 0L);
            LicenseLoader loader = new LicenseLoader();
            buffer = (byte[]) InvokeAfyStream(loader, stream, true);
            string str = "";
            for (int b = 0; b < buffer.Length; b++)
            {
                str = (string) ConcatObjects(str, (object) ToCharFromByte(buffer[b]));
            }
            return str;
        }
    }
}
