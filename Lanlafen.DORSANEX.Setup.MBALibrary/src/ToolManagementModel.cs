using Lanlafen.DORSANEX.Setup.MBALibrary.Common;

using BurnBootstrapperApplication = Microsoft.Tools.WindowsInstallerXml.Bootstrapper.BootstrapperApplication;
using BurnBalApi = Microsoft.Tools.WindowsInstallerXml.Bootstrapper;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;

namespace Lanlafen.DORSANEX.Setup.MBALibrary
{
  /// <summary>
  /// The model with installation parameters.
  /// </summary>
  public class ToolManagementModel : BaseModelWithAccountWebPortDb
  {
    #region Private \ internal fields

    /// <summary>
    /// Kept as a constant because the base constructor reads DataBasePortKey before this class's
    /// constructor body runs.
    /// </summary>
    private const string ToolManagementDatabasePortKey = "ToolManagementDatabasePort";

    /// <summary>
    /// The base constructor reads this key too, rewriting the flag as "1" or "0".
    /// </summary>
    private const string ToolManagementIsNewDatabaseKey = "ToolManagementIsNewDatabase";

    #endregion

    #region Model metadata

    /// <summary>
    /// Gets the display name.
    /// </summary>
    /// <value>The display name.</value>
    public override string ShortName
    {
      get { return "ToolManagement"; }
    }

    ///<inheritdoc/>
    /// <summary>
    /// Gets the module identifier.
    /// </summary>
    /// <value>The module identifier.</value>
    public override string ModuleId
    {
      get { return "DORSANEX.ToolManagement.Setup"; }
    }

    ///<inheritdoc/>
    /// <summary>
    /// Gets the type of the module.
    /// </summary>
    /// <value>The type of the module.</value>
    public override PackageType ModuleType
    {
      get { return PackageType.ToolManagement; }
    }

    /// <summary>
    /// Gets the default web port.
    /// </summary>
    /// <value>The default web port.</value>
    public override ushort DefaultWebPort
    {
      // This differs from the KPI (5780) and Messenger (6080) defaults.
      get { return 6180; }
    }
    #endregion

    #region Keys

    /// <summary>
    /// Gets the key determining if module needs to be installed.
    /// </summary>
    /// <value>The need to be installed key.</value>
    protected override string NeedToBeInstalledKey
    {
      // All keys use the "ToolManagement" prefix so they stay distinct from the KPI and Messenger
      // keys.
      get { return "ToolManagementInstall"; }
    }

    /// <summary>
    /// Gets the key determining module installation folder.
    /// </summary>
    /// <value>The install folder key.</value>
    protected override string InstallFolderKey
    {
      get { return "ToolManagementInstallFolder"; }
    }

    /// <summary>
    /// Gets the key determining the module web port.
    /// </summary>
    /// <value>The web port key.</value>
    protected override string WebPortKey
    {
      get { return "ToolManagementWebPort"; }
    }

    /// <summary>
    /// Gets the key for database provider.
    /// </summary>
    /// <value>The database provider key.</value>
    protected override string DatabaseProviderKey
    {
      // The base setter stores the provider name in lower case, and the base getter reads it
      // ignoring case.
      get { return "ToolManagementDatabaseProvider"; }
    }

    /// <summary>
    /// Gets the key for the database port.
    /// </summary>
    /// <value>The data base port key.</value>
    protected override string DataBasePortKey
    {
      // If this is blank at construction, the base class copies the port from the text after ':'
      // in DatabaseInstance.
      get { return ToolManagementDatabasePortKey; }
    }

    /// <summary>
    /// Gets the key for authentication type.
    /// </summary>
    /// <value>The database authentication type key.</value>
    protected override string DatabaseAuthTypeKey
    {
      // The stored text must exactly match a DbAuthType name, since the base getter parses it
      // case-sensitively. Unparsable text becomes Integrated at construction.
      get { return "ToolManagementDatabaseAuthType"; }
    }

    /// <summary>
    /// Gets the key for the database pooling flag.
    /// </summary>
    /// <value>The database pooling key.</value>
    protected override string DatabasePoolingKey
    {
      // Only "0" or "1" is kept by the base constructor.
      get { return "ToolManagementDatabasePooling"; }
    }

