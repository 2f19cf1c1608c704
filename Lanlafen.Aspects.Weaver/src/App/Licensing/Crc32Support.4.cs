/*
 * Collects machine identity strings for licensing. Several methods query WMI classes named by
 * string-table entries and return the first non-empty property value they find; others join or
 * wrap values from sibling helpers. Most methods keep their result in a static field guarded by a
 * paired boolean flag, and set that flag after the attempt whether or not it succeeded. Once a
 * flag is set, later calls return the stored field, even if it is empty. The model and board
 * readers keep no cache and query WMI on every call. Exceptions are swallowed throughout, so
 * callers get a string rather than an error.
 */
using System.Linq;
using System.Management;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Text;

namespace App.Licensing{
using C=StringTable.Lookup;

internal sealed partial class Crc32Support
{
   [MethodImpl(MethodImplOptions.NoInlining)]
   private static string ReadWmiProcessorId()
   {
      // Once set, the stored value is returned even if it is empty or the earlier attempt threw.
      if (isArmed)
      {
         return (string) footerText;
      }
      try
      {
         // WMI is queried only when this helper yields an empty string. A null result throws on
         // Length and is absorbed by the outer catch, which leaves footerText unchanged.
         string processorId = ((string) GetDefaultHelperValue());
         if (processorId.Length == 0)
         {
            processorId = string.Empty;
            var mc = new ManagementClass(C.GetString(5578));
            ManagementObjectCollection moc = mc.GetInstances();
            // The check at the top of the loop ends the scan as soon as processorId holds a
            // non-empty value.
            foreach (ManagementObject mo in moc)
            {
               if (processorId != string.Empty)
               {
                  break;
               }
               try
               {
                  // An instance whose properties are missing, or of another type, throws inside
                  // this try and is skipped rather than aborting the scan.
                  if (mo[C.GetString(5648)] != null && (bool) mo[C.GetString(5670)] && mo[C.GetString(5692)] != null && mo[C.GetString(5716)].ToString().Length > 0)
                  {
                     processorId = ((string) ToUpperText(mo[C.GetString(5740)].ToString()));
                     // Removing the table text can leave an empty string, in which case the scan
                     // moves on to the next instance.
                     processorId = ((string) ReplaceText(processorId, C.GetString(5764), ""));
                  }
               }
               catch
               {
               }
            }
         }
         footerText = processorId;
      }
      catch
      {
      }
      // The flag is set even after an exception, so a failed lookup is never retried.
      isArmed = true;
      return (string) footerText;
   }

   [MethodImpl(MethodImplOptions.NoInlining)]
   private static string BuildCompositeFingerprint()
   {
      if (isFlagged)
      {
         return (string) hintText;
      }
      try
      {
         // For parts A, B and C the result is A, the first separator, B, the second separator,
         // then C. If any getter throws, hintText keeps whatever it held before.
         hintText = ConcatStringArray(new[]
         {
            (string) GetSecondaryValue(),
            C.GetString(5776),
            (string) GetTertiaryValue(),
            C.GetString(5782),
            (string) GetQuaternaryValue()
         });
      }
      catch
      {
      }
      isFlagged = true;
      return (string) hintText;
   }

   [MethodImpl(MethodImplOptions.NoInlining)]
   private static string LoadSenaryValue()
   {
      if (isMarked)
      {
         return (string) remarkText;
      }
      // There is no try here, so an exception from GetSenaryValue propagates and leaves isMarked
      // false, and the next call tries again.
      remarkText = GetSenaryValue();
      isMarked = true;
      return (string) remarkText;
   }

   [MethodImpl(MethodImplOptions.NoInlining)]
   private static string ReadWmiModelName()
   {
      string Id;
      try
      {
         Id = string.Empty;
         var mc = new ManagementClass(C.GetString(5876));
         ManagementObjectCollection moc = mc.GetInstances();
         foreach (ManagementObject mo in moc)
         {
            try
            {
               if (Id == string.Empty)
               {
                  if (mo.Properties[C.GetString(5910)] != null && mo[C.GetString(5938)] != null)
                  {
                     // An empty value does not break the loop, so later instances are still tried.
                     Id = mo[C.GetString(5966)].ToString();
                     if (Id.Length != 0)
                     {
                        break;
                     }
                  }
               }
            }
            catch
            {
            }
         }
         // Returns an empty string when no instance supplies the property. Nothing is cached, so
         // every call repeats the WMI query.
         return Id;
      }
      catch
      {
         return "";
      }
   }

