/*
 * Gathers a few machine properties through WMI into a CompressionStream. It also converts between
 * bytes and text: it formats bytes one at a time, packs a date into four bytes, and parses
 * three-digit byte groups back into a date. Each conversion that involves the class's encode or
 * decode dispatchers first copies its bytes into a MemoryStream and rewinds it to position 0, so
 * the dispatcher reads from the start. A cipher instance is created per call, so no state is
 * shared between calls.
 */
using System;
using System.IO;
using System.Management;
using System.Runtime.CompilerServices;
using Native.Interop;

namespace App.Cryptography
{
   internal sealed partial class AesCipher
    {
      /// <summary>
      /// Runs three WMI queries, each in its own try block, so a failing query only drops its own
      /// section and the method still returns the inventory. Each query reads only the first
      /// instance returned. That instance becomes one ReportSection, added to the inventory's
      /// writer data. A property that is null is still recorded, with an empty value, so the
      /// section keeps the same set of entries whether or not WMI supplied them.
      /// </summary>
      [MethodImpl(MethodImplOptions.NoInlining)]
      internal static CompressionStream CollectInventory()
      {
         CompressionStream inventory = new CompressionStream();
         ManagementObjectCollection managementObjectCollection1 = null;
         ManagementClass managementClass1 = null;
         try
         {
            managementClass1 = new ManagementClass(IntegrityGuard.DecodeStringTable(8002));
            managementObjectCollection1 = managementClass1.GetInstances();
            // The break at the end of the loop body means only the first instance is used, even
            // when the class has several.
            foreach (ManagementObject managementObject1 in managementObjectCollection1)
            {
               ReportSection section = new ReportSection(IntegrityGuard.DecodeStringTable(8026));
               if (managementObject1[IntegrityGuard.DecodeStringTable(8038)] != null)
               {
                  // ToString is called only after the null check, so a missing property never
                  // throws here.
                  ApplyConfigurationValues(section, IntegrityGuard.DecodeStringTable(8066), managementObject1[IntegrityGuard.DecodeStringTable(8094)].ToString(), "");
               }
               else
               {
                  ApplyConfigurationValues(section, IntegrityGuard.DecodeStringTable(8122), "", "");
               }
               if (managementObject1[IntegrityGuard.DecodeStringTable(8150)] != null)
               {
                  ApplyConfigurationValues(section, IntegrityGuard.DecodeStringTable(8168), managementObject1[IntegrityGuard.DecodeStringTable(8186)].ToString(), "");
               }
               else
               {
                  ApplyConfigurationValues(section, IntegrityGuard.DecodeStringTable(8204), "", "");
               }
               if (managementObject1[IntegrityGuard.DecodeStringTable(8222)] != null)
               {
                  ApplyConfigurationValues(section, IntegrityGuard.DecodeStringTable(8260), managementObject1[IntegrityGuard.DecodeStringTable(8298)].ToString(), "");
               }
               else
               {
                  ApplyConfigurationValues(section, IntegrityGuard.DecodeStringTable(8336), "", "");
               }
               // The section is attached only after all of its values are set; an exception before
               // this line leaves the inventory without this section.
               AttachConfiguration(RetrieveWriterData(inventory), section);
               break;
            }
         }
         catch
         {
         }
         // The same variables are reused for the second query. The first query's result does not
         // affect this one.
         try
         {
            managementClass1 = new ManagementClass(IntegrityGuard.DecodeStringTable(8374));
            managementObjectCollection1 = managementClass1.GetInstances();
            foreach (ManagementObject managementObject1 in managementObjectCollection1)
            {
               ReportSection section = new ReportSection(IntegrityGuard.DecodeStringTable(8408));
               if (managementObject1[IntegrityGuard.DecodeStringTable(8422)] != null)
               {
                  ApplyConfigurationValues(section, IntegrityGuard.DecodeStringTable(8450), managementObject1[IntegrityGuard.DecodeStringTable(8478)].ToString(), "");
               }
               else
               {
                  ApplyConfigurationValues(section, IntegrityGuard.DecodeStringTable(8506), "", "");
               }
               AttachConfiguration(RetrieveWriterData(inventory), section);
               break;
            }
         }
         catch
         {
         }
         // The third query has the same pattern as the first: three properties, each defaulting to
         // an empty value when null.
         try
         {
            managementClass1 = new ManagementClass(IntegrityGuard.DecodeStringTable(8534));
            managementObjectCollection1 = managementClass1.GetInstances();
            foreach (ManagementObject managementObject1 in managementObjectCollection1)
            {
               ReportSection section = new ReportSection(IntegrityGuard.DecodeStringTable(8568));
               if (managementObject1[IntegrityGuard.DecodeStringTable(8590)] != null)
               {
                  ApplyConfigurationValues(section, IntegrityGuard.DecodeStringTable(8618), managementObject1[IntegrityGuard.DecodeStringTable(8646)].ToString(), "");
               }
               else
               {
                  ApplyConfigurationValues(section, IntegrityGuard.DecodeStringTable(8674), "", "");
               }
               if (managementObject1[IntegrityGuard.DecodeStringTable(8702)] != null)
               {
                  ApplyConfigurationValues(section, IntegrityGuard.DecodeStringTable(8714), managementObject1[IntegrityGuard.DecodeStringTable(8726)].ToString(), "");
               }
               else
               {
                  ApplyConfigurationValues(section, IntegrityGuard.DecodeStringTable(8738), "", "");
               }
               if (managementObject1[IntegrityGuard.DecodeStringTable(8750)] != null)
               {
                  ApplyConfigurationValues(section, IntegrityGuard.DecodeStringTable(8776), managementObject1[IntegrityGuard.DecodeStringTable(8802)].ToString(), "");
               }
               else
               {
                  ApplyConfigurationValues(section, IntegrityGuard.DecodeStringTable(8828), "", "");
               }
               AttachConfiguration(RetrieveWriterData(inventory), section);
               break;
            }
         }
         catch
         {
         }
         return inventory;
      }

