using System;
using System.IO;
using System.Threading.Tasks;
using DORSANEX.Core.Configuration;
using DORSANEX.Core.Services;
using Lanlafen.DORSANEX.Common;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace Common.Tests;

/// <summary>
/// Lanlafen.DORSANEX.Common's CompileService, registered as the host registers it (AddCompileService), compiles through
/// the compiler child program that lands beside the test's own assemblies.
/// </summary>
public class CompileServiceTests : IDisposable
{
  private sealed class TempServiceFolder : IServiceFolderProvider
  {
    public string LanlafenFolder { get; } = Path.Combine(Path.GetTempPath(), "common-tests-" + Guid.NewGuid().ToString("N"));
    public string Folder => LanlafenFolder;
  }

  private readonly TempServiceFolder folder = new TempServiceFolder();
  private readonly ServiceProvider services;

  public CompileServiceTests()
  {
    services = new ServiceCollection()
      .AddLogging()
      .AddSingleton<IServiceFolderProvider>(folder)
      .AddSingleton<IApplicationVersionProvider, ApplicationVersionProvider>()
      .AddCompileService()
      .BuildServiceProvider();
  }

  public void Dispose()
  {
    services.Dispose();
    if (Directory.Exists(folder.Folder))
      Directory.Delete(folder.Folder, true);
  }

  [Fact]
  public async Task SourceIsCompiledByTheChildProgramAndLoaded()
  {
    var compileService = services.GetRequiredService<ICompileService>();
    var source = "namespace Scripts { public static class Answer { public static int Get() => 6 * 7; } }";

    var assembly = await compileService.CompileAsync("tests", new[] { source }, Array.Empty<System.Reflection.Assembly>());

    Assert.Equal(42, assembly.GetType("Scripts.Answer")!.GetMethod("Get")!.Invoke(null, null));
  }

  [Fact]
  public async Task CompilationErrorsComeBackAsAnException()
  {
    var compileService = services.GetRequiredService<ICompileService>();

    var error = await Assert.ThrowsAnyAsync<Exception>(() =>
      compileService.CompileAsync("tests", new[] { "public class Broken { int x = ; }" }, Array.Empty<System.Reflection.Assembly>()));

    Assert.Contains("CS1525", error.Message);
  }
}
