/*
 * GetMacAddress asks GetAdaptersInfo to fill a native buffer first sized to one AdapterList. When
 * the call returns 111, the buffer is grown once to the size written back into o and the call is
 * repeated. On success the first AdapterList in the buffer is read. The first Size bytes of its
 * Digest are each formatted with a resource format string and joined with no separator. A non-zero
 * final result yields an empty string. An exception yields whatever had been appended before it.
 * The remaining members wrap Marshal and string calls.
 */
using System;
using System.Runtime.InteropServices;

namespace Licensing
{
  internal sealed partial class LicenseLoader
  {
    internal partial class MacAddressReader : System.Object
    {
      [System.Runtime.InteropServices.DllImport("iphlpapi.dll", EntryPoint = "GetAdaptersInfo", CharSet = System.Runtime.InteropServices.CharSet.Ansi)] public static extern int GetAdaptersInfo(nint p0, ref long p1);
      [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] internal static string GetMacAddress()
        {
          string e = string.Empty;
          try
          {
            // o is passed by reference, so GetAdaptersInfo can write back the buffer size it
            // needs.
            long o = GetStructSize(ToType(typeof(AdapterList).TypeHandle));
            nint buffer = AllocateMemory(new System.IntPtr(o));
            int result = GetAdaptersInfo(buffer, ref o);
            // Only one retry is made; if the second call still fails, the non-zero check below
            // frees the buffer and the empty string is returned.
            if (result == 111)
            {
              buffer = ReallocateMemory(buffer, new System.IntPtr(o));
              result = GetAdaptersInfo(buffer, ref o);
            }
            // Every failure code other than the one retried above ends here with the buffer freed.
            if (result != 0)
            {
              FreeMemory(buffer);
            }
            else
            {
              // PtrToStructure reads only the first AdapterList in the buffer, so only one adapter
              // contributes to the result.
              AdapterList adapter = (AdapterList)ReadStructure(buffer, ToType(typeof(AdapterList).TypeHandle));
              // Size bounds the loop: with Size 6, six Digest bytes are formatted and appended in
              // order.
              for (int i = 0; i < (long)adapter.Size; i++)
              {
                e = (string)ConcatStrings(e, adapter.Digest[i].ToString(v.ResourceKeys.abj(11236)));
              }
              FreeMemory(buffer);
            }
          }
          catch
          {
          }
          return e;
        }

      [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] public MacAddressReader() 
        {
          InitializeRuntime();
          aub(this);
        }
      [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] internal static System.Type ToType(System.RuntimeTypeHandle e)
        {
          return System.Type.GetTypeFromHandle(e);
        }
      [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] internal static int GetStructSize(System.Type e)
        {
          return System.Runtime.InteropServices.Marshal.SizeOf(e);
        }
      [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] internal static nint AllocateMemory(nint e)
        {
          return System.Runtime.InteropServices.Marshal.AllocHGlobal(e);
        }
      [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] internal static nint ReallocateMemory(nint e, nint o)
        {
          return System.Runtime.InteropServices.Marshal.ReAllocHGlobal(e, o);
        }
      [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] internal static object ReadStructure(nint e, System.Type o)
        {
          return System.Runtime.InteropServices.Marshal.PtrToStructure(e, o);
        }
      [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] internal static object ConcatStrings(object e, object o)
        {
          return (object)((string)e + (string)o);
        }
      [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] internal static void FreeMemory(nint e)
        {
          System.Runtime.InteropServices.Marshal.FreeHGlobal(e);
        }
      /// <summary>
      /// Uses string equality, so two nulls compare equal and casing matters.
      /// </summary>
      [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] internal static bool IsStringEqual(object e, object o)
        {
          return (string)e == (string)o;
        }
      [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] internal static bool AlwaysTrue()
        {
          return true;
        }
      [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] internal static bool AlwaysFalse()
        {
          return false;
        }
      [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] internal static void InitializeRuntime()
        {
          App.Bootstrap.Bootstrapper.EmptyHook();
        }
    }
  }
}
