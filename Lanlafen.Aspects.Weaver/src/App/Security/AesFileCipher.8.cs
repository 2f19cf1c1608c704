/*
 * Provides big-number number theory and native Windows interop. The number theory covers a
 * greatest common divisor plus single-word and multi-word modular inverses, and the interop reads
 * network adapter data and declares device I/O control calls. ArithmeticHelpers wraps BigNumber
 * operators behind object-typed static methods, and the gcd and inverse routines are built from
 * those wrappers. The multi-word inverse hands off to the single-word routine when the modulus
 * fits in one 32-bit word. NetworkAdapterReader fills an unmanaged buffer through GetAdaptersInfo,
 * retries once when the buffer is too small, and always frees the buffer on the normal path.
 */
using System;
using System.Runtime.InteropServices;

namespace App.Security
{
    internal sealed partial class AesFileCipher
    {
        private sealed partial class ArithmeticHelpers
        {
            /// <summary>
            /// Returns the greatest common divisor of first and second. Euclid's remainder steps
            /// shrink the BigNumber pair until the remainder fits in one word, and a binary GCD on
            /// plain uints finishes the work. For example, first 12 and second 18 skip the first
            /// loop and give 6.
            /// </summary>
            public static BigNumber DivideBigNumbers(object first, object second)
            {
                BigNumber remainder = (BigNumber)first;
                BigNumber current = (BigNumber)second;
                BigNumber previous = current;

                // Each pass turns (current, remainder) into (remainder, current mod remainder),
                // while previous keeps the old remainder in case the new one is zero. If first
                // already fits in one word, no pass runs.
                while (remainder.DataLength > 1)
                {
                    previous = remainder;
                    remainder = (BigNumber)Modulo(current, remainder);
                    current = previous;
                }

                // A zero remainder means previous divided evenly, so previous is the GCD. If first
                // is zero and no pass ran, this returns second.
                if (IsEqualTo(remainder, 0))
                {
                    return previous;
                }

                uint low = ((uint[])remainder.Data)[0];
                // Reducing current modulo low brings both operands into uint range without
                // changing the GCD. In the example, low is 12 and high is 18 mod 12 = 6.
                uint high = ModuloWord(current, low);
                int shift = 0;

                // Shared factors of two are removed together and counted in shift so they can be
                // restored at the end. Here 6 and 12 become 3 and 6, with shift 1.
                while (((high | low) & 1) == 0)
                {
                    high >>= 1;
                    low >>= 1;
                    shift++;
                }

                // Both values are made odd, the smaller is subtracted from the larger, and the
                // even difference is halved; subtraction binds before the shift. Continuing the
                // example, low 6 becomes 3, and since 3 is not below 3, high becomes (3-3)>>1 = 0,
                // which ends the loop.
                while (high != 0)
                {
                    while ((high & 1) == 0)
                    {
                        high >>= 1;
                    }

                    while ((low & 1) == 0)
                    {
                        low >>= 1;
                    }

                    if (high < low)
                    {
                        low = low - high >> 1;
                    }
                    else
                    {
                        high = high - low >> 1;
                    }
                }

                // Restores the shared powers of two, so the example returns 3<<1 = 6.
                return (BigNumber)ToNumber(low << shift);
            }

            /// <summary>
            /// Returns the inverse of value modulo a one-word modulus by extended Euclid, or 0 when
            /// none exists. lower and upper track coefficient magnitudes, and lower's coefficient
            /// is negative, hence modulus - lower. For value 3 and modulus 7, lower becomes 2 and
            /// divisor becomes 1, so the result is 5, and 3*5 = 15 ≡ 1.
            /// </summary>
            public static uint EuclidUInt(object value, uint modulus)
            {
                uint divisor = modulus;
                uint remainder = ModuloWord(value, modulus);
                uint lower = 0;
                uint upper = 1;

                while (remainder != 0)
                {
                    if (remainder == 1)
                    {
                        return upper;
                    }

                    lower += divisor / remainder * upper;
                    divisor %= remainder;

                    if (divisor == 0)
                    {
                        // A divisor of zero that never passed through 1 means value and modulus
                        // share a factor, so 0 is returned.
                        break;
                    }

                    if (divisor == 1)
                    {
                        return modulus - lower;
                    }

                    upper += remainder / divisor * lower;
                    remainder %= divisor;
                }

                return 0;
            }

