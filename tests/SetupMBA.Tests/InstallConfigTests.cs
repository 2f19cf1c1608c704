using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using Lanlafen.Aldelin.Host.DORSANEX.Services.InitializedDataServices.Initializers;
using Lanlafen.DORSANEX.Setup.MBALibrary;
using Lanlafen.DORSANEX.Setup.MBALibrary.Helpers;
using Xunit;

namespace SetupMBA.Tests;

/// <summary>
/// Install.Config as the completion step saves it, as the web host (Lanlafen.Aldelin.Host.DORSANEX) reads it, and as the
/// next run of the installer loads it back.
/// </summary>
public class InstallConfigTests
{
  // The same path and key as ConfigHelper and Lanlafen.Aldelin.Host.DORSANEX's MicroserviceInitializer.
  private static readonly string ConfigPath =
    Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), @"X-tensive\Install.Config");
  private static readonly byte[] Key = Encoding.UTF8.GetBytes("Strings.Str_Are_You_Sure_To_Cancel_Installation");

  [Fact]
  public void SavedConfigIsReadByTheHostAndLoadsBack()
  {
    var saved = new Model(new TestEngine(), new CommandProxy());
    saved.Kpi.Action = SetupAction.Install;
    saved.Kpi.WebPort = 5781;
    saved.Audit.Action = SetupAction.Skip;
    saved.Host.DatabaseProvider = DbProviderType.PostgreSQL;
    saved.Host.DatabaseInstance = "dbhost:5433";
    saved.Host.DatabaseName = "DORSANEX.Host";
    saved.Installation.Language = "ru-RU";
    var backup = ConfigPath + ".backup";
    try
    {
      ConfigHelper.SaveConfig(saved);
      Assert.Empty(((TestEngine)saved.Engine).Errors);

      // What the web host looks for: the service's element, its install flag and web port.
      XDocument document;
      using (var xorStream = new XorStream(File.OpenRead(ConfigPath), Key))
        document = XDocument.Load(xorStream);
      var kpi = document.Root.Elements().Single(x => x.Name.LocalName.Equals("kpi", StringComparison.OrdinalIgnoreCase));
      Assert.NotEqual("0", kpi.Attributes().First(x => x.Name.LocalName.EndsWith("Install", StringComparison.OrdinalIgnoreCase)).Value);
      Assert.Equal("5781", kpi.Attributes().First(x => x.Name.LocalName.EndsWith("WebPort", StringComparison.OrdinalIgnoreCase)).Value);
      var audit = document.Root.Elements().Single(x => x.Name.LocalName.Equals("audit", StringComparison.OrdinalIgnoreCase));
      Assert.Equal("0", audit.Attributes().First(x => x.Name.LocalName.EndsWith("Install", StringComparison.OrdinalIgnoreCase)).Value);

      // The next installer run loads it into fresh engine variables.
      var engine = new TestEngine();
      var loaded = new Model(engine, new CommandProxy());
      Assert.True(ConfigHelper.LoadConfig(engine));
      loaded.Host.RaiseConfigurationUploaded();
      Assert.True(loaded.Kpi.NeedToBeInstalled);
      Assert.Equal(5781, loaded.Kpi.WebPort);
      Assert.False(loaded.Audit.NeedToBeInstalled);
      Assert.Equal(DbProviderType.PostgreSQL, loaded.Host.DatabaseProvider);
      Assert.Equal(5433, loaded.Host.DatabasePort);
      Assert.Equal("DORSANEX.Host", loaded.Host.DatabaseName);
      Assert.Equal("ru-RU", loaded.Installation.Language);
    }
    finally
    {
      File.Delete(ConfigPath);
      File.Delete(backup);
    }
  }
}
