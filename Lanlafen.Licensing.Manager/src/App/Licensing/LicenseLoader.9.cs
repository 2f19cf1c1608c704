/*
 * Provides BigNumber number theory for the licensing code and reads hardware data through Win32
 * calls. ModularMath holds a greatest common divisor and two modular inverse routines, one on a
 * uint modulus and one on BigNumber values, plus thin wrappers that take object arguments and cast
 * them to BigNumber. The BigNumber inverse hands off to the uint routine when the modulus has
 * W54IJsghEx equal to 1. DiskIdentifier declares kernel32 imports and constants for device
 * queries. MacAddressReader calls GetAdaptersInfo and hex-encodes bytes from the first returned
 * record.
 */
using System;
using System.Security.Cryptography;
using System.Management;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using System.ServiceModel;
using System.Runtime.InteropServices;

namespace App.Licensing
{
    internal sealed partial class LicenseLoader
    {
        private sealed partial class ModularMath
        {
            /// <summary>
            /// Works in two phases: Euclid steps on BigNumber remainders while x has W54IJsghEx
            /// above 1, then a binary GCD on uints once the divisor fits its first word. Example
            /// first 12, second 18: u = 12, v = 18 % 12 = 6; shared twos give v = 3, u = 6, shift =
            /// 1; u becomes 3, v = (3 - 3) &gt;&gt; 1 = 0; result 3 &lt;&lt; 1 = 6.
            /// </summary>
            public static BigNumber BinaryGcd(object first, object second)
            {
                BigNumber x = (BigNumber)first;
                BigNumber y = (BigNumber)second;
                // g starts as y so that, if the loop never runs and x is zero, second is returned.
                BigNumber g = y;
                while (x.W54IJsghEx > 1u)
                {
                    g = x;
                    x = (BigNumber)Modulo(y, x);
                    y = g;
                }
                // A zero remainder means the previous divisor, held in g, divides exactly and is
                // the GCD.
                if (EqualsValue(x, 0u))
                {
                    return g;
                }
                // Reducing y by x's first word keeps both operands in uint range for the binary
                // phase.
                uint u = ((uint[])x.CDwIOQ3p4U)[0];
                uint v = ModuloUInt(y, u);
                int shift = 0;
                // Removes factors of two common to both and counts them in shift, which the return
                // restores. If v is zero this only strips u's twos, the next loop is skipped, and
                // u << shift rebuilds u.
                while (((v | u) & 1u) == 0u)
                {
                    v >>= 1;
                    u >>= 1;
                    shift++;
                }
                while (v != 0u)
                {
                    while ((v & 1u) == 0u)
                    {
                        v >>= 1;
                    }
                    while ((u & 1u) == 0u)
                    {
                        u >>= 1;
                    }
                    // Both values are odd here, so their difference is even and halving it drops a
                    // factor of two that cannot be in the GCD.
                    if (v < u)
                    {
                        u = (u - v) >> 1;
                    }
                    else
                    {
                        v = (v - u) >> 1;
                    }
                }
                return (BigNumber)BoxUInt(u << shift);
            }

            /// <summary>
            /// Extended Euclid on uints with t0 and t1 updated in turn; returns t1 when a reaches
            /// 1, modulus - t0 when b reaches 1 since t0 holds a negated coefficient, and 0 when a
            /// remainder hits 0 first. Example value 3, modulus 7: t0 = 0 + 2 * 1 = 2, b = 1,
            /// result 7 - 2 = 5, and 3 * 5 = 15 ≡ 1 mod 7.
            /// </summary>
            public static uint ModularInverse(object value, uint modulus)
            {
                uint b = modulus;
                uint a = ModuloUInt(value, modulus);
                uint t0 = 0u;
                uint t1 = 1u;
                while (a != 0u)
                {
                    if (a == 1u)
                    {
                        return t1;
                    }
                    t0 += b / a * t1;
                    b %= a;
                    if (b == 0u)
                    {
                        break;
                    }
                    if (b == 1u)
                    {
                        return modulus - t0;
                    }
                    t1 += a / b * t0;
                    a %= b;
                }
                return 0u;
            }

