/*
 * Builds ReportDocument objects from byte arrays, files or paths, and hands them to
 * ValidateLicense or ApplyReport. Byte input is copied into a MemoryStream, run through
 * DecodeStream with a fresh Crc32Support, and the decoded bytes are placed in a second stream,
 * rewound, that the document is read from. With signed set, LoadPayload first decodes an envelope
 * holding a payload and a signature, checks them with the algorithm from the given state, and on
 * success calls itself again with the payload as unsigned. On a failed check, and whenever the
 * wrapper methods catch an exception, this instance's AlgorithmHolder is cleared and replaced. The
 * file-based methods read the whole file into memory first, and some then rewrite the text fields
 * using the path.
 */
using System.Drawing;
using System.IO;
using System.Security.Cryptography;

namespace App.Licensing
{
  internal sealed partial class Crc32Support
  {
    internal sealed partial class ExportState
    {
      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      public void DecryptBytes(byte[] data)
      {
        // The decoded bytes go into a stream of matching capacity that is rewound to 0, so
        // ReportDocument reads from the start; that stream is disposed only after the document has
        // been built.
        var input = new MemoryStream();
        input.Write(data, 0, data.Length);
        var crc = new Crc32Support();
        var decoded = (byte[])DecodeStream(crc, input, true);
        var output = new MemoryStream(decoded.Length);
        output.Position = 0L;
        output.Write(decoded, 0, decoded.Length);
        output.Position = 0L;
        var document = new ReportDocument(output);
        output.Dispose();
        // DecodeBytes forwards here unchanged, so both entry points end in ValidateLicense.
        ValidateLicense(document);
      }

      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      public void DecryptFile(string path)
      {
        // The file is read into a buffer sized to its length and closed before decoding, so a
        // decode failure does not keep it open.
        var file = new FileStream(path, FileMode.Open, FileAccess.Read);
        file.Position = 0L;
        var buffer = new byte[file.Length];
        file.Read(buffer, 0, buffer.Length);
        file.Dispose();
        DecryptBytes(buffer);
        // UpdateTexts runs only if DecryptBytes returns normally; an exception there leaves the
        // text fields untouched.
        UpdateTexts(path);
      }

      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      public void DecodeBytes(byte[] data)
      {
        DecryptBytes(data);
      }

      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      public void LoadPayload(byte[] data, bool signed, ExportState state)
      {
        // The unsigned path uses the same decoding as DecryptBytes but feeds ApplyReport instead
        // of ValidateLicense.
        if (!signed)
        {
          var input = new MemoryStream();
          input.Write(data, 0, data.Length);
          var crc = new Crc32Support();
          var decoded = (byte[])DecodeStream(crc, input, true);
          var output = new MemoryStream(decoded.Length);
          output.Position = 0L;
          output.Write(decoded, 0, decoded.Length);
          output.Position = 0L;
          var document = new ReportDocument(output);
          output.Dispose();
          ApplyReport(document);
          IsEnabled2 = signed;
          return;
        }

        // Signed data is an envelope, decoded the same way before its entries are read.
        var signedInput = new MemoryStream();
        signedInput.Write(data, 0, data.Length);
        var signedCrc = new Crc32Support();
        var envelopeBytes = (byte[])DecodeStream(signedCrc, signedInput, true);
        var envelopeStream = new MemoryStream(envelopeBytes.Length);
        envelopeStream.Position = 0L;
        envelopeStream.Write(envelopeBytes, 0, envelopeBytes.Length);
        envelopeStream.Position = 0L;
        var envelope = new ReportDocument(envelopeStream);
        envelopeStream.Dispose();
        // One child of the root supplies two entries: the first holds the payload bytes and the
        // second holds the signature over them.
        var logger = (ExportLogger)GetChild(GetRoot(envelope), StringTable.Messages.GetString(31168));
        var payload = (byte[])ReadBytes(GetEntry(logger, StringTable.Messages.GetString(31216)));
        var signature = (byte[])ReadBytes(GetEntry(logger, StringTable.Messages.GetString(31246)));
        // The verifying algorithm comes from the state argument, not from this instance. Example:
        // the outer call with signed=true recurses with false, which applies the payload and sets
        // IsEnabled2 to false. Control then returns here, and the outer call sets it to true.
        if (VerifySignature(GetAlgorithm(state.AlgorithmHolder), payload, signature))
        {
          LoadPayload(payload, false, state);
        }
        else
        {
          // Clear is called only when both the holder and its algorithm exist. IsEnabled2 is still
          // set to true after this branch.
          if (AlgorithmHolder != null && GetAlgorithm(AlgorithmHolder) != null)
          {
            ClearAlgorithm(GetAlgorithm(AlgorithmHolder));
          }

          AlgorithmHolder = new Crc32Support.AlgorithmHolder();
        }

        IsEnabled2 = signed;
      }

      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      public Crc32Support.ReportDocument WrapPayload2(byte[] data)
      {
        // Unlike DecryptBytes, the output stream is left open and handed to the returned
        // ReportDocument.
        var input = new MemoryStream();
        input.Write(data, 0, data.Length);
        var crc = new Crc32Support();
        var decoded = (byte[])DecodeStream(crc, input, true);
        var output = new MemoryStream(decoded.Length);
        output.Position = 0L;
        output.Write(decoded, 0, decoded.Length);
        output.Position = 0L;
        return new ReportDocument(output);
      }

      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      public void LoadPayloadFile(string path, bool signed, ExportState state)
      {
        byte[] bytes;
        // Any exception, from the file read or anywhere in LoadPayload, is swallowed and replaced
        // by ResetAlgorithm, so callers see no error.
        try
        {
          var file = new FileStream(path, FileMode.Open, FileAccess.Read);
          file.Position = 0L;
          bytes = new byte[file.Length];
          file.Read(bytes, 0, bytes.Length);
          file.Dispose();
          LoadPayload(bytes, signed, state);
        }
        catch
        {
          ResetAlgorithm();
        }
      }

      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      public void TryLoadPayload(byte[] data, bool signed, ExportState state)
      {
        // This is the in-memory counterpart of LoadPayloadFile, with the same catch-all reset.
        try
        {
          LoadPayload(data, signed, state);
        }
        catch
        {
          ResetAlgorithm();
        }
      }

      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      public Crc32Support.ReportDocument OpenPayloadFile(string path)
      {
        var file = new FileStream(path, FileMode.Open, FileAccess.Read);
        file.Position = 0L;
        var encbytes = new byte[file.Length];
        file.Read(encbytes, 0, encbytes.Length);
        file.Dispose();
        // The file is only decoded and wrapped here; no validation or report application follows.
        return WrapPayload2(encbytes);
      }

      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      public void ResolvePaths(string path)
      {
        // The document is built directly from the path, without DecodeStream, before the texts are
        // rewritten.
        ValidateLicense(new ReportDocument(path));
        UpdateTexts(path);
      }

