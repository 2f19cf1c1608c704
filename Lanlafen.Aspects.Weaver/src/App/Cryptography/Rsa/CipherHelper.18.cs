/*
 * Loads license data for LicenseState from a byte array or a file. Every loader runs the same
 * steps: the input goes into a MemoryStream, a fresh CipherHelper passes it through
 * krEatTA12GxJg4Jexpd to get a byte array, and that array is copied into a second MemoryStream
 * wrapped by a CompressionStream. The wrapped stream then goes to LoadLicense or pa5pnq0Jhe, or is
 * returned to the caller. ReadPayload can check a signature against the caller's state key and
 * then call itself once to load the payload. The file-based loaders also rebase the stored path
 * fields on the source path.
 */
using System;
using System.Drawing;
using System.Runtime.CompilerServices;

namespace App.Cryptography.Rsa
{
  internal sealed partial class CipherHelper
  {
    internal sealed partial class LicenseState
    {
      /// <summary>
      /// CompressBytes and DecompressBytes run the same steps, so they give the same result for the
      /// same input whatever the method name suggests.
      /// </summary>
      [MethodImpl(MethodImplOptions.NoInlining)]
      public void CompressBytes(byte[] data)
      {
        System.IO.MemoryStream stream = new System.IO.MemoryStream();
        E7oMuwAwfkKSBWrLN2i(stream, data, 0, data.Length);
        // A new CipherHelper is built for each call, so no decoder state carries over between
        // loads.
        CipherHelper serializer = new CipherHelper();
        byte[] buffer = (byte[])krEatTA12GxJg4Jexpd(serializer, stream, true);
        // The second stream's capacity is set to the decoded length, so copying the buffer into it
        // does not need to grow it.
        System.IO.MemoryStream stream1 = new System.IO.MemoryStream(buffer.Length);
        kjEvwmAOejTKRJtHIR9(stream1, 0L);
        E7oMuwAwfkKSBWrLN2i(stream1, buffer, 0, buffer.Length);
        kjEvwmAOejTKRJtHIR9(stream1, 0L);
        // The CompressionStream is built only after the second kjEvwmAOejTKRJtHIR9 call, which
        // runs after the copy finishes.
        CompressionStream compressionStream = new CompressionStream(stream1);
        Vkn6USAlQmut1aEo7KN(stream1);
        LoadLicense(compressionStream);
      }

      [MethodImpl(MethodImplOptions.NoInlining)]
      public void CompressFile(string path)
      {
        System.IO.FileStream fileStream = new System.IO.FileStream(path, System.IO.FileMode.Open, System.IO.FileAccess.Read);
        kjEvwmAOejTKRJtHIR9(fileStream, 0L);
        // The buffer is sized to the whole file in one step, so the file is read in full before
        // any decoding starts.
        byte[] buffer = new byte[tfjOC1Amj15YL8QvCMY(fileStream)];
        FfRo3KAnx6LQ9fZd1wD(fileStream, buffer, 0, buffer.Length);
        Vkn6USAlQmut1aEo7KN(fileStream);
        byte[] buffer1 = buffer;
        System.IO.MemoryStream memoryStream = new System.IO.MemoryStream();
        E7oMuwAwfkKSBWrLN2i(memoryStream, buffer1, 0, buffer1.Length);
        CipherHelper serializer = new CipherHelper();
        byte[] buffer2 = (byte[])krEatTA12GxJg4Jexpd(serializer, memoryStream, true);
        System.IO.MemoryStream memoryStream1 = new System.IO.MemoryStream(buffer2.Length);
        kjEvwmAOejTKRJtHIR9(memoryStream1, 0L);
        E7oMuwAwfkKSBWrLN2i(memoryStream1, buffer2, 0, buffer2.Length);
        kjEvwmAOejTKRJtHIR9(memoryStream1, 0L);
        CompressionStream compressionStream = new CompressionStream(memoryStream1);
        Vkn6USAlQmut1aEo7KN(memoryStream1);
        LoadLicense(compressionStream);

        // Each of the six path fields is rebased on the source file path only when
        // ffbMCLAqelSBNMs126a reports a value above zero; fields that report zero keep their
        // loaded value.
        if (ffbMCLAqelSBNMs126a(this.OutputPath) > 0)
          this.OutputPath = ResolvePath(path, (string)this.OutputPath);
        if (ffbMCLAqelSBNMs126a(this.ConfigPath) > 0)
          this.ConfigPath = ResolvePath(path, (string)this.ConfigPath);
        if (ffbMCLAqelSBNMs126a(this.CachePath) > 0)
          this.CachePath = ResolvePath(path, (string)this.CachePath);
        if (ffbMCLAqelSBNMs126a(this.lhTHuef7Df) > 0)
          this.lhTHuef7Df = ResolvePath(path, (string)this.lhTHuef7Df);
        if (ffbMCLAqelSBNMs126a(this.BackupPath) > 0)
          this.BackupPath = ResolvePath(path, (string)this.BackupPath);
        if (ffbMCLAqelSBNMs126a(this.BasePath) > 0)
          this.BasePath = ResolvePath(path, (string)this.BasePath);
      }