      /// <summary>
      /// Concatenates the per-byte text of the system report; the output length is the byte count
      /// times the width of each formatted byte.
      /// </summary>
      [MethodImpl(MethodImplOptions.NoInlining)]
      public string ToHexString()
      {
         byte[] byte1 = CollectSystemReport();
         string text1 = "";
         int num1 = 0;
         for (; num1 < byte1.Length; num1++)
         {
            // Repeated string concatenation makes this quadratic in the report length.
            text1 += byte1[num1].ToString(IntegrityGuard.DecodeStringTable(8854));
         }

         return text1;
      }

      [MethodImpl(MethodImplOptions.NoInlining)]
      public static string EncodeDate(DateTime dateTime1)
      {
         var byte1 = new byte[4];
         // The formatted year must be at least four characters long, and each two-character slice
         // must parse as a value from 0 to 255, or byte.Parse throws.
         byte1[0] = byte.Parse(dateTime1.Year.ToString(IntegrityGuard.DecodeStringTable(8862)).Substring(0, 2));
         byte1[1] = byte.Parse(dateTime1.Year.ToString(IntegrityGuard.DecodeStringTable(8870)).Substring(2, 2));
         // Month (1–12) and day (1–31) always fit in a byte, so Convert.ToByte cannot overflow
         // here.
         byte1[2] = Convert.ToByte(dateTime1.Month);
         byte1[3] = Convert.ToByte(dateTime1.Day);

         return (string) WrapBytesAsText(byte1);
      }