      /// <summary>
      /// Each of the six text fields is passed through FormatCellValue with the path only when
      /// GetLength reports more than zero; fields of length zero keep their value.
      /// </summary>
      private void UpdateTexts(string path)
      {
        if (GetLength(Author) > 0)
        {
          Author = FormatCellValue(path, (string)Author);
        }

        if (GetLength(Caption) > 0)
        {
          Caption = FormatCellValue(path, (string)Caption);
        }

        if (GetLength(FooterText) > 0)
        {
          FooterText = FormatCellValue(path, (string)FooterText);
        }

        if (GetLength(BodyText) > 0)
        {
          BodyText = FormatCellValue(path, (string)BodyText);
        }

        if (GetLength(Footer) > 0)
        {
          Footer = FormatCellValue(path, (string)Footer);
        }

        if (GetLength(Header) > 0)
        {
          Header = FormatCellValue(path, (string)Header);
        }
      }

      /// <summary>
      /// This is the same reset that LoadPayload performs when a signature fails; it always ends
      /// with a new, empty holder.
      /// </summary>
      private void ResetAlgorithm()
      {
        if (AlgorithmHolder != null && GetAlgorithm(AlgorithmHolder) != null)
        {
          ClearAlgorithm(GetAlgorithm(AlgorithmHolder));
        }

        AlgorithmHolder = new Crc32Support.AlgorithmHolder();
      }

      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      internal static void EnsureInitialized()
      {
        App.Core.Placeholder.DoNothing();
      }

      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      internal static System.DateTime GetNow()
      {
        // This returns local time, not UTC.
        return System.DateTime.Now;
      }

      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      internal static Color GetWhite()
      {
        return Color.White;
      }

      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      internal static Color ColorFromRgb(int red, int green, int blue)
      {
        // Alpha is fixed at 255; a component outside 0–255 makes Color.FromArgb throw
        // ArgumentException.
        return Color.FromArgb(red, green, blue);
      }

      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      internal static bool AlwaysTrue()
      {
        return true;
      }

      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      internal static bool AlwaysFalse()
      {
        return false;
      }

      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      internal static object GetAlgorithm(object holder)
      {
        // A holder of another type throws InvalidCastException, and a null holder throws
        // NullReferenceException on the call.
        return ((Crc32Support.AlgorithmHolder)holder).GetAlgorithm();
      }

      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      internal static void ClearAlgorithm(object algorithm)
      {
        ((AsymmetricAlgorithm)algorithm).Clear();
      }
    }
  }
}
