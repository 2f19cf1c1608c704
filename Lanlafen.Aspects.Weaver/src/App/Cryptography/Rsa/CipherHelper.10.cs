/*
 * Reads the first network adapter's hardware address and formats each of its bytes with a format
 * string from StringTables. It also declares native imports for opening files and sending device
 * I/O control codes, and it holds big-number arithmetic: a 32-bit extended Euclidean inverse and a
 * multiword routine that works through a Reducer. Most members are thin NoInlining wrappers that
 * route calls to Marshal, string and BigNumber operators. The constructors of two of the classes
 * call Bootstrap.Loader.Initialize before InitializeInstance.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace App.Cryptography.Rsa
{
	internal sealed partial class CipherHelper
	{
		internal partial class NetworkAdapterReader
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static string GetMacAddress()
			{
				// Any exception below is swallowed, so a failure at any step returns this empty
				// string.
				string text = string.Empty;
				try
				{
					// The first buffer holds exactly one AdapterInfo. num is passed by reference
					// so that GetAdaptersInfo can report the size it needs.
					long num = (long)NetworkAdapterReader.GetMarshalSize(NetworkAdapterReader.GetTypeFromHandle(typeof(CipherHelper.AdapterInfo).TypeHandle));
					IntPtr intPtr = NetworkAdapterReader.AllocateHGlobal(new IntPtr(num));
					int num2 = NetworkAdapterReader.GetAdaptersInfo(intPtr, ref num);
					// On 111 the buffer is regrown to the size GetAdaptersInfo wrote back into
					// num, and the call is made one more time. Any other nonzero result skips
					// parsing and leaves text empty.
					if (num2 == 111)
					{
						intPtr = NetworkAdapterReader.ReallocateHGlobal(intPtr, new IntPtr(num));
						num2 = NetworkAdapterReader.GetAdaptersInfo(intPtr, ref num);
					}
					if (num2 == 0)
					{
						// Only the structure at the start of the buffer is read, so any further
						// adapters in the returned data are ignored.
						CipherHelper.AdapterInfo adapterInfo = (CipherHelper.AdapterInfo)NetworkAdapterReader.PtrToStructure(intPtr, NetworkAdapterReader.GetTypeFromHandle(typeof(CipherHelper.AdapterInfo).TypeHandle));
						// AddressLength bounds the loop, so a 6-byte address gives six formatted
						// pieces, concatenated in byte order.
						for (int num3 = 0; (long)num3 < (long)((ulong)adapterInfo.AddressLength); num3++)
						{
							text = (string)NetworkAdapterReader.ConcatStrings(text, adapterInfo.Address[num3].ToString(StringTables.Strings.Get(8622)));
						}
					}
					// The buffer is released only after the structure has been read from it.
					NetworkAdapterReader.FreeHGlobal(intPtr);
				}
				catch
				{
				}
				if (NetworkAdapterReader.StringEquals(text, string.Empty))
				{
					text = "";
				}
				return text;
			}

			/// <summary>
			/// GetAdaptersInfo fills the buffer at p0 and updates the length in p1 through the ref.
			/// </summary>
			[DllImport("iphlpapi.dll", EntryPoint = "GetAdaptersInfo", CharSet = CharSet.Ansi)]
			public static extern int GetAdaptersInfo(IntPtr p0, ref long p1);

			[MethodImpl(MethodImplOptions.NoInlining)]
			public NetworkAdapterReader()
			{
				// The loader runs before per-instance setup, in both constructors of this file.
				NetworkAdapterReader.InitializeAdapterRuntime();
				NetworkAdapterReader.InitializeInstance(this);
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static Type GetTypeFromHandle(RuntimeTypeHandle e)
			{
				return Type.GetTypeFromHandle(e);
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static int GetMarshalSize(Type e)
			{
				return Marshal.SizeOf(e);
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static IntPtr AllocateHGlobal(IntPtr e)
			{
				return Marshal.AllocHGlobal(e);
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static IntPtr ReallocateHGlobal(IntPtr e, IntPtr o)
			{
				return Marshal.ReAllocHGlobal(e, o);
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static object PtrToStructure(IntPtr e, Type o)
			{
				return Marshal.PtrToStructure(e, o);
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static object ConcatStrings(object e, object o)
			{
				return string.Concat((string)e, (string)o);
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static void FreeHGlobal(IntPtr e)
			{
				Marshal.FreeHGlobal(e);
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static bool StringEquals(object e, object o)
			{
				return (string)e == (string)o;
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static bool ReturnsTrue()
			{
				return true;
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static bool ReturnsFalse()
			{
				return false;
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static void InitializeAdapterRuntime()
			{
				Bootstrap.Loader.Initialize();
			}
		}

		internal partial class DiskIoControl
		{
			private const int InvalidHandleValue = -1;

			private const int FileShareRead = 1;

			private const int FileShareWrite = 2;

			private const int FileOpenExisting = 3;

			private const int IoctlCodeQuery = 2954240;

			private const int IoctlCodeStatus = 2952208;

			/// <summary>
			/// GenericRead and GenericWrite are the bits 0x80000000 and 0x40000000, which can be
			/// OR-ed together for CreateFile's access argument.
			/// </summary>
			private const uint GenericRead = 2147483648U;

			private const uint GenericWrite = 1073741824U;

			private const int DefaultFileFlag = 1;

			[DllImport("kernel32.dll", EntryPoint = "CreateFile")]
			private static extern IntPtr CreateFile(string p0, uint p1, int p2, IntPtr p3, int p4, int p5, IntPtr p6);

			[DllImport("kernel32.dll", EntryPoint = "CloseHandle")]
			private static extern bool CloseHandle(IntPtr p0);

			/// <summary>
			/// SetLastError lets a caller read the failure code after a false return. p6 receives
			/// the count of bytes written to the output buffer p4.
			/// </summary>
			[DllImport("kernel32.dll", EntryPoint = "DeviceIoControl", SetLastError = true)]
			internal static extern bool DeviceIoControl(IntPtr p0, uint p1, IntPtr p2, uint p3, [Out] IntPtr p4, uint p5, ref uint p6, IntPtr p7);
		}

		private sealed partial class ArithmeticHelpers
		{
			/// <summary>
			/// This is the extended Euclidean algorithm on 32-bit values. For e = 3 and o = 7: num
			/// = 7 and num2 = 3, then num3 = 0 + 7/3*1 = 2 and num = 7%3 = 1, which returns 7 - 2 =
			/// 5. This checks out, because 3*5 = 15 ≡ 1 mod 7.
			/// </summary>
			[MethodImpl(MethodImplOptions.NoInlining)]
			public static uint ModularInverseCore(object e, uint o)
			{
				uint num = o;
				uint num2 = ArithmeticHelpers.ModuloUnsigned(e, o);
				uint num3 = 0U;
				uint num4 = 1U;
				while (true)
				{
					// A zero remainder means e and o share a factor, and 0 is returned in place of
					// an inverse. For example, e = 2 and o = 4 reach num == 0 on the first pass.
					if (num2 == 0U)
					{
						return 0U;
					}
					if (num2 == 1U)
					{
						return num4;
					}
					num3 += num / num2 * num4;
					num %= num2;
					if (num == 0U)
					{
						return 0U;
					}
					if (num == 1U)
					{
						// num3 accumulates the coefficient with the opposite sign, so subtracting
						// it from o gives the positive inverse.
						return o - num3;
					}
					num4 += num2 / num * num3;
					num2 %= num;
				}
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			public static BigNumber DivideBigNumbers(object e, object o)
			{
				// A single-word divisor is handled entirely by the 32-bit ModularInverseCore, and
				// the result is converted back to a BigNumber.
				if (((BigNumber)o).WordCount == 1U)
				{
					return (BigNumber)ArithmeticHelpers.BoxBigNumber(ArithmeticHelpers.ModularInverse(e, ((uint[])((BigNumber)o).Words)[0]));
				}
				// Each array keeps two slots, with the older value in slot 0 and the newer in slot
				// 1. array holds the coefficients, array2 holds the first element of each
				// CombineTerms result, and array3 holds the second element.
				BigNumber[] array = new BigNumber[2];
				array[0] = (BigNumber)ArithmeticHelpers.BoxInt(0);
				array[1] = (BigNumber)ArithmeticHelpers.BoxInt(1);
				BigNumber[] array2 = new BigNumber[2];
				BigNumber[] array3 = new BigNumber[2];
				array3[0] = (BigNumber)ArithmeticHelpers.BoxInt(0);
				array3[1] = (BigNumber)ArithmeticHelpers.BoxInt(0);
				int num = 0;
				BigNumber bigNumber = (BigNumber)o;
				BigNumber bigNumber2 = (BigNumber)e;
				Reducer reducer = new Reducer((BigNumber)o);
				while (ArithmeticHelpers.NotEqualsUnsigned(bigNumber2, 0U))
				{
					// The coefficient recurrence needs two earlier CombineTerms results, so it
					// starts on the third pass.
					if (num > 1)
					{
						BigNumber bigNumber3 = (BigNumber)ArithmeticHelpers.ApplyReduction(reducer, array[0], ArithmeticHelpers.Multiply(array[1], array2[0]));
						array[0] = array[1];
						array[1] = bigNumber3;
					}
					// The second element of the CombineTerms result becomes the new bigNumber2,
					// and the loop ends when it reaches zero.
					BigNumber[] array4 = (BigNumber[])ArithmeticHelpers.CombineTerms(bigNumber, bigNumber2);
					array2[0] = array2[1];
					array2[1] = array4[0];
					array3[0] = array3[1];
					array3[1] = array4[1];
					bigNumber = bigNumber2;
					bigNumber2 = array4[1];
					num++;
				}
				// array3[0] now holds the last nonzero second element seen before the loop ended.
				// Any value other than 1 throws.
				if (ArithmeticHelpers.NotEqualsUnsigned(array3[0], 1U))
				{
					throw new ArithmeticException(StringTables.Strings.Get(8596));
				}
				// One more step of the same recurrence, taken after the loop, produces the value
				// returned.
				return (BigNumber)ArithmeticHelpers.ApplyReduction(reducer, array[0], ArithmeticHelpers.Multiply(array[1], array2[0]));
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			public ArithmeticHelpers()
			{
				ArithmeticHelpers.InitializeRuntime();
				ArithmeticHelpers.InitializeInstance(this);
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static void DisposeItem(object e)
			{
				((BigNumber)e).Dispose();
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static bool AlwaysTrue()
			{
				return true;
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static bool AlwaysFalse()
			{
				return false;
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static object BoxBigNumber(uint e)
			{
				// The uint is converted to BigNumber through its conversion operator, and the
				// result is returned as object.
				return (BigNumber)e;
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static ConstructionToken WrapDivisionResult(object e, object o)
			{
				return ArithmeticHelpers.WrapDivisionResultCore(e, o);
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static object BoxInt(int e)
			{
				return (BigNumber)e;
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static object ApplyUnsigned(object e, uint o)
			{
				return ArithmeticHelpers.ApplyUnsignedCore(e, o);
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static object ShiftLeft(object e, int o)
			{
				// Shift counts pass unchanged to BigNumber's << operator, as they do to >> in
				// ShiftRight.
				return (BigNumber)e << o;
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static object ShiftRight(object e, int o)
			{
				return (BigNumber)e >> o;
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static object Modulo(object e, object o)
			{
				return (BigNumber)e % (BigNumber)o;
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static bool EqualsUnsigned(object e, uint o)
			{
				return (BigNumber)e == o;
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static uint ModuloUnsigned(object e, uint o)
			{
				// The result is a uint, which ModularInverseCore uses to bring e below o before
				// its loop.
				return (BigNumber)e % o;
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static uint ModularInverse(object e, uint o)
			{
				return ArithmeticHelpers.ModularInverseCore(e, o);
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static object Multiply(object e, object o)
			{
				return (BigNumber)e * (BigNumber)o;
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static object ApplyReduction(object e, object o, object r)
			{
				// Reduce receives o and r in this order. DivideBigNumbers passes the older
				// coefficient first and the product second.
				return ((Reducer)e).Reduce((BigNumber)o, (BigNumber)r);
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static object CombineTerms(object e, object o)
			{
				return ArithmeticHelpers.CombineTermsCore(e, o);
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static bool NotEqualsUnsigned(object e, uint o)
			{
				return (BigNumber)e != o;
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static void InitializeRuntime()
			{
				// Running the shared loader here makes the ArithmeticHelpers constructor follow
				// the same start-up order as NetworkAdapterReader.
				Bootstrap.Loader.Initialize();
			}
		}
	}
}
