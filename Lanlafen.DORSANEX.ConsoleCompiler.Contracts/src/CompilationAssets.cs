/*
 * Packs an assembly name, source texts, reference locations and an optimization level into a byte
 * array and rebuilds them from one, so the inputs of a compilation can travel as bytes through the
 * IpcRoutine binary contract. AsBytes and Create must read and write the same fields in the same
 * order, and each string array is preceded by its Int32 count.
 */
using System.Collections.Immutable;
using Microsoft.CodeAnalysis;
using Lanlafen.DORSANEX.IpcRoutine.Contracts;

namespace Lanlafen.DORSANEX.ConsoleCompiler.Contracts;

public sealed class CompilationAssets(
  string assemblyName,
  string[] sources,
  string[] referencedLocations,
  OptimizationLevel optimizationLevel): IBinaryConvertible<CompilationAssets>
{
  public readonly string AssemblyName = assemblyName;
  public readonly string[] Sources = sources;
  public readonly string[] ReferencedLocations = referencedLocations;
  public readonly OptimizationLevel OptimizationLevel = optimizationLevel;

  public byte[] AsBytes
  {
    get
    {
      using var ms = new MemoryStream();
      using var writer = new BinaryWriter(ms);
      {
        writer.Write(AssemblyName);
        // BinaryWriter writes each string with its own length prefix, so this count lets Create
        // size its array before reading; for example, two sources are written as 2 followed by two
        // prefixed strings.
        writer.Write(Sources.Length);
        for (var i = 0; i < Sources.Length; i++)
        {
          writer.Write(Sources[i]);
        }

        writer.Write(ReferencedLocations.Length);
        for (var i = 0; i < ReferencedLocations.Length; i++)
        {
          writer.Write(ReferencedLocations[i]);
        }

        // The level is stored as its Int32 value, and Create casts it back without checking that
        // it names a defined member.
        writer.Write((int) OptimizationLevel);
        return ms.ToArray();
      }
    }
  }

  public static CompilationAssets Create(byte[] bytes)
  {
    using var ms = new MemoryStream(bytes);
    using var reader = new BinaryReader(ms);
    {
      var assemblyName = reader.ReadString();
      var sources = new string[reader.ReadInt32()];
      for (var i = 0; i < sources.Length; i++)
      {
        sources[i] = reader.ReadString();
      }
      var referencedLocations = new string[reader.ReadInt32()];
      for (var i = 0; i < referencedLocations.Length; i++)
      {
        referencedLocations[i] = reader.ReadString();
      }
      var optimizationLevel = (OptimizationLevel) reader.ReadInt32();
      return new CompilationAssets(assemblyName, sources, referencedLocations, optimizationLevel);
    }
  }
};