      [MethodImpl(MethodImplOptions.NoInlining)]
      public void DecompressBytes(byte[] data)
      {
        byte[] buffer = data;
        System.IO.MemoryStream stream = new System.IO.MemoryStream();
        E7oMuwAwfkKSBWrLN2i(stream, buffer, 0, buffer.Length);
        CipherHelper serializer = new CipherHelper();
        byte[] buffer2 = (byte[])krEatTA12GxJg4Jexpd(serializer, stream, true);
        System.IO.MemoryStream stream1 = new System.IO.MemoryStream(buffer2.Length);
        kjEvwmAOejTKRJtHIR9(stream1, 0L);
        E7oMuwAwfkKSBWrLN2i(stream1, buffer2, 0, buffer2.Length);
        kjEvwmAOejTKRJtHIR9(stream1, 0L);
        CompressionStream compressionStream = new CompressionStream(stream1);
        Vkn6USAlQmut1aEo7KN(stream1);
        LoadLicense(compressionStream);
      }

      /// <summary>
      /// With verify true, the data holds a payload and a signature looked up by two string-table
      /// keys. If the check against state's key passes, the method calls itself with verify false
      /// to load the payload. With verify false, the decoded stream goes straight to pa5pnq0Jhe.
      /// </summary>
      [MethodImpl(MethodImplOptions.NoInlining)]
      public void ReadPayload(byte[] data, bool verify, CipherHelper.LicenseState state)
      {
        if (verify)
        {
          System.IO.MemoryStream memoryStream = new System.IO.MemoryStream();
          E7oMuwAwfkKSBWrLN2i(memoryStream, data, 0, data.Length);
          CipherHelper serializer = new CipherHelper();
          byte[] buffer = (byte[])krEatTA12GxJg4Jexpd(serializer, memoryStream, true);
          System.IO.MemoryStream memoryStream1 = new System.IO.MemoryStream(buffer.Length);
          kjEvwmAOejTKRJtHIR9(memoryStream1, 0L);
          E7oMuwAwfkKSBWrLN2i(memoryStream1, buffer, 0, buffer.Length);
          kjEvwmAOejTKRJtHIR9(memoryStream1, 0L);
          CompressionStream compressionStream = new CompressionStream(memoryStream1);
          Vkn6USAlQmut1aEo7KN(memoryStream1);
          // The record is found by a string-table key inside the result of yaKkkjAf7XFJf6nwYji,
          // and the payload and signature are then taken from it by their own keys.
          ErrorLog log = (ErrorLog)NXRQx5AvIv1KkDZu5wa(yaKkkjAf7XFJf6nwYji(compressionStream), StringTables.Strings.kmTxmOUCTJ(31128));
          byte[] payload = (byte[])JD3YKxAUPXWMi2jobxm(GJdBwlA4tSWSdEBtgCM(log, StringTables.Strings.kmTxmOUCTJ(31176)));
          byte[] signature = (byte[])JD3YKxAUPXWMi2jobxm(GJdBwlA4tSWSdEBtgCM(log, StringTables.Strings.kmTxmOUCTJ(31206)));
          // The key checked here comes from the state argument, while a failed check resets this
          // object's own EncryptionKey, so the two can be different instances.
          if (dD5MkVAG8AraWIGMUM7(tOkoCjqVvHVTpvH3mCY(state.EncryptionKey), payload, signature))
          {
            ReadPayload(payload, false, state);
          }
          else
          {
            // Both the key and its inner value must be non-null before dw68gsqEKZaTOECODf9 runs. A
            // new ComputerInfoProvider always replaces the key afterwards, even when there was
            // nothing to pass on.
            if (this.EncryptionKey != null && tOkoCjqVvHVTpvH3mCY(this.EncryptionKey) != null)
              dw68gsqEKZaTOECODf9(tOkoCjqVvHVTpvH3mCY(this.EncryptionKey));
            this.EncryptionKey = new ComputerInfoProvider();
          }
          // After a successful check, the inner call first sets IsComplete to false and this line
          // then sets it back to true. So a verified load ends with true, and a failed check also
          // ends with true.
          this.IsComplete = verify;
        }
        else
        {
          System.IO.MemoryStream memoryStream2 = new System.IO.MemoryStream();
          E7oMuwAwfkKSBWrLN2i(memoryStream2, data, 0, data.Length);
          CipherHelper serializer1 = new CipherHelper();
          byte[] buffer3 = (byte[])krEatTA12GxJg4Jexpd(serializer1, memoryStream2, true);
          System.IO.MemoryStream memoryStream3 = new System.IO.MemoryStream(buffer3.Length);
          kjEvwmAOejTKRJtHIR9(memoryStream3, 0L);
          E7oMuwAwfkKSBWrLN2i(memoryStream3, buffer3, 0, buffer3.Length);
          kjEvwmAOejTKRJtHIR9(memoryStream3, 0L);
          CompressionStream compressionStream1 = new CompressionStream(memoryStream3);
          Vkn6USAlQmut1aEo7KN(memoryStream3);
          pa5pnq0Jhe(compressionStream1);
          this.IsComplete = verify;
        }
      }

