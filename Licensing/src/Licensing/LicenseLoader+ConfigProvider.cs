/*
 * GetDiskSerialNumber walks device indexes 0 to 15 and opens each by a path built from a resource
 * string and the index. It sends a storage property query through DeviceIoControl and reads an
 * ANSI string at the offset that the returned descriptor holds in its Rank field. The first
 * non-empty string is returned. If none is found, or any step throws, a fixed resource string is
 * returned instead. For each device a query buffer and a 1024-byte output buffer are allocated
 * with AllocHGlobal and freed before the loop moves on or returns. The other static members wrap
 * Marshal, Environment and string calls for that method.
 */
using System;
using System.Runtime.InteropServices;

namespace Licensing
{
  internal sealed partial class LicenseLoader
  {
    internal partial class ConfigProvider : System.Object
    {
      private const int IoctlStorageQueryProperty = 0x2D1400;
      private const int IoctlDiskQuery = 0x2D0C10;
      private const uint GenericRead = 0x80000000u;
      private const uint GenericWrite = 1073741824;
      private const int FileShareRead = 0x1;
      private const int FileShareWrite = 0x2;
      private const int OpenExisting = 0x3;
      /// <summary>
      /// Matches the handle value that CreateFile returns on failure, after ToInt32 narrows it to
      /// int.
      /// </summary>
      private const int InvalidHandleValue = -1;
      private const int DefaultFlag = 0x1;
      [System.Runtime.InteropServices.DllImport("kernel32.dll", EntryPoint = "CreateFile")] private static extern nint CreateFile(string p0, uint p1, int p2, nint p3, int p4, int p5, nint p6);
      [System.Runtime.InteropServices.DllImport("kernel32.dll", EntryPoint = "CloseHandle")] private static extern bool CloseHandle(nint p0);
      /// <summary>
      /// SetLastError is on, so the Win32 error of a failed query can be read through
      /// Marshal.GetLastWin32Error.
      /// </summary>
      [System.Runtime.InteropServices.DllImport("kernel32.dll", EntryPoint = "DeviceIoControl", SetLastError = true)] internal static extern bool DeviceIoControl(nint p0, uint p1, nint p2, uint p3, [System.Runtime.InteropServices.OutAttribute] nint p4, uint p5, ref uint p6, nint p7);
      [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] internal static string GetDiskSerialNumber()
        {
          try
          {
            // Sixteen attempts, indexes 0 through 15; the loop stops early only on a successful
            // read.
            int driveCount = 16;
            for (int e = 0; e < driveCount; e++)
            {
              string devicePath = (string)ConcatObjects(v.ResourceKeys.abj(11244), e.ToString());
              nint handle;
              // On a non-NT platform every iteration opens the same resource path and ignores the
              // index.
              if (GetPlatformId(GetOsVersion()) != System.PlatformID.Win32NT)
              {
                handle = CreateFile(v.ResourceKeys.abj(11282), 0u, 0, System.IntPtr.Zero, DefaultFlag, 0, System.IntPtr.Zero);
              }
              else
              {
                handle = CreateFile(devicePath, 0u, FileShareRead | FileShareWrite, System.IntPtr.Zero, OpenExisting, 0, System.IntPtr.Zero);
              }
              // A failed open skips the device, and no buffers have been allocated yet at this
              // point.
              if (ToInt32(handle) == InvalidHandleValue)
              {
                CloseHandle(handle);
                continue;
              }
              HandlePair query = default(HandlePair);
              query.Primary = default(HandleKind);
              query.Owner = default(HandleOwner);
              // The query size comes from the marshalled layout of HandlePair, and that same size
              // is passed to DeviceIoControl as the input length.
              uint querySize = (uint)GetStructSize(ToType(typeof(HandlePair).TypeHandle));
              nint queryBuffer = AllocateMemory((int)querySize);
              StructureToPointer(query, queryBuffer, true);
              // 0x400 is 1024 bytes, and the same figure is passed as the output length, so the
              // descriptor and its trailing strings must fit within it.
              System.IntPtr outputBuffer = AllocateMemory(0x400);
              uint bytesReturned = 0u;
              if (DeviceIoControl(handle, IoctlStorageQueryProperty, queryBuffer, querySize, outputBuffer, 0x400, ref bytesReturned, System.IntPtr.Zero))
              {
                LayoutInfo descriptor = (LayoutInfo)PointerToStructure(outputBuffer, ToType(typeof(LayoutInfo).TypeHandle));
                long address = outputBuffer.ToInt64();
                string serial = string.Empty;
                // A Rank of zero means no string offset, and serial stays empty.
                if (descriptor.Rank != 0u)
                {
                  // Rank is an offset from the start of the output buffer: a buffer at 0x1000 with
                  // Rank 0x40 reads the string at 0x1040.
                  serial = (string)PointerToAnsiString(LongToPointer(address + descriptor.Rank));
                }
                // Both buffers and the handle are released before the early return, mirroring the
                // cleanup at the end of the loop body.
                if (serial != null && GetStringLength(serial) > 0)
                {
                  FreeMemory(outputBuffer);
                  FreeMemory(queryBuffer);
                  CloseHandle(handle);
                  return serial;
                }
              }
              FreeMemory(outputBuffer);
              FreeMemory(queryBuffer);
              CloseHandle(handle);
            }
          }
          catch
          {
          }
          // Reached when no device yields a non-empty string, or after any exception.
          return v.ResourceKeys.abj(11310);
        }

