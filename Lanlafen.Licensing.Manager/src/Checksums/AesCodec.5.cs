/*
 * Implements modular-inverse arithmetic over the codec's BigNumber type, plus two readers that
 * build strings from hardware data. OperatorDispatch runs the extended Euclidean algorithm,
 * reaching BigNumber operators only through small wrappers that take and return object.
 * AdapterInfoReader calls GetAdaptersInfo and formats the first adapter's address bytes into one
 * string. DriveInfoReader sends a storage property query to up to sixteen numbered device paths
 * and returns the first non-empty string found. Both readers swallow exceptions inside their try
 * blocks and fall back to an empty string or a looked-up literal.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Checksums
{
    internal sealed partial class AesCodec
    {
        private sealed partial class OperatorDispatch
        {
            /// <summary>
            /// Computes the inverse of value modulo modulus by repeated division, keeping only the
            /// last two quotients, remainders and coefficients. It throws ArithmeticException when
            /// the last nonzero remainder is not 1, which also covers a value of zero.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            public static AesCodec.BigNumber RunOperation(object value, object modulus)
            {
                AesCodec.BigNumber mod = (AesCodec.BigNumber) modulus;
                // A single-word modulus skips the big-number loop: its only word goes to
                // ReadUnsigned, and the uint result is converted back to a BigNumber.
                if (mod.Length == 1u)
                {
                    return (AesCodec.BigNumber) BoxOperand(ReadUnsigned(value, ((uint[]) mod.Words)[0]));
                }

                // Coefficient pair for the recurrence, seeded with 0 and 1; p[1] is the newest.
                AesCodec.BigNumber[] p = new AesCodec.BigNumber[2];
                p[0] = (AesCodec.BigNumber) BoxInt(0);
                p[1] = (AesCodec.BigNumber) BoxInt(1);
                // Sliding windows of two: index 1 holds the newest division result and index 0 the
                // one before it.
                AesCodec.BigNumber[] quotients = new AesCodec.BigNumber[2];
                AesCodec.BigNumber[] remainders = new AesCodec.BigNumber[2];
                remainders[0] = (AesCodec.BigNumber) BoxInt(0);
                remainders[1] = (AesCodec.BigNumber) BoxInt(0);
                int step = 0;
                AesCodec.BigNumber dividend = mod;
                AesCodec.BigNumber divisor = (AesCodec.BigNumber) value;
                // Each new coefficient is reduced by this evaluator, which is built once on the
                // modulus.
                AesCodec.Evaluator evaluator = new AesCodec.Evaluator(mod);

                // Ends as soon as a remainder is zero. If value is zero, the loop never runs,
                // remainders[0] stays 0 and the check below throws.
                while (IsNotEqual(divisor, 0u))
                {
                    // The coefficient step lags the division by one round: the new coefficient is
                    // built from quotients[0], the quotient of two divisions back. So it is
                    // skipped for the first two rounds.
                    if (step > 1)
                    {
                        AesCodec.BigNumber next =
                            (AesCodec.BigNumber) Evaluate(evaluator, p[0], Multiply(p[1], quotients[0]));
                        p[0] = p[1];
                        p[1] = next;
                    }

                    // Compose returns a pair that is used as quotient (index 0) and remainder
                    // (index 1). Both windows shift before the newest values are stored.
                    AesCodec.BigNumber[] division = (AesCodec.BigNumber[]) Compose(dividend, divisor);
                    quotients[0] = quotients[1];
                    quotients[1] = division[0];
                    remainders[0] = remainders[1];
                    remainders[1] = division[1];
                    // Standard Euclid step: the old divisor becomes the dividend and the remainder
                    // becomes the new divisor.
                    dividend = divisor;
                    divisor = division[1];
                    step++;
                }

                // After the loop, remainders[0] is the last nonzero remainder. Example with value
                // 3 and modulus 7: 7/3 gives quotient 2 and remainder 1, then 3/1 gives quotient 3
                // and remainder 0. That leaves remainders[0] = 1, so the method does not throw.
                if (IsNotEqual(remainders[0], 1u))
                {
                    throw new ArithmeticException(StringLookup.LiteralTable.GetString(10486));
                }

                // Final recurrence step, done once more after the loop. In the 3-mod-7 example p
                // is still {0, 1} and quotients[0] is 2, so this calls Evaluate(0, 1*2).
                return (AesCodec.BigNumber) Evaluate(evaluator, p[0], Multiply(p[1], quotients[0]));
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static void DisposeOperand(object value)
            {
                ((AesCodec.BigNumber) value).zRYb2WcnKp();
            }

            /// <summary>
            /// Uses BigNumber's implicit conversion from uint, then boxes the result.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static object BoxOperand(uint value)
            {
                return (AesCodec.BigNumber) value;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static AesCodec.BigNumberSeed ResolveResult(object value, object other)
            {
                return xdWbnBIaTL(value, other);
            }

            /// <summary>
            /// Same as BoxOperand but for a signed int; it seeds the 0 and 1 constants above.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static object BoxInt(int value)
            {
                return (AesCodec.BigNumber) value;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static object ApplyUnsigned(object value, uint operand)
            {
                return cL9bBG2qN8(value, operand);
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static object LeftShift(object value, int shift)
            {
                return (AesCodec.BigNumber) value << shift;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static object RightShift(object value, int shift)
            {
                return (AesCodec.BigNumber) value >> shift;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static object Modulo(object value, object modulus)
            {
                return (AesCodec.BigNumber) value % (AesCodec.BigNumber) modulus;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static bool AreEqual(object value, uint operand)
            {
                return (AesCodec.BigNumber) value == operand;
            }

            /// <summary>
            /// Takes the remainder against a one-word modulus and returns it as a plain uint.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static uint ModuloUnsigned(object value, uint modulus)
            {
                return (AesCodec.BigNumber) value % modulus;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static uint ReadUnsigned(object value, uint operand)
            {
                return mxhbds01aE(value, operand);
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static object Multiply(object left, object right)
            {
                return (AesCodec.BigNumber) left * (AesCodec.BigNumber) right;
            }

            /// <summary>
            /// Unboxes both operands and forwards them to the evaluator's method, so reduction uses
            /// that evaluator's modulus.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static object Evaluate(object evaluator, object left, object right)
            {
                return ((AesCodec.Evaluator) evaluator).lKHbaZQipx((AesCodec.BigNumber) left,
                    (AesCodec.BigNumber) right);
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static object Compose(object left, object right)
            {
                return UG5bWp9aIK(left, right);
            }

            /// <summary>
            /// Compares against a single uint; RunOperation uses it for its zero and one tests.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static bool IsNotEqual(object value, uint operand)
            {
                return (AesCodec.BigNumber) value != operand;
            }
        }

        /// <summary>
        /// Reads local network adapter data through the IP Helper API and marshals the result into
        /// the AdapterInfo struct.
        /// </summary>
        internal class AdapterInfoReader
        {
            [DllImport("iphlpapi.dll", EntryPoint = "GetAdaptersInfo", CharSet = CharSet.Ansi)]
            public static extern int GetAdaptersInfo(IntPtr p0, ref long p1);

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static string GetAdapterName()
            {
                string text = string.Empty;
                try
                {
                    // The first call uses a buffer sized for one AdapterInfo struct. If that is
                    // too small, the API writes the required byte count back into size.
                    long size = GetStructSize(GetTypeOf(typeof(AesCodec.AdapterInfo).TypeHandle));
                    IntPtr buffer = AllocateBuffer(new IntPtr(size));
                    int result = GetAdaptersInfo(buffer, ref size);
                    // 111 is ERROR_BUFFER_OVERFLOW. The buffer is grown to the reported size and
                    // the call is retried once.
                    if (result == 111)
                    {
                        buffer = ReallocateBuffer(buffer, new IntPtr(size));
                        result = GetAdaptersInfo(buffer, ref size);
                    }

                    // Zero means success. Only the first structure at the start of the buffer is
                    // marshalled, so only one adapter contributes.
                    if (result == 0)
                    {
                        AesCodec.AdapterInfo adapterInfo = (AesCodec.AdapterInfo) ReadStructure(buffer,
                            GetTypeOf(typeof(AesCodec.AdapterInfo).TypeHandle));
                        // The count field limits how many bytes of the array are formatted. Each
                        // byte is formatted with the looked-up format string and appended in
                        // order.
                        for (int i = 0; i < adapterInfo.IuDbmndyD5; i++)
                        {
                            text = (string) ConcatStrings(text,
                                adapterInfo.rhabgMXZUM[i].ToString(StringLookup.LiteralTable.GetString(10512)));
                        }
                    }

                    // This line runs only when nothing earlier in the try throws.
                    FreeBuffer(buffer);
                }
                catch
                {
                }

                // An empty result stays an empty string, which is also what callers get after any
                // swallowed exception.
                if (IsSameString(text, string.Empty))
                {
                    text = "";
                }

                return text;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static Type GetTypeOf(RuntimeTypeHandle handle)
            {
                return Type.GetTypeFromHandle(handle);
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static int GetStructSize(Type type)
            {
                return Marshal.SizeOf(type);
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static IntPtr AllocateBuffer(IntPtr size)
            {
                return Marshal.AllocHGlobal(size);
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static IntPtr ReallocateBuffer(IntPtr buffer, IntPtr size)
            {
                return Marshal.ReAllocHGlobal(buffer, size);
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static object ReadStructure(IntPtr buffer, Type type)
            {
                return Marshal.PtrToStructure(buffer, type);
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static object ConcatStrings(object first, object second)
            {
                return string.Concat((string) first, (string) second);
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static void FreeBuffer(IntPtr buffer)
            {
                Marshal.FreeHGlobal(buffer);
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static bool IsSameString(object first, object second)
            {
                return (string) first == (string) second;
            }
        }

        internal partial class DriveInfoReader
        {
            /// <summary>
            /// IOCTL_STORAGE_QUERY_PROPERTY, the same value ReadDiskId passes to DeviceIoControl as
            /// a literal.
            /// </summary>
            private const int StorageQueryPropertyCode = 2954240;
            private const int IoctlQueryCode = 2952208;
            /// <summary>
            /// GENERIC_READ and GENERIC_WRITE access bits for CreateFile.
            /// </summary>
            private const uint GenericReadAccess = 2147483648u;
            private const uint GenericWriteAccess = 1073741824u;
            private const int ShareRead = 1;
            private const int ShareWrite = 2;
            private const int OpenExisting = 3;
            private const int InvalidHandleValue = -1;
            private const int CreateNew = 1;

            [DllImport("kernel32.dll", EntryPoint = "CreateFile")]
            private static extern IntPtr CreateFile(string p0, uint p1, int p2, IntPtr p3, int p4, int p5,
                IntPtr p6);

            [DllImport("kernel32.dll", EntryPoint = "CloseHandle")]
            private static extern bool CloseHandle(IntPtr p0);

            [DllImport("kernel32.dll", EntryPoint = "DeviceIoControl", SetLastError = true)]
            internal static extern bool DeviceIoControl(IntPtr p0, uint p1, IntPtr p2, uint p3, [Out] IntPtr p4,
                uint p5, ref uint p6, IntPtr p7);

            /// <summary>
            /// Tries device paths made from a looked-up prefix plus indexes 0 through 15. For each
            /// one it opens a handle, queries the storage device descriptor, and returns the first
            /// non-empty string read at the descriptor's offset. If no index yields one, it returns
            /// a looked-up literal.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static string ReadDiskId()
            {
                try
                {
                    int index = 0;
                    int count = 16;
                    for (index = 0; index < count; index++)
                    {
                        string path = (string) ConcatStrings(StringLookup.LiteralTable.GetString(10520),
                            index.ToString());
                        IntPtr handle;
                        // Platforms other than Win32NT open a single fixed looked-up path with
                        // creation disposition 1, so every iteration opens the same path.
                        if (GetPlatform(GetOsVersion()) != PlatformID.Win32NT)
                        {
                            handle = CreateFile(StringLookup.LiteralTable.GetString(10558), 0u, 0, IntPtr.Zero, 1,
                                0, IntPtr.Zero);
                        }
                        else
                        {
                            // Access 0 asks for no read or write rights, which is enough for a
                            // property query. Share mode 3 is read plus write, and disposition 3
                            // is OPEN_EXISTING.
                            handle = CreateFile(path, 0u, 3, IntPtr.Zero, 3, 0, IntPtr.Zero);
                        }

                        // -1 is INVALID_HANDLE_VALUE. That index is skipped and the loop moves to
                        // the next one.
                        if (ToInt32Handle(handle) == -1)
                        {
                            CloseHandle(handle);
                            continue;
                        }

                        // Requests the standard device property descriptor. The struct is copied
                        // into an unmanaged buffer of its marshalled size before the call.
                        AesCodec.StorageQuery query = default(AesCodec.StorageQuery);
                        query.TED4axw4Av = AesCodec.StorageProperty.StorageDeviceProperty;
                        query.uSm4vpYqpX = AesCodec.QueryType.PropertyStandardQuery;
                        uint querySize = (uint) GetStructSize(GetTypeOf(typeof(AesCodec.StorageQuery).TypeHandle));
                        IntPtr queryBuffer = Hor5UKdHExmSMHTATKO((int) querySize);
                        NX8TZEd8DYQEi2YxFA7((object) query, queryBuffer, true);
                        IntPtr outputBuffer = Hor5UKdHExmSMHTATKO(1024);
                        uint bytesReturned = 0u;
                        // Output is limited to 1024 bytes. A failed call falls through to the
                        // per-iteration cleanup and the next index.
                        if (DeviceIoControl(handle, 2954240u, queryBuffer, querySize, outputBuffer, 1024u,
                                ref bytesReturned, IntPtr.Zero))
                        {
                            AesCodec.OutputBuffer output = (AesCodec.OutputBuffer) vkYl3WdEsxEfrEW81pH(outputBuffer,
                                GetTypeOf(typeof(AesCodec.OutputBuffer).TypeHandle));
                            int baseAddress = outputBuffer.ToInt32();
                            string serial = string.Empty;
                            // The field is an offset from the start of the output buffer. Zero
                            // means the descriptor carries no string, so serial stays empty and
                            // the drive is skipped.
                            if (output.e0w4LuUN6p != 0u)
                            {
                                serial = (string) qHkP2QdUw2mkEuwLth9(
                                    xGfJKHdn0oU48M9bGAA(baseAddress + output.e0w4LuUN6p));
                            }

                            // Returns only a non-null string with positive length, after making
                            // the same cleanup calls as the fall-through path.
                            if (serial != null && CCQirAdmTkRTYFD1OSV(serial) > 0)
                            {
                                YYqDEbdVQYCFoFf4Qj7(outputBuffer);
                                YYqDEbdVQYCFoFf4Qj7(queryBuffer);
                                CloseHandle(handle);
                                return serial;
                            }
                        }

                        YYqDEbdVQYCFoFf4Qj7(outputBuffer);
                        YYqDEbdVQYCFoFf4Qj7(queryBuffer);
                        CloseHandle(handle);
                    }
                }
                catch
                {
                }

                // Reached when all sixteen indexes fail, or after any exception inside the try.
                return StringLookup.LiteralTable.GetString(10586);
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static object ConcatStrings(object first, object second)
            {
                return string.Concat((string) first, (string) second);
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static object GetOsVersion()
            {
                return Environment.OSVersion;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static PlatformID GetPlatform(object osVersion)
            {
                return ((OperatingSystem) osVersion).Platform;
            }

            /// <summary>
            /// Explicit IntPtr-to-int conversion, used only for the -1 invalid-handle test.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static int ToInt32Handle(IntPtr handle)
            {
                return (int) handle;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static Type GetTypeOf(RuntimeTypeHandle handle)
            {
                return Type.GetTypeFromHandle(handle);
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static int GetStructSize(Type type)
            {
                return Marshal.SizeOf(type);
            }
        }
    }
}
