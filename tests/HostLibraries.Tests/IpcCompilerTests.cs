using System.Reflection;
using Lanlafen.DORSANEX.ConsoleCompiler.Contracts;
using Lanlafen.DORSANEX.IpcRoutine;
using Microsoft.CodeAnalysis;
using Xunit;

namespace HostLibraries.Tests;

public class IpcCompilerTests
{
  private static string[] PlatformReferences =>
    ((string)AppContext.GetData("TRUSTED_PLATFORM_ASSEMBLIES")).Split(Path.PathSeparator);

  [Fact]
  public async Task ChildProgramCompilesSourcesIntoAnAssemblyAndReportsErrors()
  {
    await using var supervisor = new IpcRoutineSupervisor<CompilationAssets, CompilationOutcome>("Lanlafen.DORSANEX.ConsoleCompiler");

    var outcome = await supervisor.ExecuteAsync(new CompilationAssets(
      "Script1", ["public static class Adder { public static int Add(int a, int b) => a + b; }"], PlatformReferences, OptimizationLevel.Release));
    Assert.True(outcome.Success, string.Join("\n", outcome.Errors));
    Assert.NotEmpty(outcome.PdbBytes);
    var adder = Assembly.Load(outcome.DllBytes).GetType("Adder");
    Assert.Equal(5, adder.GetMethod("Add").Invoke(null, [2, 3]));

    var failed = await supervisor.ExecuteAsync(new CompilationAssets(
      "Script2", ["public static class Broken { public static int F() => missing; }"], PlatformReferences, OptimizationLevel.Release));
    Assert.False(failed.Success);
    Assert.Contains(failed.Errors, error => error.Contains("CS0103"));
    Assert.Empty(failed.DllBytes);
  }
}
