using Lanlafen.DORSANEX.Setup.MBALibrary.Common;

using BurnBootstrapperApplication = Microsoft.Tools.WindowsInstallerXml.Bootstrapper.BootstrapperApplication;
using BurnBalApi = Microsoft.Tools.WindowsInstallerXml.Bootstrapper;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;

namespace Lanlafen.DORSANEX.Setup.MBALibrary
{
  /// <summary>
  /// The model with installation parameters.
  /// </summary>
  public class InstallationModel
  {

    private readonly IEngineProxy engine;


    /// <summary>
    /// Display text only. This class has no base class, so nothing is overridden.
    /// </summary>
    public string ShortName => "Installation Settings";

    /// <summary>
    /// Gets or sets the installation language.
    /// </summary>
    /// <value>The installation language.</value>
    public string Language
    {
      // Reads the indexer directly, without the ReadStringSafe fallback that the module models
      // use.
      get { return engine.StringVariables["InstallationLanguage"]; }
      set { engine.StringVariables["InstallationLanguage"] = value; }
    }

    /// <summary>
    /// Gets model variables names used for upgrade checks.
    /// </summary>
    /// <value>The model variables names.</value>
    public string[] VariableNames { get; } = new string[] {
			"InstallationLanguage",
		};

    /// <summary>
    /// Initializes a new instance of the <see cref="InstallationModel"/> class.
    /// </summary>
    /// <param name="engine">The engine.</param>
    public InstallationModel(IEngineProxy engine)
    {
      this.engine = engine;
    }

  }
}
