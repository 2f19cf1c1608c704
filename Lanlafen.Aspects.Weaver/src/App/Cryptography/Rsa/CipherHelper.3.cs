using System.IO;
using System.Management;
using System.Runtime.CompilerServices;

namespace App.Cryptography.Rsa
{
  internal sealed partial class CipherHelper
  {
    /// <summary>
    /// Reads three management classes in a fixed order and adds one element per class to a single
    /// document. Each class contributes only its first instance, and a class with no instances adds
    /// nothing.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public byte[] BuildReportBytes()
    {
      CompressionStream hardwareSoft;
      ManagementClass managementClass;
      ManagementObjectCollection managementObjectCollection;
      ManagementObjectCollection.ManagementObjectEnumerator managementEnumerator;
      ManagementObject managementObject1;
      ErrorLog elementSoftwareIdentity1;
      ManagementObject managementObject2;
      ErrorLog elementSoftwareIdentity2;
      ManagementObject managementObject3;
      ErrorLog elementSoftwareIdentity3;
      MemoryStream mStream;
      StreamWriter sWriter;

      // One document collects the elements from all three classes, so its order follows the blocks
      // below.
      hardwareSoft = new CompressionStream();
      managementClass = new ManagementClass(StringTables.Strings.Get(2922));
      managementObjectCollection = (ManagementObjectCollection) GetManagementInstances(managementClass);
      managementEnumerator = (ManagementObjectCollection.ManagementObjectEnumerator) GetObjectEnumerator(managementObjectCollection);
      try
      {
        // Only the first instance is read. Later instances, such as a second disk or adapter,
        // never reach the report.
        if (MoveToNextObject(managementEnumerator))
        {
          managementObject1 = (ManagementObject) GetCurrentObject(managementEnumerator);
          elementSoftwareIdentity1 = new ErrorLog(StringTables.Strings.Get(2946));
          // A property with a null value still adds an entry, with an empty value. The shape of
          // the element therefore stays the same whether or not the value is present.
          if (GetPropertyValue(GetPropertyByName(GetObjectProperties(managementObject1), StringTables.Strings.Get(2958))) != null)
            AddEntry(elementSoftwareIdentity1, StringTables.Strings.Get(2986), GetPropertyValue(GetPropertyByName(GetObjectProperties(managementObject1), StringTables.Strings.Get(3014))).ToString(), "");
          else
            AddEntry(elementSoftwareIdentity1, StringTables.Strings.Get(3042), "", "");
          if (GetPropertyValue(GetPropertyByName(GetObjectProperties(managementObject1), StringTables.Strings.Get(3070))) != null)
            AddEntry(elementSoftwareIdentity1, StringTables.Strings.Get(3088), GetPropertyValue(GetPropertyByName(GetObjectProperties(managementObject1), StringTables.Strings.Get(3106))).ToString(), "");
          else
            AddEntry(elementSoftwareIdentity1, StringTables.Strings.Get(3124), "", "");
          if (GetPropertyValue(GetPropertyByName(GetObjectProperties(managementObject1), StringTables.Strings.Get(3142))) != null)
            AddEntry(elementSoftwareIdentity1, StringTables.Strings.Get(3180), GetPropertyValue(GetPropertyByName(GetObjectProperties(managementObject1), StringTables.Strings.Get(3218))).ToString(), "");
          else
            AddEntry(elementSoftwareIdentity1, StringTables.Strings.Get(3256), "", "");
          // The element is attached only after all its entries are added. An instance that throws
          // partway through leaves no partial element in the document.
          AttachEntry(GetDocumentContent(hardwareSoft), elementSoftwareIdentity1);
        }
      }
      finally
      {
        // The enumerator is released in finally, so an exception while reading properties still
        // frees it before the exception moves on.
        if (managementEnumerator != null)
          DisposeObject(managementEnumerator);
      }

      managementClass = new ManagementClass(StringTables.Strings.Get(3294));
      managementObjectCollection = (ManagementObjectCollection) GetManagementInstances(managementClass);
      managementEnumerator = (ManagementObjectCollection.ManagementObjectEnumerator) GetObjectEnumerator(managementObjectCollection);
      try
      {
        if (MoveToNextObject(managementEnumerator))
        {
          managementObject2 = (ManagementObject) GetCurrentObject(managementEnumerator);
          elementSoftwareIdentity2 = new ErrorLog(StringTables.Strings.Get(3328));
          if (GetPropertyValue(GetPropertyByName(GetObjectProperties(managementObject2), StringTables.Strings.Get(3342))) != null)
            AddEntry(elementSoftwareIdentity2, StringTables.Strings.Get(3370), GetPropertyValue(GetPropertyByName(GetObjectProperties(managementObject2), StringTables.Strings.Get(3398))).ToString(), "");
          else
            AddEntry(elementSoftwareIdentity2, StringTables.Strings.Get(3426), "", "");
          // Same pattern as the first block: one element with one entry, which is empty when the
          // property is null.
          AttachEntry(GetDocumentContent(hardwareSoft), elementSoftwareIdentity2);
        }
      }
      finally
      {
        if (managementEnumerator != null)
          DisposeObject(managementEnumerator);
      }

      managementClass = new ManagementClass(StringTables.Strings.Get(3454));
      managementObjectCollection = (ManagementObjectCollection) GetManagementInstances(managementClass);
      managementEnumerator = (ManagementObjectCollection.ManagementObjectEnumerator) GetObjectEnumerator(managementObjectCollection);
      try
      {
        if (MoveToNextObject(managementEnumerator))
        {
          managementObject3 = (ManagementObject) GetCurrentObject(managementEnumerator);
          elementSoftwareIdentity3 = new ErrorLog(StringTables.Strings.Get(3488));
          if (GetPropertyValue(GetPropertyByName(GetObjectProperties(managementObject3), StringTables.Strings.Get(3510))) != null)
            AddEntry(elementSoftwareIdentity3, StringTables.Strings.Get(3538), GetPropertyValue(GetPropertyByName(GetObjectProperties(managementObject3), StringTables.Strings.Get(3566))).ToString(), "");
          else
            AddEntry(elementSoftwareIdentity3, StringTables.Strings.Get(3594), "", "");
          if (GetPropertyValue(GetPropertyByName(GetObjectProperties(managementObject3), StringTables.Strings.Get(3622))) != null)
            AddEntry(elementSoftwareIdentity3, StringTables.Strings.Get(3634), GetPropertyValue(GetPropertyByName(GetObjectProperties(managementObject3), StringTables.Strings.Get(3646))).ToString(), "");
          else
            AddEntry(elementSoftwareIdentity3, StringTables.Strings.Get(3658), "", "");
          if (GetPropertyValue(GetPropertyByName(GetObjectProperties(managementObject3), StringTables.Strings.Get(3670))) != null)
            AddEntry(elementSoftwareIdentity3, StringTables.Strings.Get(3696), GetPropertyValue(GetPropertyByName(GetObjectProperties(managementObject3), StringTables.Strings.Get(3722))).ToString(), "");
          else
            AddEntry(elementSoftwareIdentity3, StringTables.Strings.Get(3748), "", "");
          AttachEntry(GetDocumentContent(hardwareSoft), elementSoftwareIdentity3);
        }
      }
      finally
      {
        if (managementEnumerator != null)
          DisposeObject(managementEnumerator);
      }

      // The document is written into memory and handed back as bytes, so no file is touched here.
      mStream = new MemoryStream();
      sWriter = new StreamWriter((Stream) mStream);
      SaveDocumentTo(hardwareSoft, sWriter);
      return (byte[]) ToByteArray(mStream);
    }