      [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] public ConfigProvider() 
        {
          InitializeRuntime();
          avv(this);
        }
      /// <summary>
      /// Both arguments are cast to string, so a non-string argument throws InvalidCastException; a
      /// null concatenates as empty.
      /// </summary>
      [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] internal static object ConcatObjects(object e, object o)
        {
          return (object)((string)e + (string)o);
        }
      [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] internal static object GetOsVersion()
        {
          return System.Environment.OSVersion;
        }
      [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] internal static System.PlatformID GetPlatformId(object e)
        {
          return ((System.OperatingSystem)e).Platform;
        }
      [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] internal static int ToInt32(nint e)
        {
          // On a 64-bit process this keeps only the low 32 bits of the handle.
          return (int) e;
        }
      [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] internal static System.Type ToType(System.RuntimeTypeHandle e)
        {
          return System.Type.GetTypeFromHandle(e);
        }
      [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] internal static int GetStructSize(System.Type e)
        {
          return System.Runtime.InteropServices.Marshal.SizeOf(e);
        }
      [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] internal static nint AllocateMemory(int e)
        {
          return System.Runtime.InteropServices.Marshal.AllocHGlobal(e);
        }
      [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] internal static void StructureToPointer(object e, nint o, bool p)
        {
          System.Runtime.InteropServices.Marshal.StructureToPtr(e, o, p);
        }
      [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] internal static object PointerToStructure(nint e, System.Type o)
        {
          return System.Runtime.InteropServices.Marshal.PtrToStructure(e, o);
        }
      [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] internal static nint LongToPointer(long e)
        {
          return (System.IntPtr) e;
        }
      [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] internal static object PointerToAnsiString(nint e)
        {
          return System.Runtime.InteropServices.Marshal.PtrToStringAnsi(e);
        }
      [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] internal static int GetStringLength(object e)
        {
          return ((string)e).Length;
        }
      [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] internal static void FreeMemory(nint e)
        {
          System.Runtime.InteropServices.Marshal.FreeHGlobal(e);
        }
      [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] internal static bool AlwaysTrue()
        {
          return true;
        }
      [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] internal static bool AlwaysFalse()
        {
          return (bool)false;
        }
      [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] internal static void InitializeRuntime()
        {
          // Each constructor calls this before any other work.
          App.Bootstrap.Bootstrapper.EmptyHook();
        }
    }
  }
}
