/*
 * Reads a machine identifier and a small hardware inventory through WMI, and converts between
 * dates, byte arrays and strings. ReadHardwareId returns the first non-empty value of one property
 * across a class's instances, or "" on failure. CollectInventory queries three classes in turn,
 * takes only each one's first instance, records some of its properties as entries in an ErrorLog,
 * and attaches that log to the CompressionStream it returns. The date and byte helpers are static
 * and independent of the inventory; UnpackDate and SerializeToString run their input through
 * TransformToBytes or TransformStream on a fresh CipherHelper.
 */
using System;
using System.IO;
using System.Management;
using System.Runtime.CompilerServices;

namespace App.Cryptography.Rsa
{
  internal sealed partial class CipherHelper
  {
    [MethodImpl(MethodImplOptions.NoInlining)]
    private static string ReadHardwareId()
    {
      try
      {
        string c0 = string.Empty;
        var c2 = new ManagementClass(ResourceStrings.Strings.GetString(5954));
        var c3 = (ManagementObjectCollection) c2.GetInstances();
        var c4 = (ManagementObjectCollection.ManagementObjectEnumerator) c3.GetEnumerator();
        
        try
        {
          while (c4.MoveNext())
          {
            var c5 = (ManagementObject) c4.Current;
            
            try
            {
              // Once a value is found the loop breaks, so this check only skips instances after an
              // earlier one left c0 empty.
              if(c0 == string.Empty)
              {
                // Both the property's existence and its value are checked, so an instance lacking
                // either is skipped instead of failing on ToString.
                if (c5.Properties[ResourceStrings.Strings.GetString(5988)] != null && c5[ResourceStrings.Strings.GetString(6016)] != null)
                {
                  c0 = c5[ResourceStrings.Strings.GetString(6044)].ToString();
        
                  if (c0.Length != 0)
                  {
                    break;
                  }
        
                  // An empty value resets c0 and the scan moves on to the next instance.
                  c0 = string.Empty;
                }
              }
            }
            catch
            {
            }
          }
        }
        finally
        {
          if (c4 != null)
          {
            c4.Dispose();
          }
        }
        
        if (c0 == string.Empty)
        {
          c0 = "";
        }
        
        return c0;
      }
      catch
      {
        return "";
      }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static CipherHelper.CompressionStream CollectInventory()
    {
      CipherHelper.CompressionStream c0 = new CipherHelper.CompressionStream();
      
      try
      {
        var c1 = new ManagementClass(ResourceStrings.Strings.GetString(6072));
        var c2 = (ManagementObjectCollection) c1.GetInstances();
        var c3 = (ManagementObjectCollection.ManagementObjectEnumerator) c2.GetEnumerator();
        
        try
        {
          while (c3.MoveNext())
          {
            var c4 = (ManagementObject) c3.Current;
            // One log per class, named by a resource string; AttachEntry adds it to the stream's
            // document content.
            var c5 = new CipherHelper.ErrorLog(ResourceStrings.Strings.GetString(6096));
        
            // A missing property still produces an entry, under a different label and with an
            // empty value, so every log holds one entry for each property it checks.
            if (c4[ResourceStrings.Strings.GetString(6108)] == null)
            {
              AddEntry(c5, ResourceStrings.Strings.GetString(6192), string.Empty, string.Empty);
            }
            else
            {
              AddEntry(c5, ResourceStrings.Strings.GetString(6136), c4[ResourceStrings.Strings.GetString(6164)].ToString(), string.Empty);
            }
        
            if (c4[ResourceStrings.Strings.GetString(6220)] == null)
            {
              AddEntry(c5, ResourceStrings.Strings.GetString(6274), string.Empty, string.Empty);
            }
            else
            {
              AddEntry(c5, ResourceStrings.Strings.GetString(6238), c4[ResourceStrings.Strings.GetString(6256)].ToString(), string.Empty);
            }
        
            if (c4[ResourceStrings.Strings.GetString(6292)] == null)
            {
              AddEntry(c5, ResourceStrings.Strings.GetString(6406), string.Empty, string.Empty);
            }
            else
            {
              AddEntry(c5, ResourceStrings.Strings.GetString(6330), c4[ResourceStrings.Strings.GetString(6368)].ToString(), string.Empty);
            }
        
            AttachEntry(GetDocumentContent(c0), c5);
            // Only the first instance is recorded; any further instances of the class are ignored.
            break;
          }
        }
        finally
        {
          if (c3 != null)
          {
            c3.Dispose();
          }
        }
      }
      catch
      {
      }
      
      try
      {
        var c1 = new ManagementClass(ResourceStrings.Strings.GetString(6444));
        var c2 = (ManagementObjectCollection) c1.GetInstances();
        var c3 = (ManagementObjectCollection.ManagementObjectEnumerator) c2.GetEnumerator();
        
        try
        {
          while (c3.MoveNext())
          {
            var c4 = (ManagementObject) c3.Current;
            var c5 = new CipherHelper.ErrorLog(ResourceStrings.Strings.GetString(6478));
        
            if (c4[ResourceStrings.Strings.GetString(6492)] == null)
            {
              AddEntry(c5, ResourceStrings.Strings.GetString(6576), string.Empty, string.Empty);
            }
            else
            {
              AddEntry(c5, ResourceStrings.Strings.GetString(6520), c4[ResourceStrings.Strings.GetString(6548)].ToString(), string.Empty);
            }
        
            AttachEntry(GetDocumentContent(c0), c5);
            break;
          }
        }
        finally
        {
          if (c3 != null)
          {
            c3.Dispose();
          }
        }
      }
      catch
      {
      }
      
      try
      {
        var c1 = new ManagementClass(ResourceStrings.Strings.GetString(6604));
        var c2 = (ManagementObjectCollection) c1.GetInstances();
        var c3 = (ManagementObjectCollection.ManagementObjectEnumerator) c2.GetEnumerator();
        
        try
        {
          while (c3.MoveNext())
          {
            var c4 = (ManagementObject) c3.Current;
            var c5 = new CipherHelper.ErrorLog(ResourceStrings.Strings.GetString(6638));
        
            if (c4[ResourceStrings.Strings.GetString(6660)] == null)
            {
              AddEntry(c5, ResourceStrings.Strings.GetString(6744), string.Empty, string.Empty);
            }
            else
            {
              AddEntry(c5, ResourceStrings.Strings.GetString(6688), c4[ResourceStrings.Strings.GetString(6716)].ToString(), string.Empty);
            }
        
            if (c4[ResourceStrings.Strings.GetString(6772)] == null)
            {
              AddEntry(c5, ResourceStrings.Strings.GetString(6808), string.Empty, string.Empty);
            }
            else
            {
              AddEntry(c5, ResourceStrings.Strings.GetString(6784), c4[ResourceStrings.Strings.GetString(6796)].ToString(), string.Empty);
            }
        
            if (c4[ResourceStrings.Strings.GetString(6820)] == null)
            {
              AddEntry(c5, ResourceStrings.Strings.GetString(6898), string.Empty, string.Empty);
            }
            else
            {
              AddEntry(c5, ResourceStrings.Strings.GetString(6846), c4[ResourceStrings.Strings.GetString(6872)].ToString(), string.Empty);
            }
        
            AttachEntry(GetDocumentContent(c0), c5);
            break;
          }
        }
        finally
        {
          if (c3 != null)
          {
            c3.Dispose();
          }
        }
      }
      catch
      {
      }
      
      return c0;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public string ToHexString()
    {
      // Each byte of BuildReportBytes is formatted with the same format string and the pieces are
      // joined in order.
      var c0 = BuildReportBytes();
      var c1 = "";

      for (int c2=0 ; c2 < c0.Length; c2++)
      {
        c1 += c0[c2].ToString(ResourceStrings.Strings.GetString(6924));
      }

      return c1;
    }
    
    [MethodImpl(MethodImplOptions.NoInlining)]
    public static string PackDateToString(DateTime s_)
    {
      var c0 = new byte[4];

      // Convert.ToByte parses the digits at positions 0–1 and then 2–3 of the formatted year as
      // decimal numbers, so each must fit 0–255 or it throws.
      c0[0] = Convert.ToByte(s_.Year.ToString(ResourceStrings.Strings.GetString(6932)).Substring(0, 2));
      c0[1] = Convert.ToByte(s_.Year.ToString(ResourceStrings.Strings.GetString(6940)).Substring(2, 2));
      // For example, 31 December gives bytes 12 and 31; the four bytes always encode to 8 Base64
      // characters.
      c0[2] = Convert.ToByte(s_.Month);
      c0[3] = Convert.ToByte(s_.Day);

      return Convert.ToBase64String(c0);
    }
    
    [MethodImpl(MethodImplOptions.NoInlining)]
    public static DateTime UnpackDate(object s_)
    {
      // The input is read as three-character decimal groups, so "065120" gives bytes 65 and 120;
      // any trailing one or two characters are dropped.
      var c0 = new byte[Convert.ToString(s_).Length / 3];
      var c1 = new MemoryStream();

      for (var c2 = 0; c2 < Convert.ToString(s_).Length / 3; c2++)
      {
        c0[c2] = Convert.ToByte(Convert.ToString(s_).Substring(c2 * 3, 3));
      }

      c1.Write(c0, 0, c0.Length);

      // Rewinding is needed so TransformToBytes reads the bytes just written rather than starting
      // at the end of the stream.
      c1.Position = 0;

      c0 = (byte[])TransformToBytes(new CipherHelper(), c1, true);

      // The year is the text of byte 0 joined to the text of byte 1, then parsed as an integer;
      // bytes 2 and 3 are month and day, and the DateTime constructor throws if they are out of
      // range.
      return new DateTime(Convert.ToInt32(c0[0].ToString(ResourceStrings.Strings.GetString(6948)) + c0[1].ToString(ResourceStrings.Strings.GetString(6956))), (int)c0[2], (int)c0[3]);
    }
    
    [MethodImpl(MethodImplOptions.NoInlining)]
    public static string BytesToHexString(object s_)
    {
      var c0 = "";

      // The argument must be a byte array; any other type fails on the cast.
      for (var c1 = 0; c1 < ((byte[])s_).Length; c1++)
      {
        c0 += ((byte[])s_)[c1].ToString(ResourceStrings.Strings.GetString(6964));
      }

      return c0;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public static string SerializeToString(object s_)
    {
      var c0 = new MemoryStream();
      var c1 = new CipherHelper();

      // A non-byte[] argument fails at the explicit cast on the Length read, and a null argument
      // throws before anything is written.
      c0.Write(s_ as byte[], 0, ((byte[])s_).Length);

      // The stream is rewound so TransformStream sees the whole array; ForwardDecode's result is
      // then cast to string.
      c0.Position = 0;

      return (string)ForwardDecode(TransformStream(c1, c0, true));
    }
  }
}