   [MethodImpl(MethodImplOptions.NoInlining)]
   private static string ReadWmiBoardSerial()
   {
      string Id;
      try
      {
         Id = string.Empty;
         var mc = new ManagementClass(C.GetString(5788));
         ManagementObjectCollection moc = mc.GetInstances();
         foreach (ManagementObject mo in moc)
         {
            try
            {
               // Any instance that throws while its properties are read is skipped by the inner
               // catch.
               if (mo.Properties[C.GetString(5822)] != null)
               {
                  if (Id == string.Empty)
                  {
                     if (mo[(C.GetString(5840))] != null)
                     {
                        Id = mo[C.GetString(5858)].ToString();
                        if (Id.Length != 0)
                        {
                           break;
                        }
                     }
                  }
               }
            }
            catch
            {
            }
         }
         // As with the model reader, the result is not cached and an outer failure yields an empty
         // string.
         return Id;
      }
      catch
      {
         return "";
      }
   }

   [MethodImpl(MethodImplOptions.NoInlining)]
   private static string ReadWmiSerialNumber()
   {
      if (isEnabled)
      {
         return (string) suffixText;
      }
      string macAddress = string.Empty;
      try
      {
         var mc = new ManagementClass(C.GetString(5340));
         ManagementObjectCollection moc = mc.GetInstances();
         foreach (ManagementObject mo in moc)
         {
            if (macAddress == string.Empty)
            {
               try
               {
                  // A null property makes ToString throw, which the inner catch absorbs before the
                  // next instance is tried.
                  macAddress = mo[(C.GetString(5382))].ToString();
                  if (macAddress.Length != 0)
                  {
                     break;
                  }
               }
               catch
               {
               }
            }
         }
      }
      catch
      {
      }
      // The value is stored even when it is empty, so a machine without the property always gets
      // an empty result from then on.
      suffixText = macAddress;
      isEnabled = true;
      return (string) suffixText;
   }

   [MethodImpl(MethodImplOptions.NoInlining)]
   private static string ReadWmiManufacturerName()
   {
      if (isLocked)
      {
         return (string) SIOkksDYLG;
      }
      try
      {
         var diskId = string.Empty;
         var mc = new ManagementClass(C.GetString(5410));
         ManagementObjectCollection moc = mc.GetInstances();
         foreach (ManagementObject mo in moc)
         {
            if (diskId != string.Empty)
            {
               break;
            }
            try
            {
               if (mo[C.GetString(5480)] != null && (bool) mo[(C.GetString(5502))] && mo[(C.GetString(5524))] != null)
               {
                  diskId = mo[(C.GetString(5548))].ToString();
                  // If nothing remains after the removal, the next instance is examined.
                  diskId = (string) ReplaceText(diskId, C.GetString(5572), "");
               }
            }
            catch
            {
            }
         }
         SIOkksDYLG = diskId;
      }
      catch
      {
      }
      isLocked = true;
      return (string) SIOkksDYLG;
   }

   [MethodImpl(MethodImplOptions.NoInlining)]
   private static string ReadMachineIdentifier()
   {
      if (isReset)
      {
         return (string) tagText;
      }
      try
      {
         // Joins the same first two parts as BuildCompositeFingerprint, but with its own separator
         // and without the quaternary value.
         tagText = ConcatThree(GetSecondaryValue(), C.GetString(5770), GetTertiaryValue());
      }
      catch
      {
      }
      isReset = true;
      return (string) tagText;
   }

   [MethodImpl(MethodImplOptions.NoInlining)]
   private static string LoadDeferredValue()
   {
      if (H90k5ACYAP)
      {
         return (string) memoText;
      }
      // As in LoadSenaryValue, an exception escapes here and leaves the flag unset.
      memoText = GetQuinaryValue();
      H90k5ACYAP = true;
      return (string) memoText;
   }

   [MethodImpl(MethodImplOptions.NoInlining)]
   private static string LoadSystemVersion()
   {
      if (isHidden)
      {
         return (string) summaryText;
      }
      // As in LoadSenaryValue, an exception escapes here and leaves the flag unset.
      summaryText = GetSeptenaryValue();
      isHidden = true;
      return (string) summaryText;
   }
}
}