      /// <summary>
      /// Unlike the loaders, this does not pass the memory stream to Vkn6USAlQmut1aEo7KN. It
      /// returns the CompressionStream instead of loading it, so the caller decides what to do with
      /// it.
      /// </summary>
      [MethodImpl(MethodImplOptions.NoInlining)]
      public CompressionStream OpenCompressionStream(byte[] data)
      {
        System.IO.MemoryStream stream = new System.IO.MemoryStream();
        E7oMuwAwfkKSBWrLN2i(stream, data, 0, data.Length);
        CipherHelper serializer = new CipherHelper();
        byte[] buffer = (byte[])krEatTA12GxJg4Jexpd(serializer, stream, true);
        System.IO.MemoryStream memoryStream = new System.IO.MemoryStream(buffer.Length);
        kjEvwmAOejTKRJtHIR9(memoryStream, 0L);
        E7oMuwAwfkKSBWrLN2i(memoryStream, buffer, 0, buffer.Length);
        kjEvwmAOejTKRJtHIR9(memoryStream, 0L);
        CompressionStream compressionStream = new CompressionStream(memoryStream);
        return compressionStream;
      }

      /// <summary>
      /// Any exception from opening, reading or ReadPayload is caught. In that case EncryptionKey
      /// ends up as a fresh ComputerInfoProvider and IsComplete keeps whatever value it had before
      /// the call.
      /// </summary>
      [MethodImpl(MethodImplOptions.NoInlining)]
      public void TryLoadFile(string path, bool verify, CipherHelper.LicenseState state)
      {
        try
        {
          System.IO.FileStream fileStream = new System.IO.FileStream(path, System.IO.FileMode.Open, System.IO.FileAccess.Read);
          kjEvwmAOejTKRJtHIR9(fileStream, 0L);
          byte[] buffer = new byte[tfjOC1Amj15YL8QvCMY(fileStream)];
          FfRo3KAnx6LQ9fZd1wD(fileStream, buffer, 0, buffer.Length);
          Vkn6USAlQmut1aEo7KN(fileStream);
          ReadPayload(buffer, verify, state);
        }
        catch
        {
          if (this.EncryptionKey != null && tOkoCjqVvHVTpvH3mCY(this.EncryptionKey) != null)
            dw68gsqEKZaTOECODf9(tOkoCjqVvHVTpvH3mCY(this.EncryptionKey));
          this.EncryptionKey = new ComputerInfoProvider();
        }
      }

