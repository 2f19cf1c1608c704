/*
 * Collects helpers that the rest of Crc32Support draws on. DynamicOperators wraps BigNumber
 * arithmetic in small static methods taking object arguments and adds EvaluateExpression, which
 * runs an extended Euclidean loop of divisions. NetworkAdapterReader reads the hardware address of
 * the first adapter reported by iphlpapi's GetAdaptersInfo and returns it as a concatenated
 * string. DiskSerialReader probes up to sixteen numbered device paths through kernel32 and returns
 * the first non-empty serial string from a storage property query. Each reader swallows every
 * exception and returns a fallback string instead of throwing, and the three classes share no
 * state.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace App.Licensing
{
    internal sealed partial class Crc32Support
    {
        private sealed partial class DynamicOperators
        {
            /// <summary>
            /// When o's count field is 1, returns AddUnsigned of e and o's first element. Otherwise
            /// it divides o by e, then each divisor by the remainder, until the remainder is 0.
            /// Each step combines the factor two steps back with the previous factor times the
            /// quotient from two divisions earlier, using a ValueCombiner built on o. Example, e=3
            /// and o=7: 7/3 gives q=2, r=1, then 3/1 gives q=3, r=0. The loop stops, remainders[0]
            /// is 1, and the result combines 0 with 1*2.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            public static BigNumber EvaluateExpression(object e, object o)
            {
                // Short path for the single-element case of o, which skips the Euclidean loop
                // entirely.
                if (((BigNumber)o).Ce9ZR3dhU4 == 1u)
                {
                    return (BigNumber)BoxUInt(AddUnsigned(e, ((BigNumber)o).LDNZ5O2MJc[0]));
                }
                // factors starts at 0 and 1 as the seed values of the recurrence. remainders
                // starts at 0 so the final check throws if no earlier remainder was produced.
                BigNumber[] factors = new BigNumber[2];
                factors[0] = (BigNumber)BoxInt(0);
                factors[1] = (BigNumber)BoxInt(1);
                BigNumber[] quotients = new BigNumber[2];
                BigNumber[] remainders = new BigNumber[2];
                remainders[0] = (BigNumber)BoxInt(0);
                remainders[1] = (BigNumber)BoxInt(0);
                // step counts completed divisions, and the factor update depends on it.
                int step = 0;
                BigNumber dividend = (BigNumber)o;
                BigNumber divisor = (BigNumber)e;
                ValueCombiner combiner = new ValueCombiner((BigNumber)o);
                // Ends once a division leaves remainder 0. If e is 0 the loop never runs,
                // remainders[0] stays 0 and the method throws.
                while (IsNotEqual(divisor, 0u))
                {
                    // The update needs the quotient from two divisions back, which only exists
                    // from the third pass on. The first two passes just fill the quotient history.
                    if (step > 1)
                    {
                        BigNumber next = (BigNumber)InvokeStep(combiner, factors[0], Multiply(factors[1], quotients[0]));
                        factors[0] = factors[1];
                        factors[1] = next;
                    }
                    // ConvertToArray returns the division result as an array: element 0 is the
                    // quotient and element 1 is the remainder, as the following lines read it.
                    BigNumber[] division = (BigNumber[])ConvertToArray(dividend, divisor);
                    quotients[0] = quotients[1];
                    quotients[1] = division[0];
                    remainders[0] = remainders[1];
                    remainders[1] = division[1];
                    // Shifts the pair forward as in Euclid's algorithm: the old divisor becomes
                    // the dividend and the remainder becomes the divisor.
                    dividend = divisor;
                    divisor = division[1];
                    step++;
                }
                // After the loop, remainders[1] is 0 and remainders[0] is the last non-zero
                // remainder. Any value other than 1 throws an ArithmeticException with a message
                // from the string table.
                if (IsNotEqual(remainders[0], 1u))
                {
                    throw new ArithmeticException(StringTable.Messages.gx1Jhg4vKT(8636));
                }
                // Applies the recurrence one last time to the two latest factors and the quotient
                // from two divisions before the last, using the same combiner built on o.
                return (BigNumber)InvokeStep(combiner, factors[0], Multiply(factors[1], quotients[0]));
            }
            /// <summary>
            /// Runs InitializeRuntime, whose body only calls App.Core.Placeholder.DoNothing, then
            /// passes the new instance to a further helper.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            public DynamicOperators() {
                InitializeRuntime();
                OgALUX6BTu72Tvqj4rr(this);
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static void ReleaseItem(object e) {
                ((BigNumber)e).DhUZ2b42pX();
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static bool AlwaysTrue() {
                return true;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static bool AlwaysFalse() {
                return false;
            }
            /// <summary>
            /// Relies on BigNumber's conversion from uint and returns the result as object. BoxInt
            /// does the same for int.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static object BoxUInt(uint e) {
                return (BigNumber)e;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static CombinedResult CombineValues(object e, object o) {
                return WsHZtr5Rx9(e, o);
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static object BoxInt(int e) {
                return (BigNumber)e;
            }
            /// <summary>
            /// ShiftUnsigned delegates to a separate helper, while ShiftLeft and ShiftRight use
            /// BigNumber's shift operators directly.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static object ShiftUnsigned(object e, uint o) {
                return FI1ZOvfTVf(e, o);
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static object ShiftLeft(object e, int o) {
                return (BigNumber)e << o;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static object ShiftRight(object e, int o) {
                return (BigNumber)e >> o;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static object Modulo(object e, object o) {
                return (BigNumber)e % (BigNumber)o;
            }
            /// <summary>
            /// Compares through BigNumber's equality with a uint, so callers can test small
            /// constants without building a BigNumber.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static bool IsEqual(object e, uint o) {
                return (BigNumber)e == o;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static uint ModuloUnsigned(object e, uint o) {
                return (BigNumber)e % o;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static uint AddUnsigned(object e, uint o) {
                return sqmZe2Iua9(e, o);
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static object Multiply(object e, object o) {
                return (BigNumber)e * (BigNumber)o;
            }
            /// <summary>
            /// Casts e to ValueCombiner and both values to BigNumber. A wrong argument type fails
            /// with InvalidCastException before any combining happens.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static object InvokeStep(object e, object o, object r) {
                return ((ValueCombiner)e).GenZWbQWux((BigNumber)o, (BigNumber)r);
            }
            /// <summary>
            /// EvaluateExpression expects this to return a BigNumber array of quotient and
            /// remainder.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static object ConvertToArray(object e, object o) {
                return mRsZfOBZvS(e, o);
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static bool IsNotEqual(object e, uint o) {
                return (BigNumber)e != o;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static void InitializeRuntime() {
                App.Core.Placeholder.DoNothing();
            }
        }
        /// <summary>
        /// Reads the adapter hardware address through a P/Invoke and returns an empty string when
        /// nothing can be read.
        /// </summary>
        internal class NetworkAdapterReader
        {
            /// <summary>
            /// GetAdaptersInfo fills the buffer with adapter records and writes the needed size
            /// back through the ref argument.
            /// </summary>
            [DllImportAttribute("iphlpapi.dll", EntryPoint = "GetAdaptersInfo", CharSet = CharSet.Ansi)]
            public static extern int GetAdaptersInfo(System.IntPtr p0, ref long p1);
            /// <summary>
            /// Reads only the first adapter record in the buffer. It appends each address byte, up
            /// to the length field, formatted with a table-supplied format string.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static string ReadMacAddress()
            {
                string result = string.Empty;
                try
                {
                    // The first guess at the buffer size is one AdapterInfo structure, measured
                    // with Marshal.SizeOf.
                    long size = GetStructSize(ResolveType(typeof(AdapterInfo).TypeHandle));
                    IntPtr buffer = AllocateBuffer(new System.IntPtr(size));
                    int error = GetAdaptersInfo(buffer, ref size);
                    // 111 is the Win32 buffer-overflow code. The call has already written the
                    // required size into size, so the buffer is grown to that size and the call is
                    // retried once.
                    if (error == 111)
                    {
                        buffer = ReallocateBuffer(buffer, new System.IntPtr(size));
                        error = GetAdaptersInfo(buffer, ref size);
                    }
                    // Only a zero return means the buffer holds valid records. Any other code
                    // leaves result empty.
                    if (error == 0)
                    {
                        // PtrToStructure copies only the first record at the start of the buffer
                        // into a managed AdapterInfo.
                        AdapterInfo adapterInfo = (AdapterInfo)ReadStructure(buffer, ResolveType(typeof(AdapterInfo).TypeHandle));
                        for (int i = 0; i < adapterInfo.hIbZhjxTy4; i++)
                        {
                            // The loop bound is the record's own length field, so only that many
                            // leading bytes of the address array are appended.
                            result = (string)ConcatStrings(result, adapterInfo.zQgZwcpKFT[i].ToString(StringTable.Messages.gx1Jhg4vKT(8662)));
                        }
                    }
                    // The buffer comes from AllocHGlobal or ReAllocHGlobal and is released here
                    // with FreeHGlobal.
                    FreeBuffer(buffer);
                }
                catch
                {
                }
                // Any exception above is swallowed, so result is either the built string or the
                // initial empty string.
                if (IsSameString(result, string.Empty))
                {
                    result = string.Empty;
                }
                return result;
            }
            /// <summary>
            /// Same construction sequence as DynamicOperators: InitializeRuntime first, then a
            /// helper that receives the instance.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            public NetworkAdapterReader() {
                InitializeRuntime();
                qZ8gwp6MiAAoiRTXLHx(this);
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static System.Type ResolveType(System.RuntimeTypeHandle e) {
                return System.Type.GetTypeFromHandle(e);
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static int GetStructSize(System.Type e) {
                return System.Runtime.InteropServices.Marshal.SizeOf(e);
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static System.IntPtr AllocateBuffer(System.IntPtr e) {
                return System.Runtime.InteropServices.Marshal.AllocHGlobal(e);
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static System.IntPtr ReallocateBuffer(System.IntPtr e, System.IntPtr o) {
                return System.Runtime.InteropServices.Marshal.ReAllocHGlobal(e, o);
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static object ReadStructure(System.IntPtr e, System.Type o) {
                return System.Runtime.InteropServices.Marshal.PtrToStructure(e, o);
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static object ConcatStrings(object e, object o) {
                return string.Concat((string)e, (string)o);
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static void FreeBuffer(System.IntPtr e) {
                System.Runtime.InteropServices.Marshal.FreeHGlobal(e);
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static bool IsSameString(object e, object o) {
                return (string)e == (string)o;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static bool AlwaysTrue() {
                return true;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static bool AlwaysFalse() {
                return false;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static void InitializeRuntime() {
                App.Core.Placeholder.DoNothing();
            }
        }
        internal partial class DiskSerialReader
        {
            /// <summary>
            /// Control codes passed to DeviceIoControl, and access, share and creation values
            /// passed to CreateFile.
            /// </summary>
            private const int StorageQueryControlCode = 2954240;
            private const int DiskGeometryControlCode = 2952208;
            private const uint GenericRead = 2147483648;
            private const uint GenericWrite = 1073741824;
            private const int ShareRead = 1;
            private const int ShareWrite = 2;
            private const int OpenExisting = 3;
            private const int InvalidHandleValue = -1;
            private const int CreateNew = 1;
            /// <summary>
            /// CreateFile returns an invalid handle value of -1 on failure, which ReadSerialNumber
            /// checks through HandleToInt.
            /// </summary>
            [DllImportAttribute("kernel32.dll", EntryPoint = "CreateFile")]
            private static extern IntPtr CreateFile(string p0, uint p1, int p2, IntPtr p3, int p4, int p5, IntPtr p6);
            [DllImportAttribute("kernel32.dll", EntryPoint = "CloseHandle")]
            private static extern bool CloseHandle(IntPtr p0);
            /// <summary>
            /// SetLastError lets the Win32 error code be read after a failed DeviceIoControl call.
            /// </summary>
            [DllImportAttribute("kernel32.dll", EntryPoint = "DeviceIoControl", SetLastError = true)]
            internal static extern bool DeviceIoControl(IntPtr p0, uint p1, IntPtr p2, uint p3, [Out] IntPtr p4, uint p5, ref uint p6, IntPtr p7);
            /// <summary>
            /// Returns the first non-empty serial found on device numbers 0 to 15, otherwise a
            /// fallback string from the table. Exceptions are swallowed and lead to the same
            /// fallback.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static string ReadSerialNumber() {
                try
                {
                    for (int drive = 0; drive < 16; drive++)
                    {
                        // Each candidate path is a table string with the device number appended as
                        // decimal text.
                        string path = (string)ConcatStrings(StringTable.Messages.gx1Jhg4vKT(8670), drive.ToString());
                        IntPtr handle;
                        // On Win32NT each numbered path is opened with no access rights, shared
                        // read and write, for existing devices only. Other platforms open one
                        // fixed table path with CreateNew on every pass.
                        if (GetPlatform(GetOsVersion()) == System.PlatformID.Win32NT)
                        {
                            handle = CreateFile(path, 0u, ShareRead | ShareWrite, System.IntPtr.Zero, OpenExisting, 0, System.IntPtr.Zero);
                        }
                        else
                        {
                            handle = CreateFile(StringTable.Messages.gx1Jhg4vKT(8708), 0u, 0, System.IntPtr.Zero, CreateNew, 0, System.IntPtr.Zero);
                        }
                        // A failed open moves on to the next device number, so missing devices are
                        // skipped rather than ending the search.
                        if (HandleToInt(handle) == InvalidHandleValue)
                        {
                            CloseHandle(handle);
                            continue;
                        }
                        // The query asks for the standard device-property descriptor. It is
                        // marshalled into unmanaged memory sized by Marshal.SizeOf of
                        // StorageQuery.
                        StorageQuery query = default(StorageQuery);
                        query.vYyVWppCKg = StorageQueryType.StorageDeviceProperty;
                        query.w0JVTN9BpE = StorageQueryKind.PropertyStandardQuery;
                        uint querySize = (uint)GetStructSize(GetTypeOf(typeof(StorageQuery).TypeHandle));
                        IntPtr queryBuffer = AllocateBuffer((int)querySize);
                        StructureToPointer(query, queryBuffer, true);
                        // The output buffer is a fixed 1024 bytes, which bounds how much of the
                        // descriptor and its strings the call can return.
                        IntPtr outputBuffer = AllocateBuffer(1024);
                        uint bytesReturned = 0u;
                        // bytesReturned receives the count written. The code doesn't read it and
                        // relies on the descriptor's own offset field instead.
                        if (DeviceIoControl(handle, (uint)StorageQueryControlCode, queryBuffer, querySize, outputBuffer, 1024u, ref bytesReturned, System.IntPtr.Zero))
                        {
                            DiskSerialData descriptor = (DiskSerialData)PointerToStructure(outputBuffer, GetTypeOf(typeof(DiskSerialData).TypeHandle));
                            long bufferAddress = outputBuffer.ToInt64();
                            string serial = string.Empty;
                            // dUdVRb6BG6 is a byte offset from the start of the output buffer to
                            // an ANSI string, and 0 means no string is present.
                            if (descriptor.dUdVRb6BG6 != 0u)
                            {
                                // The offset is added to the buffer's 64-bit address. For example,
                                // an offset of 40 reads the string starting 40 bytes into
                                // outputBuffer.
                                serial = (string)PointerToAnsiString(LongToIntPtr(bufferAddress + descriptor.dUdVRb6BG6));
                            }
                            // Both buffers and the handle are released before the early return, so
                            // a successful probe leaks nothing.
                            if (serial != null && GetStringLength(serial) > 0)
                            {
                                FreeGlobalMemory(outputBuffer);
                                FreeGlobalMemory(queryBuffer);
                                CloseHandle(handle);
                                return serial;
                            }
                        }
                        FreeGlobalMemory(outputBuffer);
                        FreeGlobalMemory(queryBuffer);
                        CloseHandle(handle);
                    }
                }
                catch
                {
                }
                // Reached when every device number failed or gave an empty string, or when an
                // exception was swallowed.
                return StringTable.Messages.gx1Jhg4vKT(8736); }
            /// <summary>
            /// Calls RunWatchdog, then passes the instance to a helper, in that order.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            public DiskSerialReader() {
                RunWatchdog();
                aiB7ijr8ppN8hLFu3Qi(this);
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static object ConcatStrings(object e, object o) {
                return string.Concat((string)e, (string)o);
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static object GetOsVersion() {
                return System.Environment.OSVersion;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static System.PlatformID GetPlatform(object e) {
                return ((System.OperatingSystem)e).Platform;
            }
            /// <summary>
            /// Converts the handle to int so it can be compared with the -1 invalid-handle
            /// constant.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static int HandleToInt(System.IntPtr e) {
                return (int)e;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static System.Type GetTypeOf(System.RuntimeTypeHandle e) {
                return System.Type.GetTypeFromHandle(e);
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static int GetStructSize(System.Type e) {
                return System.Runtime.InteropServices.Marshal.SizeOf(e);
            }
            /// <summary>
            /// Memory from this AllocHGlobal wrapper is released through FreeGlobalMemory in
            /// ReadSerialNumber on each path through the loop body.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static System.IntPtr AllocateBuffer(int e) {
                return System.Runtime.InteropServices.Marshal.AllocHGlobal(e);
            }
        }
    }
}
