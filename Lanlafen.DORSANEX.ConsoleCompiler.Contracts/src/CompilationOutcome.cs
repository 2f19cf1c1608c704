/*
 * Carries a compilation result (a success flag, error and warning messages, and the emitted DLL
 * and PDB images) and converts it to and from bytes through the IpcRoutine binary contract.
 * AsBytes writes the flag, then each message array behind its Int32 count, then each image behind
 * its Int32 length. Create reads the same sequence back, so the two methods must change together.
 */
using Lanlafen.DORSANEX.IpcRoutine.Contracts;

namespace Lanlafen.DORSANEX.ConsoleCompiler.Contracts;

public sealed class CompilationOutcome: IBinaryConvertible<CompilationOutcome>
{
  public bool Success { get; init; }
  public string[] Errors { get; init; }
  public string[] Warnings { get; init; }
  public byte[] DllBytes { get; init; }
  public byte[] PdbBytes { get; init; }
  
  public byte[] AsBytes
  {
    get
    {
      using var ms = new MemoryStream();
      using var writer = new BinaryWriter(ms);
      {
        writer.Write(Success);
        writer.Write(Errors.Length);
        for (var i = 0; i < Errors.Length; i++)
        {
          writer.Write(Errors[i]);
        }

        writer.Write(Warnings.Length);
        for (var i = 0; i < Warnings.Length; i++)
        {
          writer.Write(Warnings[i]);
        }
        
        // Write(byte[]) emits raw bytes with no length, so the length written first tells Create
        // how many bytes to read; an empty image is stored as a lone Int32 zero.
        writer.Write(DllBytes.Length);
        writer.Write(DllBytes);
        writer.Write(PdbBytes.Length);
        writer.Write(PdbBytes);
        return ms.ToArray();
      }
    }
  }

  public CompilationOutcome(
    bool success,
    string[] errors,
    string[] warnings,
    byte[] dllBytes,
    byte[] pdbBytes)
  {
    Success = success;
    Errors = errors;
    Warnings = warnings;
    DllBytes = dllBytes;
    PdbBytes = pdbBytes;
  }

  public static CompilationOutcome Create(byte[] bytes)
  {
    using var ms = new MemoryStream(bytes);
    using var reader = new BinaryReader(ms);
    {
      var success = reader.ReadBoolean();
      var errors = new string[reader.ReadInt32()];
      for (var i = 0; i < errors.Length; i++)
      {
        errors[i] = reader.ReadString();
      }
      var warnings = new string[reader.ReadInt32()];
      for (var i = 0; i < warnings.Length; i++)
      {
        warnings[i] = reader.ReadString();
      }
      // ReadBytes returns fewer bytes than requested, rather than throwing, if the stream ends
      // early.
      var dllBytes = reader.ReadBytes(reader.ReadInt32());
      var pdbBytes = reader.ReadBytes(reader.ReadInt32());
      return new CompilationOutcome(success, errors, warnings, dllBytes, pdbBytes);
    }
  }
};
