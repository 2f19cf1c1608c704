/*
 * Builds two machine identifiers as strings through native Windows calls. MacAddressReader has
 * GetAdaptersInfo fill an unmanaged buffer with adapter records, grows the buffer once if it is
 * too small, and formats the hardware address bytes of the first record. DiskSerialReader opens
 * numbered device paths in turn, sends each one a storage property query through DeviceIoControl,
 * and returns the first non-empty serial number from the returned descriptor, or a fixed fallback
 * string. The small static helpers are thin wrappers over Marshal, Environment and string calls,
 * and both readers swallow exceptions so callers get a result instead of an exception.
 */
using System;
using System.Windows.Forms;

namespace App.Cryptography
{
    internal sealed partial class AesCipher
    {
        internal partial class MacAddressReader
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static string ReadMacAddress()
            {
                // Starts as string.Empty and is only ever concatenated, so the result is never
                // null, even when the native call fails or throws.
                string address = string.Empty;
                IntPtr buffer;
                int result;
                IntPtr current;
                AesCipher.IpAdapterInfo adapter;

                try
                {
                    // The first allocation is the size of one IpAdapterInfo; size is passed by ref
                    // so the call can write back the size it actually needs.
                    long size = GetStructSize(ToSystemType(typeof(AesCipher.IpAdapterInfo).TypeHandle));
                    buffer = AllocateUnmanaged(new IntPtr(size));
                    result = GetAdaptersInfo(buffer, ref size);
                    // 111 is the Win32 ERROR_BUFFER_OVERFLOW code: the buffer is reallocated to
                    // the size written back and the call is retried once, and a second failure
                    // falls to the non-zero branch below.
                    if (result == 111)
                    {
                        buffer = ReallocateUnmanaged(buffer, new IntPtr(size));
                        result = GetAdaptersInfo(buffer, ref size);
                    }
                    // On any non-zero result the buffer is released and the address stays empty.
                    if (result != 0)
                    {
                        FreeUnmanaged(buffer);
                    }
                    else
                    {
                        current = buffer;
                        // Only the first record at the start of the buffer is read; later adapters
                        // in the list are not visited.
                        adapter = (AesCipher.IpAdapterInfo)ReadStructure(current, ToSystemType(typeof(AesCipher.IpAdapterInfo).TypeHandle));
                        // AddressLength bounds the loop, so six address bytes append six formatted
                        // pieces in order, each using the same format string from the table.
                        for (int index = 0; index < adapter.AddressLength; index++)
                        {
                            address = (string)ConcatStrings(address, adapter.Address[index].ToString(global::Native.Interop.IntegrityGuard.DecodeStringTable(10552)));
                        }
                        FreeUnmanaged(buffer);
                    }
                }
                catch
                {
                }
                if (AreStringsEqual(address, string.Empty))
                {
                    address = "";
                }
                return address;
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public MacAddressReader()
            {
                // Module setup runs before the per-instance setup, the same order as in
                // KeyProtector's constructor.
                InitializeModule();
                InitializeInstance(this);
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static Type ToSystemType(RuntimeTypeHandle handle)
            {
                return Type.GetTypeFromHandle(handle);
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static int GetStructSize(Type type)
            {
                // Marshal.SizeOf gives the unmanaged layout size of the struct, which is what the
                // native buffers must hold.
                return System.Runtime.InteropServices.Marshal.SizeOf(type);
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static IntPtr AllocateUnmanaged(IntPtr size)
            {
                return System.Runtime.InteropServices.Marshal.AllocHGlobal(size);
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static IntPtr ReallocateUnmanaged(IntPtr pointer, IntPtr size)
            {
                // ReAllocHGlobal may move the block, which is why the caller overwrites its buffer
                // pointer with the returned address.
                return System.Runtime.InteropServices.Marshal.ReAllocHGlobal(pointer, size);
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static object ReadStructure(IntPtr pointer, Type type)
            {
                return System.Runtime.InteropServices.Marshal.PtrToStructure(pointer, type);
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static object ConcatStrings(object first, object second)
            {
                return string.Concat((string)first, (string)second);
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static void FreeUnmanaged(IntPtr pointer)
            {
                System.Runtime.InteropServices.Marshal.FreeHGlobal(pointer);
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static bool AreStringsEqual(object first, object second)
            {
                // Compares by value; two nulls also compare equal.
                return (string)first == (string)second;
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static void InitializeModule()
            {
                global::Initialization.ComponentInitializer.Prepare();
            }
        }

        internal partial class DiskSerialReader
        {
            /// <summary>
            /// The control code passed to DeviceIoControl for the storage property query built in
            /// ReadSerialNumber.
            /// </summary>
            private const int IoctlStorageQueryProperty = 2954240;
            private const int IoctlStorageQueryAlt = 2952208;
            private const uint GenericRead = 0x80000000;
            private const uint GenericWrite = 0x40000000;
            private const int FileShareRead = 1;
            private const int FileShareWrite = 2;
            private const int OpenExisting = 3;
            /// <summary>
            /// Same value as the -1 that each CreateFile result is checked against.
            /// </summary>
            private const int InvalidHandleValue = -1;
            private const int OpenIfExisting = 1;

            [System.Runtime.InteropServices.DllImport("kernel32.dll", EntryPoint = "CreateFile")]
            private static extern IntPtr CreateFile(string fileName, uint desiredAccess, int shareMode, IntPtr securityAttributes, int creationDisposition, int flagsAndAttributes, IntPtr templateFile);

            [System.Runtime.InteropServices.DllImport("kernel32.dll", EntryPoint = "CloseHandle")]
            private static extern bool CloseHandle(IntPtr handle);

            [System.Runtime.InteropServices.DllImport("kernel32.dll", EntryPoint = "DeviceIoControl", SetLastError = true)]
            internal static extern bool DeviceIoControl(IntPtr device, uint controlCode, IntPtr inBuffer, uint inBufferSize, [System.Runtime.InteropServices.Out] IntPtr outBuffer, uint outBufferSize, ref uint bytesReturned, IntPtr overlapped);

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static string ReadSerialNumber()
            {
                string drivePath;
                IntPtr handle;
                AesCipher.StorageQuery query;
                uint querySize;
                IntPtr queryBuffer;
                IntPtr descriptorBuffer;
                uint bytesReturned;
                AesCipher.StorageDescriptor descriptor;
                long descriptorAddress;
                string serial;

                try
                {
                    // Device paths are tried for indexes 0 through 15, and the first one that
                    // yields a serial ends the search.
                    int driveCount = 16;
                    for (int driveIndex = 0; driveIndex < driveCount; driveIndex++)
                    {
                        // The device path is a table string with the index appended as text, so
                        // index 3 appends "3".
                        drivePath = (string)JoinStrings(global::Native.Interop.IntegrityGuard.DecodeStringTable(10560), driveIndex.ToString());
                        if (GetPlatform(GetOsVersion()) != PlatformID.Win32NT)
                        {
                            // Outside Win32NT a single fixed path from the table is opened with
                            // disposition 1, so the loop index has no effect on which device is
                            // opened.
                            handle = CreateFile(global::Native.Interop.IntegrityGuard.DecodeStringTable(10598), 0U, 0, IntPtr.Zero, 1, 0, IntPtr.Zero);
                        }
                        else
                        {
                            // Access 0 requests neither GenericRead nor GenericWrite; share mode 3
                            // is FileShareRead | FileShareWrite (1 | 2), and disposition 3 is
                            // OpenExisting.
                            handle = CreateFile(drivePath, 0U, 3, IntPtr.Zero, 3, 0, IntPtr.Zero);
                        }

                        // ToInt32Value converts the handle first, and in a 64-bit process a handle
                        // outside int range would throw and end the whole search through the
                        // catch.
                        if (ToInt32Value(handle) != -1)
                        {
                            query = default(AesCipher.StorageQuery);
                            query.PropertyId = AesCipher.StorageDataType.StorageDeviceProperty;
                            query.QueryType = AesCipher.StorageQueryType.PropertyStandardQuery;
                            // The query struct is marshalled into its own unmanaged buffer because
                            // DeviceIoControl takes raw pointers for both input and output.
                            querySize = (uint)GetStructSize(ToSystemType(typeof(AesCipher.StorageQuery).TypeHandle));
                            queryBuffer = AllocateUnmanaged((int)querySize);
                            WriteStructure(query, queryBuffer, true);
                            // 1024 bytes hold the descriptor and the strings that follow it; the
                            // same size is passed as the output buffer size.
                            descriptorBuffer = AllocateUnmanaged(1024);
                            bytesReturned = 0U;
                            if (DeviceIoControl(handle, IoctlStorageQueryProperty, queryBuffer, querySize, descriptorBuffer, 1024u, ref bytesReturned, IntPtr.Zero))
                            {
                                descriptor = (AesCipher.StorageDescriptor)ReadStructure(descriptorBuffer, ToSystemType(typeof(AesCipher.StorageDescriptor).TypeHandle));
                                descriptorAddress = descriptorBuffer.ToInt64();
                                serial = string.Empty;
                                // SerialNumberOffset is a byte offset from the start of the
                                // descriptor buffer, and 0 means there is no serial. With a buffer
                                // at address 4096 and an offset of 96, the ANSI string is read
                                // from address 4192 up to its terminating null byte.
                                if (descriptor.SerialNumberOffset != 0U)
                                {
                                    serial = (string)PtrToAnsiString(ToIntPtr(descriptorAddress + descriptor.SerialNumberOffset));
                                }
                                // The null check comes first so GetStringLength never receives
                                // null; an empty serial falls through, and the next drive index is
                                // tried.
                                if (serial != null && GetStringLength(serial) > 0)
                                {
                                    // Both buffers and the handle are released before the early
                                    // return, matching the clean-up on the fall-through path.
                                    FreeUnmanaged(descriptorBuffer);
                                    FreeUnmanaged(queryBuffer);
                                    CloseHandle(handle);
                                    return serial;
                                }
                            }
                            FreeUnmanaged(descriptorBuffer);
                            FreeUnmanaged(queryBuffer);
                        }
                        CloseHandle(handle);
                    }
                }
                catch
                {
                }
                // Reached after all 16 indexes yield no serial, or after an exception; the caller
                // gets a fixed table string rather than an empty one.
                return global::Native.Interop.IntegrityGuard.DecodeStringTable(10626);
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public DiskSerialReader()
            {
                InitializeModule();
                InitializeInstance(this);
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static object JoinStrings(object first, object second)
            {
                return string.Concat((string)first, (string)second);
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static object GetOsVersion()
            {
                return System.Environment.OSVersion;
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static PlatformID GetPlatform(object operatingSystem)
            {
                return ((OperatingSystem)operatingSystem).Platform;
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static int ToInt32Value(IntPtr value)
            {
                // This explicit IntPtr-to-int conversion throws OverflowException in a 64-bit
                // process when the value does not fit in 32 bits.
                return (int)value;
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static Type ToSystemType(RuntimeTypeHandle handle)
            {
                return Type.GetTypeFromHandle(handle);
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static int GetStructSize(Type type)
            {
                return System.Runtime.InteropServices.Marshal.SizeOf(type);
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static IntPtr AllocateUnmanaged(int size)
            {
                return System.Runtime.InteropServices.Marshal.AllocHGlobal(size);
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static void WriteStructure(object structure, IntPtr pointer, bool deleteOld)
            {
                System.Runtime.InteropServices.Marshal.StructureToPtr(structure, pointer, deleteOld);
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static object ReadStructure(IntPtr pointer, Type type)
            {
                return System.Runtime.InteropServices.Marshal.PtrToStructure(pointer, type);
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static IntPtr ToIntPtr(long value)
            {
                // In a 32-bit process this conversion throws OverflowException for addresses
                // beyond 32 bits.
                return (IntPtr)value;
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static object PtrToAnsiString(IntPtr pointer)
            {
                // Reads bytes up to the first null and converts them using the system ANSI code
                // page.
                return System.Runtime.InteropServices.Marshal.PtrToStringAnsi(pointer);
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static int GetStringLength(object text)
            {
                return ((string)text).Length;
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static void FreeUnmanaged(IntPtr pointer)
            {
                System.Runtime.InteropServices.Marshal.FreeHGlobal(pointer);
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static void InitializeModule()
            {
                // Both readers route module setup through this same call before their instance
                // setup.
                global::Initialization.ComponentInitializer.Prepare();
            }
        }
    }
}