    /// <summary>
    /// Encodes the text as UTF-16 (two bytes per character, so "ab" gives 4 bytes), hashes it with
    /// SHA-256, and returns the digest converted to a string. The same text always gives the same
    /// result.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public static string ComputeHashString(object a)
    {
      byte[] buffer = (byte[]) GetEncodedBytes(GetUnicodeEncoding(), a);
      System.Security.Cryptography.HashAlgorithm hashAlgorithm = (System.Security.Cryptography.HashAlgorithm) CreateSha256();
      byte[] hash = (byte[]) ComputeHashBytes(hashAlgorithm, buffer);
      return (string) ConvertToString(hash);
    }

    /// <summary>
    /// Same input handling as ComputeHashString, but returns the raw 32-byte digest.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public static byte[] ComputeHash(object a)
    {
      byte[] numArray = (byte[]) GetEncodedBytes(GetUnicodeEncoding(), a);
      System.Security.Cryptography.HashAlgorithm hashAlgorithm = (System.Security.Cryptography.HashAlgorithm) CreateSha256();
      return (byte[]) ComputeHashBytes(hashAlgorithm, numArray);
    }

    /// <summary>
    /// Reverses the encoded bytes before hashing, so the digest differs from ComputeHash for the
    /// same text. Callers that compare digests must use the same variant on both sides.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public static byte[] ComputeReversedHash(object a)
    {
      byte[] buffer = (byte[]) GetEncodedBytes(GetUnicodeEncoding(), a);
      // Reverses the buffer in place, and it is the only copy of the encoded text.
      ReverseArray(buffer);
      System.Security.Cryptography.HashAlgorithm hashAlgorithm = (System.Security.Cryptography.HashAlgorithm) CreateSha256();
      return (byte[]) ComputeHashBytes(hashAlgorithm, buffer);
    }