            /// <summary>
            /// Computes the inverse of value modulo modulus with extended Euclid on BigNumber. The
            /// one-word path returns 0 instead of throwing when no inverse exists.
            /// </summary>
            public static BigNumber ModularExponent(object value, object modulus)
            {
                BigNumber mod = (BigNumber)modulus;
                if (mod.W54IJsghEx == 1u)
                {
                    return (BigNumber)BoxUInt(ComputeModularInverse(value, ((uint[])mod.CDwIOQ3p4U)[0]));
                }
                // Each new coefficient needs the quotient from two divisions back, so the last two
                // coefficients, quotients and remainders are kept, with coefficients starting at 0
                // and 1.
                BigNumber[] coefficients = new BigNumber[2];
                coefficients[0] = (BigNumber)BoxInt(0);
                coefficients[1] = (BigNumber)BoxInt(1);
                BigNumber[] quotients = new BigNumber[2];
                BigNumber[] remainders = new BigNumber[2];
                remainders[0] = (BigNumber)BoxInt(0);
                remainders[1] = (BigNumber)BoxInt(0);
                int step = 0;
                BigNumber a = mod;
                BigNumber b = (BigNumber)value;
                ModularReducer reducer = new ModularReducer(mod);
                while (NotEqualsValue(b, 0u))
                {
                    // The first two divisions only fill the history; from the third on, the older
                    // coefficient and the newer coefficient times the older quotient are combined
                    // by the reducer built on the modulus.
                    if (step > 1)
                    {
                        BigNumber next = (BigNumber)ApplyModularReduce(reducer, coefficients[0], Multiply(coefficients[1], quotients[0]));
                        coefficients[0] = coefficients[1];
                        coefficients[1] = next;
                    }
                    // Element 0 of the result is used as the quotient and element 1, the
                    // remainder, becomes the next divisor.
                    BigNumber[] division = (BigNumber[])CreateArray(a, b);
                    quotients[0] = quotients[1];
                    quotients[1] = division[0];
                    remainders[0] = remainders[1];
                    remainders[1] = division[1];
                    a = b;
                    b = division[1];
                    step++;
                }
                // On exit remainders[1] is zero, so remainders[0] is the last nonzero remainder,
                // the GCD, and anything but 1 throws. A zero value, or one dividing the modulus
                // exactly so the loop runs once, leaves remainders[0] at 0 and also throws.
                if (NotEqualsValue(remainders[0], 1u))
                {
                    throw new ArithmeticException(ResourceStrings.StringTable.oKmsK9LhMR(12004));
                }
                // One combination step after the loop yields the inverse.
                return (BigNumber)ApplyModularReduce(reducer, coefficients[0], Multiply(coefficients[1], quotients[0]));
            }

            internal static void ResetNumber(object number)
            {
                ((BigNumber)number).GhOGDNyGUd();
            }

            /// <summary>
            /// These wrappers accept object and cast to BigNumber, relying on its conversions and
            /// operators; an argument of another type fails at the cast.
            /// </summary>
            internal static object BoxUInt(uint value)
            {
                return (BigNumber)value;
            }

            internal static ModularState CreateModularState(object first, object second)
            {
                return xZWIpsxyer(first, second);
            }

            internal static object BoxInt(int value)
            {
                return (BigNumber)value;
            }

            internal static object ApplyUIntOperation(object number, uint value)
            {
                return K8HI6gsVd6(number, value);
            }

            internal static object ShiftLeft(object number, int shift)
            {
                return (BigNumber)number << shift;
            }

            internal static object ShiftRight(object number, int shift)
            {
                return (BigNumber)number >> shift;
            }

            internal static object Modulo(object first, object second)
            {
                return (BigNumber)first % (BigNumber)second;
            }

            internal static bool EqualsValue(object number, uint value)
            {
                return (BigNumber)number == value;
            }

            /// <summary>
            /// Uses a BigNumber-by-uint % operator whose result is a uint.
            /// </summary>
            internal static uint ModuloUInt(object number, uint value)
            {
                return (BigNumber)number % value;
            }

            internal static uint ComputeModularInverse(object number, uint modulus)
            {
                return ModularInverse(number, modulus);
            }

            internal static object Multiply(object first, object second)
            {
                return (BigNumber)first * (BigNumber)second;
            }

            internal static object ApplyModularReduce(object reducer, object first, object second)
            {
                return ((ModularReducer)reducer).jr5I9CWNpu((BigNumber)first, (BigNumber)second);
            }