      /// <summary>
      /// This guards ReadPayload the same way TryLoadFile does, but for data already in memory.
      /// </summary>
      [MethodImpl(MethodImplOptions.NoInlining)]
      public void TryReadPayload(byte[] data, bool verify, CipherHelper.LicenseState state)
      {
        try
        {
          ReadPayload(data, verify, state);
        }
        catch
        {
          if (this.EncryptionKey != null && tOkoCjqVvHVTpvH3mCY(this.EncryptionKey) != null)
            dw68gsqEKZaTOECODf9(tOkoCjqVvHVTpvH3mCY(this.EncryptionKey));
          this.EncryptionKey = new ComputerInfoProvider();
        }
      }

      /// <summary>
      /// Reads the whole file into a buffer and hands it to OpenCompressionStream. The decoding
      /// steps therefore match the byte-array path.
      /// </summary>
      [MethodImpl(MethodImplOptions.NoInlining)]
      public CompressionStream ReadCompressedFile(string path)
      {
        System.IO.FileStream fileStream = new System.IO.FileStream(path, System.IO.FileMode.Open, System.IO.FileAccess.Read);
        kjEvwmAOejTKRJtHIR9(fileStream, 0L);
        byte[] buffer = new byte[tfjOC1Amj15YL8QvCMY(fileStream)];
        FfRo3KAnx6LQ9fZd1wD(fileStream, buffer, 0, buffer.Length);
        Vkn6USAlQmut1aEo7KN(fileStream);
        return OpenCompressionStream(buffer);
      }

      /// <summary>
      /// Here the CompressionStream is built straight from the path with no decoding step, and the
      /// same six path fields are then rebased as in CompressFile.
      /// </summary>
      [MethodImpl(MethodImplOptions.NoInlining)]
      public void InitializePaths(string path)
      {
        LoadLicense(new CompressionStream(path));
        if (ffbMCLAqelSBNMs126a(this.OutputPath) > 0)
          this.OutputPath = ResolvePath(path, (string)this.OutputPath);
        if (ffbMCLAqelSBNMs126a(this.ConfigPath) > 0)
          this.ConfigPath = ResolvePath(path, (string)this.ConfigPath);
        if (ffbMCLAqelSBNMs126a(this.CachePath) > 0)
          this.CachePath = ResolvePath(path, (string)this.CachePath);
        if (ffbMCLAqelSBNMs126a(this.lhTHuef7Df) > 0)
          this.lhTHuef7Df = ResolvePath(path, (string)this.lhTHuef7Df);
        if (ffbMCLAqelSBNMs126a(this.BackupPath) > 0)
          this.BackupPath = ResolvePath(path, (string)this.BackupPath);
        if (ffbMCLAqelSBNMs126a(this.BasePath) > 0)
          this.BasePath = ResolvePath(path, (string)this.BasePath);
      }

      /// <summary>
      /// Forwards to the static bootstrap entry point, and does nothing else.
      /// </summary>
      [MethodImpl(MethodImplOptions.NoInlining)]
      internal static void InvokeBootstrap()
      {
        Bootstrap.iY13WLqhZ9qWxL2EbpQ.pgVhk2SzSipYl();
      }

      /// <summary>
      /// DateTime.Now gives local time, so results depend on the machine's time zone setting.
      /// </summary>
      [MethodImpl(MethodImplOptions.NoInlining)]
      internal static DateTime GetCurrentTime()
      {
        return DateTime.Now;
      }

      [MethodImpl(MethodImplOptions.NoInlining)]
      internal static Color GetDefaultColor()
      {
        return Color.White;
      }

      /// <summary>
      /// Color.FromArgb with three arguments sets alpha to 255. Each channel must be 0 to 255, so
      /// MakeColor(300, 0, 0) throws ArgumentException.
      /// </summary>
      [MethodImpl(MethodImplOptions.NoInlining)]
      internal static Color MakeColor(int red, int green, int blue)
      {
        return Color.FromArgb(red, green, blue);
      }

      /// <summary>
      /// Constant results with NoInlining, so callers get a fixed value through a real method call.
      /// </summary>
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
    }
  }
}