    /// <summary>
    /// Returns the 32-byte SHA-256 digest as Base64, which is always 44 characters including
    /// padding.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public static string ComputeHashHex(object a)
    {
      byte[] buffer = (byte[]) GetEncodedBytes(GetUnicodeEncoding(), a);
      System.Security.Cryptography.HashAlgorithm hashAlgorithm = (System.Security.Cryptography.HashAlgorithm) CreateSha256();
      buffer = (byte[]) ComputeHashBytes(hashAlgorithm, buffer);
      return (string) ToBase64(buffer);
    }

    /// <summary>
    /// Writes the bytes from ReadEncryptedValue to the given path. FileMode.Create replaces any
    /// existing file there.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public static void WriteReportFile(object a)
    {
      CompressionStream serializeSoft = (CompressionStream) GetDefaultKey();
      byte[] instance = (byte[]) ReadEncryptedValue(serializeSoft);
      FileStream fileStream = new FileStream((string) a, FileMode.Create, FileAccess.ReadWrite);
      WriteStream(fileStream, instance, 0, instance.Length);
      // The stream is closed only on the normal path. An exception while writing leaves it for the
      // finalizer.
      CloseStream(fileStream);
    }

    /// <summary>
    /// Joins the part for each chosen hardware kind in a fixed order: drive, controller, MAC,
    /// processor. When every flag is false the result is "".
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static string BuildWhereClause(bool PhysicalDrive, bool ControllerID, bool MacAddress, bool ProcessorId)
    {
      string str = "";
      if (PhysicalDrive)
        str = (string) GetDefaultIv();
      if (ControllerID)
      {
        // The joining text goes in only when something precedes it, so the clause never starts
        // with a joiner. For example, with only MacAddress and ProcessorId set, the result is the
        // MAC part, then the joiner, then the processor part.
        if (GetLength(str) > 0)
          str = (string) ConcatTwoStrings(str, StringTables.Strings.Get(3774));
        str = (string) ConcatTwoStrings(str, GetDefaultSalt());
      }
      if (MacAddress)
      {
        if (GetLength(str) > 0)
          str = (string) ConcatTwoStrings(str, StringTables.Strings.Get(3780));
        str = (string) ConcatTwoStrings(str, GetDefaultSuffix());
      }
      if (ProcessorId)
      {
        if (GetLength(str) > 0)
          str = (string) ConcatTwoStrings(str, StringTables.Strings.Get(3786));
        str = (string) ConcatTwoStrings(str, GetDefaultSeparator());
      }
      return str;
    }

    /// <summary>
    /// Built exactly like BuildWhereClause, with its own drive part and joiners. The two methods
    /// must be given the same flags for their parts to match up.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static string BuildSelectorClause(bool PhysicalDrive, bool ControllerID, bool MacAddress, bool ProcessorId)
    {
      string str = "";
      if (PhysicalDrive)
        str = (string) GetDefaultPrefix();
      if (ControllerID)
      {
        // The joiner is added only when the string is non-empty, so a leading joiner never
        // appears.
        if (GetLength(str) > 0)
          str = (string) ConcatTwoStrings(str, StringTables.Strings.Get(3792));
        str = (string) ConcatTwoStrings(str, GetDefaultSalt());
      }
      if (MacAddress)
      {
        if (GetLength(str) > 0)
          str = (string) ConcatTwoStrings(str, StringTables.Strings.Get(3798));
        str = (string) ConcatTwoStrings(str, GetDefaultSuffix());
      }
      if (ProcessorId)
      {
        if (GetLength(str) > 0)
          str = (string) ConcatTwoStrings(str, StringTables.Strings.Get(3804));
        str = (string) ConcatTwoStrings(str, GetDefaultSeparator());
      }
      return str;
    }
  }
}