            internal static object CreateArray(object first, object second)
            {
                return UvbIr7qoty(first, second);
            }

            internal static bool NotEqualsValue(object number, uint value)
            {
                return (BigNumber)number != value;
            }
        }
        internal partial class DiskIdentifier
        {
            /// <summary>
            /// IOCTL codes, access rights, share modes and creation disposition for CreateFile and
            /// DeviceIoControl; InvalidHandleValue matches the -1 handle CreateFile returns on
            /// failure.
            /// </summary>
            private const Int32 IoctlStorageQueryProperty = 0x2d1400;
            private const Int32 IoctlStorageGetMediaSerialNumber = 0x2d0c10;
            private const UInt32 GenericRead = 0x80000000;
            private const UInt32 GenericWrite = 0x40000000;
            private const Int32 FileShareRead = 1;
            private const Int32 FileShareWrite = 2;
            private const Int32 OpenExisting = 3;
            private const Int32 InvalidHandleValue = -1;
            private const Int32 DefaultQueryFlag = 0x1;

            /// <summary>
            /// SetLastError = true lets callers read the failure code with
            /// Marshal.GetLastWin32Error after a false return.
            /// </summary>
            [DllImport("kernel32.dll", SetLastError = true, PreserveSig = true)]
            internal static extern bool DeviceIoControl(
                IntPtr hDevice,
                UInt32 dwIoControlCode,
                IntPtr lpInBuffer,
                UInt32 nInBufferSize,
                [Out] IntPtr lpOutBuffer,
                UInt32 nOutBufferSize,
                ref UInt32 lpBytesReturned,
                IntPtr lpOverlapped);
            /// <summary>
            /// ANSI marshaling converts the path to the system code page.
            /// </summary>
            [DllImport("kernel32.dll", CharSet = CharSet.Ansi)]
            private static extern IntPtr CreateFile(string lpFileName, uint dwDesiredAccess, int dwShareMode, IntPtr lpSecurityAttributes, int dwCreationDisposition, int dwFlagsAndAttributes, IntPtr hTemplateFile);
            [DllImport("kernel32.dll", PreserveSig = true)]
            private static extern bool CloseHandle(IntPtr hObject);
        }
        internal class MacAddressReader
        {
            /// <summary>
            /// p1 carries the buffer size in, and the call writes back the size it needs.
            /// </summary>
            [DllImport("iphlpapi.dll", CharSet = CharSet.Ansi)]
            public static extern Int32 GetAdaptersInfo(IntPtr p0, ref Int64 p1);
            internal static string GetMacAddress()
            {
                String macAddress = String.Empty;
                try
                {
                    IntPtr buffer = IntPtr.Zero;
                    // The buffer first has room for one AdapterInfoList record.
                    Int64 bufferSize = Int32.Parse(Marshal.SizeOf(typeof(AdapterInfoList)).ToString());
                    buffer = Marshal.AllocHGlobal(new IntPtr(bufferSize));
                    Int32 result = GetAdaptersInfo(buffer, ref bufferSize);
                    // On 111 the buffer is grown to the size written back into bufferSize and the
                    // call is retried once; any nonzero result after that leaves macAddress empty.
                    if (result == 111)
                    {
                        buffer = Marshal.ReAllocHGlobal(buffer, new IntPtr(bufferSize));
                        result = GetAdaptersInfo(buffer, ref bufferSize);
                    }
                    if (result == 0)
                    {
                        // Only the record at the buffer start is read; its first Size bytes of
                        // KeyBytes become two uppercase hex digits each, so bytes 0x0A, 0x1B give
                        // "0A1B".
                        AdapterInfoList adapterInfo = (AdapterInfoList)Marshal.PtrToStructure(buffer, typeof(AdapterInfoList));
                        Int64 index = 0;
                        while (index < adapterInfo.Size)
                        {
                            macAddress += adapterInfo.KeyBytes[index].ToString("X2");
                            index++;
                        }
                    }
                    Marshal.FreeHGlobal(buffer);
                }
                catch { }
                if (macAddress == String.Empty)
                { macAddress = ""; }
                // Exceptions are swallowed, so callers get an empty string rather than an error
                // when reading fails.
                return macAddress;
            }
        }
    }
}
