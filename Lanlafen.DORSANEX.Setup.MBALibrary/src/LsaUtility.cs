/*
 * Wraps the Windows LSA policy API to grant and list the rights of a named account. Both public
 * methods resolve the account name to a SID with a two-step LookupAccountName call, open the local
 * policy with every access flag, act on it and then close the handle. SetRight reports a Win32
 * error code, while GetRight returns the names of the rights and yields an empty list on any
 * failure.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text;

namespace Lanlafen.DORSANEX.Setup.MBALibrary;

/// <summary>
/// Helper.
/// </summary>
public class LsaUtility
{
  /// <summary>
  /// Access flags for LsaOpenPolicy. The methods below pass their combined value, 8191, as a
  /// literal instead of using the enum.
  /// </summary>
  [Flags]
  private enum LsaAccessPolicy
  {
    PolicyViewLocalInformation = 1,
    PolicyViewAuditInformation = 2,
    PolicyGetPrivateInformation = 4,
    PolicyTrustAdmin = 8,
    PolicyCreateAccount = 16,
    PolicyCreateSecret = 32,
    PolicyCreatePrivilege = 64,
    PolicySetDefaultQuotaLimits = 128,
    PolicySetAuditRequirements = 256,
    PolicyAuditLogAdmin = 512,
    PolicyServerAdmin = 1024,
    PolicyLookupNames = 2048,
    PolicyNotification = 4096,
  }

  /// <summary>
  /// The sequential layout mirrors the native structure; the calls below leave Length at 0 and zero
  /// the other fields.
  /// </summary>
  [StructLayout(LayoutKind.Sequential)]
  private struct LsaObjectAttributes
  {
    public int Length;
    public IntPtr RootDirectory;
    public LsaUnicodeString ObjectName;
    public uint Attributes;
    public IntPtr SecurityDescriptor;
    public IntPtr SecurityQualityOfService;
  }

  /// <summary>
  /// Length and MaximumLength count bytes, not characters, and Buffer points to UTF-16 text.
  /// </summary>
  [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
  private struct LsaUnicodeString
  {
    public ushort Length;
    public ushort MaximumLength;
    public IntPtr Buffer;
  }

  [DllImport("advapi32.dll", PreserveSig = true)]
  private static extern uint LsaOpenPolicy(ref LsaUnicodeString systemName, ref LsaObjectAttributes objectAttributes, int desiredAccess, out IntPtr policyHandle);

  [DllImport("advapi32.dll", SetLastError = true, PreserveSig = true)]
  private static extern uint LsaAddAccountRights(IntPtr policyHandle, IntPtr accountSid, LsaUnicodeString[] userRights, int countOfRights);

  [DllImport("advapi32", PreserveSig = true)]
  private static extern void FreeSid(IntPtr pSid);

  [DllImport("advapi32.dll", CharSet = CharSet.Auto, SetLastError = true, PreserveSig = true)]
  private static extern bool LookupAccountName(
    string? lpSystemName,
    string lpAccountName,
    IntPtr psid,
    ref int cbsid,
    StringBuilder domainName,
    ref int cbdomainLength,
    ref int use);

  [DllImport("advapi32.dll", PreserveSig = true)]
  private static extern int LsaClose(IntPtr objectHandle);

  [DllImport("kernel32.dll", PreserveSig = true)]
  private static extern int GetLastError();

  [DllImport("advapi32.dll", PreserveSig = true)]
  private static extern int LsaNtStatusToWinError(uint status);

  [DllImport("advapi32.dll", PreserveSig = true)]
  private static extern uint LsaEnumerateAccountRights(IntPtr policyHandle, IntPtr accountSid, out IntPtr userRightsPtr, out int countOfRights);

  /// <summary>
  /// Returns 0 on success or a Win32 error code. The code comes from LsaOpenPolicy or
  /// LsaAddAccountRights via LsaNtStatusToWinError, or from GetLastError when the account lookup
  /// fails.
  /// </summary>
  internal static int SetRight(string accountName, string privilegeName)
  {
    int lastError;
    var pSid = IntPtr.Zero;
    var cbsid = 0;
    var domainName = new StringBuilder();
    var cbdomainLength = 0;
    var use = 0;
    // This first call passes a zero SID size and an empty domain buffer; it only reports the
    // needed sizes in cbsid and cbdomainLength, and its result is ignored.
    LookupAccountName(string.Empty, accountName, pSid, ref cbsid, domainName, ref cbdomainLength, ref use);
    domainName = new StringBuilder(cbdomainLength);
    pSid = Marshal.AllocHGlobal(cbsid);
    // The second call fills the SID buffer, which was allocated with the reported size.
    if (LookupAccountName(string.Empty, accountName, pSid, ref cbsid, domainName, ref cbdomainLength, ref use))
    {
      var zero = new LsaUnicodeString();
      var objectAttributes = new LsaObjectAttributes()
      {
        Length = 0,
        RootDirectory = IntPtr.Zero,
        Attributes = 0,
        SecurityDescriptor = IntPtr.Zero,
        SecurityQualityOfService = IntPtr.Zero
      };
      // 8191 is 1 + 2 + ... + 4096, every LsaAccessPolicy flag together. The zeroed system name
      // and attributes are passed as they are.
      lastError = LsaNtStatusToWinError(LsaOpenPolicy(ref zero, ref objectAttributes, 8191, out var policyHandle));
      if (lastError == 0)
      {
        var userRights = new LsaUnicodeString[1]
        {
          new LsaUnicodeString()
          {
            // Sizes are in bytes: a 5-character name gives Length 10 and MaximumLength 12, the
            // extra 2 being for the terminating null.
            Buffer = Marshal.StringToHGlobalUni(privilegeName),
            Length = (ushort)(privilegeName.Length * 2),
            MaximumLength = (ushort)((privilegeName.Length + 1) * 2)
          }
        };
        lastError = LsaNtStatusToWinError(LsaAddAccountRights(policyHandle, pSid, userRights, 1));
        // The policy handle is closed whether or not adding the right succeeded.
        LsaClose(policyHandle);
      }
      FreeSid(pSid);
    }
    else
    {
      lastError = GetLastError();
    }
    return lastError;
  }

  /// <summary>
  /// Lists the rights assigned to the account. An empty list means the lookup, the policy open or
  /// the enumeration failed, or that the account holds no rights.
  /// </summary>
  public static IList<string> GetRight(string accountName)
  {
    var source = new List<string>();
    var pSid = IntPtr.Zero;
    var cbsid = 0;
    var domainName = new StringBuilder();
    var cbdomainLength = 0;
    var use = 0;
    LookupAccountName(string.Empty, accountName, pSid, ref cbsid, domainName, ref cbdomainLength, ref use);
    domainName = new StringBuilder(cbdomainLength);
    pSid = Marshal.AllocHGlobal(cbsid);
    if (!LookupAccountName(string.Empty, accountName, pSid, ref cbsid, domainName, ref cbdomainLength, ref use))
      return source;
    var zero = new LsaUnicodeString();
    var objectAttributes = new LsaObjectAttributes()
    {
      Length = 0,
      RootDirectory = IntPtr.Zero,
      Attributes = 0,
      SecurityDescriptor = IntPtr.Zero,
      SecurityQualityOfService = IntPtr.Zero
    };
    if (LsaNtStatusToWinError(LsaOpenPolicy(ref zero, ref objectAttributes, 8191, out var policyHandle)) == 0)
    {
      try
      {
        if (LsaNtStatusToWinError(LsaEnumerateAccountRights(policyHandle, pSid, out var userRightsPtr, out var countOfRights)) == 0)
        {
          // The native result is an array of LsaUnicodeString structures, so the address is
          // advanced by one structure size for each element.
          var num = userRightsPtr.ToInt64();
          for (var index = 0; index < countOfRights; ++index)
          {
            var structure = (LsaUnicodeString)Marshal.PtrToStructure(new IntPtr(num), typeof(LsaUnicodeString));
            var stringAuto = Marshal.PtrToStringAuto(structure.Buffer);
            source.Add(stringAuto);
            num += Marshal.SizeOf(structure);
          }
        }
      }
      finally
      {
        // Closes the handle even if marshaling throws.
        LsaClose(policyHandle);
      }
    }
    FreeSid(pSid);
    return source;
  }
}
