/*
 * BinaryPayload holds a license's key material: a byte array, an XML key string, a key holder
 * object and a validity flag. The constructor starts with 32 random bytes, a new KeyHolder and
 * isValid false. LoadLicense then overwrites that state from a file. A file of exactly 32 bytes
 * becomes the key and sets isValid. Any other file is read as one text line of a Base64 part and
 * an XML part joined by '|'. Every exception in both methods is swallowed, so fields keep whatever
 * was assigned before the throw.
 */
using System.IO;
using System.Security.Cryptography;

namespace Licensing
{
  internal sealed partial class LicenseLoader
  {
    internal sealed partial class BinaryPayload
    {
      private object keyHolder;
      private object keyBytes;
      private object keyXml;
      private bool isValid;
      [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] public BinaryPayload() 
        {
          InitializeRuntime();
          // Empty defaults keep keyBytes and keyXml non-null even if the try block below throws.
          keyBytes = new byte[0x0];
          keyXml = "" ;
          awi(this);
          try
          {
            System.Security.Cryptography.RNGCryptoServiceProvider random = new System.Security.Cryptography.RNGCryptoServiceProvider();
            keyBytes = new byte[32];
            FillRandomBytes(random, keyBytes);
            keyHolder = new KeyHolder();
            isValid = false;
          }
          catch
          {
          }
        }
      [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] internal void LoadLicense(string path)
        {
          try
          {
            System.IO.Stream stream = new System.IO.FileStream(path, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.Read);
            System.IO.BinaryReader reader = new System.IO.BinaryReader(stream);
            bool loaded = false;
            // Only a file whose stream length is exactly 32 takes the binary path; 31 or 33 bytes
            // falls through to the text parse.
            if (GetStreamLength(GetReaderStream(reader)) == 32)
            {
              SetKeyBytes(new byte[GetStreamLength(GetReaderStream(reader))]);
              SetKeyBytes((byte[])ReadReaderBytes(reader, (int)GetStreamLength(GetReaderStream(reader))));
              loaded = true;
              isValid = true;
            }
            CloseReader(reader);
            CloseStream(stream);
            // The text path runs only after the binary reader and stream are closed, because the
            // same path is reopened as text.
            if (!loaded)
            {
              isValid = false;
              System.IO.StreamReader textReader = new System.IO.StreamReader(path);
              try
              {
                string line = (string)ReadTextLine(textReader);
                // A line with no '|' leaves parts with one element, so parts[1] throws into the
                // outer catch after keyBytes has already been replaced.
                string[] parts = (string[])SplitText(line, new char[]{ '|' });
                keyBytes = DecodeBase64(parts[0x0]);
                keyXml = parts[0x1];
                keyHolder = new KeyHolder();
                ImportXmlKey(egmo7SoNC(), keyXml);
                // When the given XML differs in length from the holder's export made with false,
                // keyXml is replaced by the export made with true.
                if (GetStringLength(keyXml) != GetStringLength(ExportXmlKey(egmo7SoNC(), false)))
                {
                  keyXml = ExportXmlKey(egmo7SoNC(), true);
                }
              }
              finally
              {
                if (textReader != null)
                {
                  DisposeObject(textReader);
                }
              }
            }
          }
          catch
          {
          }
        }
    }
  }
}