    /// <summary>
    /// Gets the key for the min pool size.
    /// </summary>
    /// <value>The database min pool size key.</value>
    protected override string DatabaseMinPoolSizeKey
    {
      get { return "ToolManagementDatabaseMinPoolSize"; }
    }

    /// <summary>
    /// Gets the key for the maximum pool size.
    /// </summary>
    /// <value>The database max pool size key.</value>
    protected override string DatabaseMaxPoolSizeKey
    {
      // Text that is not an integer is replaced with 100 when the model is built.
      get { return "ToolManagementDatabaseMaxPoolSize"; }
    }

    /// <summary>
    /// Gets the key to determine if untrusted server certificate can be used.
    /// </summary>
    /// <value>The database trust server certificate key.</value>
    protected override string DatabaseTrustServerCertificateKey
    {
      // A blank value becomes "1" at construction, and only "1" reads as trusted.
      get { return "ToolManagementDatabaseTrustServerCertificate"; }
    }

    /// <summary>
    /// Gets the key for authentication user name.
    /// </summary>
    /// <value>The database authentication user name key.</value>
    protected override string DatabaseAuthUserNameKey
    {
      get { return "ToolManagementDatabaseAuthUserName"; }
    }

    /// <summary>
    /// Gets the key for authentication user password.
    /// </summary>
    /// <value>The database authentication user password key.</value>
    protected override string DatabaseAuthUserPasswordKey
    {
      get { return "ToolManagementDatabaseAuthUserPassword"; }
    }

    /// <summary>
    /// Gets the key for the connection string.
    /// </summary>
    /// <value>The connection string key.</value>
    protected override string ConnectionStringKey
    {
      get { return "ToolManagementConnectionString"; }
    }

    /// <summary>
    /// Gets the key for the database instance.
    /// </summary>
    /// <value>The database instance key.</value>
    protected override string DatabaseInstanceKey
    {
      // A value such as "dbhost:5433" also supplies the database port when the port variable is
      // blank.
      get { return "ToolManagementDatabaseInstance"; }
    }

    /// <summary>
    /// Gets the key for the database name.
    /// </summary>
    /// <value>The database name key.</value>
    protected override string DatabaseNameKey
    {
      get { return "ToolManagementDatabaseName"; }
    }

    /// <summary>
    /// Gets the key for the flag determining if brand new database created.
    /// </summary>
    /// <value>The is new database key.</value>
    protected override string IsNewDatabaseKey
    {
      get { return ToolManagementIsNewDatabaseKey; }
    }

    /// <summary>
    /// Gets the key determining account name.
    /// </summary>
    /// <value>The user name key.</value>
    protected override string UserNameFullKey
    {
      get { return "ToolManagementUserNameFull"; }
    }

    /// <summary>
    /// Gets the key determinig account password.
    /// </summary>
    /// <value>The user password key.</value>
    protected override string UserPasswordKey
    {
      get { return "ToolManagementUserPassword"; }
    }

    /// <summary>
    /// Gets the is local system key.
    /// </summary>
    /// <value>The is local system key.</value>
    internal override string IsLocalSystemKey
    {
      get { return "ToolManagementIsLocalSystem"; }
    }
    #endregion


    /// <summary>
    /// Gets model variables names used for upgrade checks.
    /// </summary>
    /// <value>The model variables names.</value>
    public override string[] VariableNames { get; } = new string[] {
            "ToolManagementInstall",
            "ToolManagementInstallFolder",
            "ToolManagementWebPort",
            "ToolManagementUserNameFull",
            "ToolManagementUserPassword",
            "ToolManagementDatabaseTrustServerCertificate",
            "ToolManagementDatabaseAuthType",
            "ToolManagementDatabasePooling",
            "ToolManagementDatabaseMinPoolSize",
            "ToolManagementDatabaseMaxPoolSize",
            // database
            "ToolManagementDatabaseAuthUserName",
            "ToolManagementDatabaseAuthUserPassword",
            "ToolManagementDatabaseProvider",
            "ToolManagementConnectionString",
            "ToolManagementDatabaseInstance",
            "ToolManagementDatabaseName",
            // local system
            "ToolManagementIsLocalSystem"
        };

    /// <summary>
    /// Initializes a new instance of the <see cref="ToolManagementModel"/> class.
    /// </summary>
    /// <param name="engine">The engine.</param>
    public ToolManagementModel(IEngineProxy engine)
      : base(engine)
    {
    }

  }
}