      [MethodImpl(MethodImplOptions.NoInlining)]
      public static DateTime DecodeDate(Object object1)
      {
         // Integer division means trailing characters beyond a multiple of three are ignored. For
         // example, "020031012025" (12 characters) gives four bytes: 20, 31, 12, 25.
         var byte1 = new byte[object1.ToString().Length / 3];
         for (var int32_1 = 0; int32_1 < (object1.ToString().Length / 3); int32_1++)
         {
            // Each three-character group must parse as 0–255, otherwise byte.Parse throws.
            byte1[int32_1] = byte.Parse(object1.ToString().Substring(int32_1 * 3, 3));
         }

         var memoryStream1 = new MemoryStream();
         memoryStream1.Write(byte1, 0, byte1.Length);
         memoryStream1.Position = 0;
         var cipher = new AesCipher();
         // The decoded byte array must hold at least four bytes, because indexes 0 to 3 are read
         // below.
         byte1 = (byte[]) DispatchEncodeStream(cipher, memoryStream1, true);
         // Bytes 0 and 1 are formatted and joined to form the year, and bytes 2 and 3 are the
         // month and day. The DateTime constructor throws if the combination is not a valid
         // calendar date.
         var dateTime1 = new DateTime(
             int.Parse(byte1[0].ToString(IntegrityGuard.DecodeStringTable(8878)) + byte1[1].ToString(IntegrityGuard.DecodeStringTable(8886))),
             (byte1[2]),
             (byte1[3]));

         return dateTime1;
      }

      [MethodImpl(MethodImplOptions.NoInlining)]
      public static string BytesToHexString(Object object1)
      {
         var text1 = "";
         // The argument is cast to byte[] on every use. A non-array argument throws
         // InvalidCastException, and null throws NullReferenceException.
         for (var i = 0; i < ((byte[]) object1).Length; i++)
         {
            text1 += ((byte[]) object1)[i].ToString(IntegrityGuard.DecodeStringTable(8894));
         }

         return text1;
      }

      [MethodImpl(MethodImplOptions.NoInlining)]
      public static string CompressToBase64(object object1)
      {
         var memoryStream1 = new MemoryStream();
         memoryStream1.Write((byte[]) object1, 0, ((byte[]) object1).Length);
         // Rewinding is required; without it the stream would be read from its end and yield no
         // data.
         memoryStream1.Position = 0;
         var cipher = new AesCipher();

         return (string) PassThroughObject(DispatchDecodeStream(cipher, memoryStream1, true));
      }

      [MethodImpl(MethodImplOptions.NoInlining)]
      public static string EncryptToBase64(object object1, object object2)
      {
         // Each character becomes exactly one byte through CharToByte, so the array length equals
         // the string length.
         var byte1 = new byte[object1.ToString().Length];
         for (var i = 0; i < object1.ToString().Length; i++)
         {
            byte1[i] = CharToByte(object1.ToString()[i]);
         }

         var memoryStream1 = new MemoryStream();
         memoryStream1.Write(byte1, 0, byte1.Length);
         memoryStream1.Position = 0;

         var cipher = new AesCipher();
         // The second argument is passed through unchanged as the key for the dispatcher.
         var byte2 = (byte[]) DispatchEncodeWithKey(cipher, memoryStream1, object2, true);

         // The Base64 text is passed through ResolveObject before being cast to string.
         return (string) ResolveObject(ToBase64Text(byte2));
      }

      /// <summary>
      /// Uses the same steps as EncryptToBase64 but returns the ToBase64Text result directly,
      /// without the ResolveObject step.
      /// </summary>
      [MethodImpl(MethodImplOptions.NoInlining)]
      public static string DecryptFromBase64(object object1, object object2)
      {
         var byte1 = new byte[object1.ToString().Length];
         for (var i = 0; i < object1.ToString().Length; i++)
         {
            byte1[i] = CharToByte(object1.ToString()[i]);
         }

         var memoryStream1 = new MemoryStream();
         memoryStream1.Write(byte1, 0, byte1.Length);
         memoryStream1.Position = 0;

         var cipher = new AesCipher();
         var byte2 = (byte[]) DispatchEncodeWithKey(cipher, memoryStream1, object2, true);

         return (string) ToBase64Text(byte2);
      }
   } // End Of Class
} // End Of Namespace