            /// <summary>
            /// Returns the inverse of value modulo modulus by extended Euclid over BigNumber. It
            /// throws ArithmeticException when value and modulus are not coprime.
            /// </summary>
            public static BigNumber ModularPower(object value, object modulus)
            {
                // Single-word moduli go through EuclidUInt, which returns 0 rather than throwing
                // when no inverse exists.
                if (((BigNumber)modulus).DataLength == 1)
                {
                    return (BigNumber)ToNumber(EuclidWord(value, ((uint[])((BigNumber)modulus).Data)[0]));
                }

                BigNumber[] coefficients = new BigNumber[2];
                coefficients[0] = (BigNumber)IntToNumber(0);
                coefficients[1] = (BigNumber)IntToNumber(1);
                BigNumber[] quotients = new BigNumber[2];
                BigNumber[] remainders = new BigNumber[2];
                remainders[0] = (BigNumber)IntToNumber(0);
                remainders[1] = (BigNumber)IntToNumber(0);
                int step = 0;
                BigNumber dividend = (BigNumber)modulus;
                BigNumber divisor = (BigNumber)value;
                ModularContext context = new ModularContext((BigNumber)modulus);

                // Each pass divides dividend by divisor and shifts the two-slot quotient and
                // remainder histories. The coefficient update lags one division behind: from the
                // third pass on, it combines the two previous coefficients with the quotient from
                // two divisions back, using the context built on modulus.
                while (IsNotEqualTo(divisor, 0))
                {
                    if (step > 1)
                    {
                        BigNumber next = (BigNumber)ModularSubtract(context, coefficients[0], Multiply(coefficients[1], quotients[0]));
                        coefficients[0] = coefficients[1];
                        coefficients[1] = next;
                    }

                    BigNumber[] division = (BigNumber[])ConstructArray(dividend, divisor);
                    quotients[0] = quotients[1];
                    quotients[1] = division[0];
                    remainders[0] = remainders[1];
                    remainders[1] = division[1];
                    dividend = divisor;
                    divisor = division[1];
                    step++;
                }

                // When the loop stops, remainders[1] is zero and remainders[0] is the last
                // non-zero remainder, the gcd. Any value other than 1 means no inverse exists.
                if (IsNotEqualTo(remainders[0], 1))
                {
                    throw new ArithmeticException(StringTable.ResourceStrings.GetString(9178));
                }

                // Applies the one coefficient update still pending after the final division.
                return (BigNumber)ModularSubtract(context, coefficients[0], Multiply(coefficients[1], quotients[0]));
            }

            /// <summary>
            /// Construction only runs the shared warm-up, because every arithmetic method is
            /// static.
            /// </summary>
            public ArithmeticHelpers()
            {
                InitializeRuntime();
            }

            internal static void FinalizeNumber(object number)
            {
                ((BigNumber)number).Normalize();
            }

            internal static bool AlwaysTrue()
            {
                return true;
            }

            internal static bool AlwaysFalse()
            {
                return false;
            }

            internal static object ToNumber(uint value)
            {
                return (BigNumber)value;
            }

            internal static QuotientRemainder DivideWithRemainder(object dividend, object divisor)
            {
                return Divide(dividend, divisor);
            }

            internal static object IntToNumber(int value)
            {
                return (BigNumber)value;
            }

            internal static object ShiftByWord(object number, uint count)
            {
                return ShiftWords(number, count);
            }

            internal static object LeftShift(object number, int count)
            {
                return ((BigNumber)number) << count;
            }

            internal static object RightShift(object number, int count)
            {
                return ((BigNumber)number) >> count;
            }

            internal static object Modulo(object dividend, object divisor)
            {
                return ((BigNumber)dividend) % (BigNumber)divisor;
            }

            internal static bool IsEqualTo(object number, uint value)
            {
                return ((BigNumber)number) == value;
            }

            /// <summary>
            /// The result of reducing by one word fits in a uint, and both gcd routines rely on
            /// that.
            /// </summary>
            internal static uint ModuloWord(object number, uint divisor)
            {
                return (((BigNumber)number) % divisor);
            }

            internal static uint EuclidWord(object value, uint modulus)
            {
                return EuclidUInt(value, modulus);
            }

            internal static object Multiply(object left, object right)
            {
                return ((BigNumber)left) * (BigNumber)right;
            }

            internal static object ModularSubtract(object context, object left, object right)
            {
                return ((ModularContext)context).Subtract((BigNumber)left, (BigNumber)right);
            }

            /// <summary>
            /// ModularPower reads the result as a BigNumber array with the quotient at index 0 and
            /// the remainder at index 1.
            /// </summary>
            internal static object ConstructArray(object dividend, object divisor)
            {
                return DivideIntoArray(dividend, divisor);
            }

            internal static bool IsNotEqualTo(object number, uint value)
            {
                return ((BigNumber)number) != value;
            }

            internal static void InitializeRuntime()
            {
                Bootstrap.Initializer.WarmUp();
            }
        }

        internal class NetworkAdapterReader
        {
            /// <summary>
            /// Returns a Win32 status code; p1 is the buffer size, read on input and updated on
            /// output.
            /// </summary>
            [DllImport("iphlpapi.dll", EntryPoint = "GetAdaptersInfo", CharSet = CharSet.Ansi)]
            public static extern int GetAdaptersInfo(IntPtr p0, ref long p1);

            /// <summary>
            /// Returns the first adapter record's Signature bytes, as many as its Attributes field
            /// gives, each formatted with a string-table format and concatenated. Any exception
            /// leaves the result empty.
            /// </summary>
            internal static string GetMacAddress()
            {
                string address = string.Empty;

                try
                {
                    // The first buffer holds exactly one AdapterInfoBlock; if that is too small,
                    // GetAdaptersInfo writes the needed byte count into size.
                    long size = GetStructSize(GetTypeFromHandle(typeof(AdapterInfoBlock).TypeHandle));
                    IntPtr buffer = AllocateNative(new IntPtr(size));
                    int result = GetAdaptersInfo(buffer, ref size);

                    // 111 is Win32 ERROR_BUFFER_OVERFLOW. The buffer grows to the reported size,
                    // and the call is repeated once.
                    if (result == 111)
                    {
                        buffer = ReallocateNative(buffer, new IntPtr(size));
                        result = GetAdaptersInfo(buffer, ref size);
                    }

                    if (result == 0)
                    {
                        // Only the structure at the start of the buffer is marshalled, so any
                        // later adapter records are ignored.
                        AdapterInfoBlock info = (AdapterInfoBlock)ReadStructure(
                            buffer, GetTypeFromHandle(typeof(AdapterInfoBlock).TypeHandle));

                        // Attributes bounds how many Signature bytes are used.
                        for (int index = 0; index < (long)(ulong)info.Attributes; index++)
                        {
                            address = (string)ConcatStrings(
                                address, info.Signature[index].ToString(StringTable.ResourceStrings.GetString(9204)));
                        }
                    }

                    FreeNative(buffer);
                }
                catch
                {
                }

                if (IsStringEqual(address, string.Empty))
                {
                    address = "";
                }

                return address;
            }

            public NetworkAdapterReader()
            {
                InitializeBootstrap();
            }

            internal static Type GetTypeFromHandle(RuntimeTypeHandle handle)
            {
                return System.Type.GetTypeFromHandle(handle);
            }

            internal static int GetStructSize(Type type)
            {
                return Marshal.SizeOf(type);
            }

            internal static IntPtr AllocateNative(IntPtr size)
            {
                return Marshal.AllocHGlobal(size);
            }

            internal static IntPtr ReallocateNative(IntPtr pointer, IntPtr size)
            {
                return Marshal.ReAllocHGlobal(pointer, size);
            }

            internal static object ReadStructure(IntPtr pointer, Type type)
            {
                return Marshal.PtrToStructure(pointer, type);
            }

            internal static object ConcatStrings(object first, object second)
            {
                return string.Concat((string)first, (string)second);
            }

            internal static void FreeNative(IntPtr pointer)
            {
                Marshal.FreeHGlobal(pointer);
            }

            internal static bool IsStringEqual(object first, object second)
            {
                return ((string)first == (string)second);
            }

            internal static bool ConfirmTrue()
            {
                return true;
            }

            internal static bool ConfirmFalse()
            {
                return false;
            }

            internal static void InitializeBootstrap()
            {
                Bootstrap.Initializer.WarmUp();
            }
        }

        internal partial class DeviceIoNative
        {
            /// <summary>
            /// Control codes meant for DeviceIoControl's second argument.
            /// </summary>
            private const int   StorageQueryCode = 0x2D1400;
            private const int   DiskQueryCode = 0x2D0C10;
            /// <summary>
            /// Standard Win32 GENERIC_READ and GENERIC_WRITE access bits for CreateFile.
            /// </summary>
            private const uint  GenericReadAccess = 0x80000000;
            private const uint  GenericWriteAccess = 0x40000000;
            /// <summary>
            /// Share-mode flags and the OPEN_EXISTING disposition let CreateFile open an existing
            /// device while others keep reading and writing it.
            /// </summary>
            private const int   FileShareRead = 1;
            private const int   FileShareWrite = 2;
            private const int   OpenExistingDisposition = 3;
            /// <summary>
            /// CreateFile returns INVALID_HANDLE_VALUE, -1, when it fails.
            /// </summary>
            private const int   InvalidHandleValue = -1;
            private const int   FileAttributeNone = 1;
            [DllImport("kernel32.dll", EntryPoint = "CreateFile")]
            private static extern IntPtr CreateFile(string p0, uint p1, int p2, IntPtr p3, int p4, int p5, IntPtr p6);

            [DllImport("kernel32.dll", EntryPoint = "CloseHandle")]
            private static extern bool CloseHandle(IntPtr p0);

            /// <summary>
            /// SetLastError lets callers read the Win32 error through Marshal.GetLastWin32Error
            /// after a false return.
            /// </summary>
            [DllImport("kernel32.dll", EntryPoint = "DeviceIoControl", SetLastError = true)]
            internal static extern bool DeviceIoControl(IntPtr p0, uint p1, IntPtr p2, uint p3, [Out] IntPtr p4, uint p5, ref uint p6, IntPtr p7);
        }
    }
}
