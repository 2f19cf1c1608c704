using Lanlafen.DORSANEX.Setup.MBALibrary.Common;

using BurnBootstrapperApplication = Microsoft.Tools.WindowsInstallerXml.Bootstrapper.BootstrapperApplication;
using BurnBalApi = Microsoft.Tools.WindowsInstallerXml.Bootstrapper;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;

namespace Lanlafen.DORSANEX.Setup.MBALibrary
{
  /// <summary>
  /// The model with installation parameters.
  /// </summary>
  public class MessengerModel : BaseModelWithAccountWebPortDb
  {
    #region Private \ internal fields

    /// <summary>
    /// A constant because the base constructor reads the port key before this constructor body
    /// runs.
    /// </summary>
    private const string MessengerDatabasePortKey = "MessengerDatabasePort";

    /// <summary>
    /// Read by the base constructor, which writes it back as "1" or "0".
    /// </summary>
    private const string MessengerIsNewDatabaseKey = "MessengerIsNewDatabase";

    #endregion

    #region Model metadata

    /// <summary>
    /// Gets the display name.
    /// </summary>
    /// <value>The display name.</value>
    public override string ShortName
    {
      get { return "Messenger"; }
    }

    ///<inheritdoc/>
    /// <summary>
    /// Gets the module identifier.
    /// </summary>
    /// <value>The module identifier.</value>
    public override string ModuleId
    {
      get { return "DORSANEX.Messenger.Setup"; }
    }

    ///<inheritdoc/>
    /// <summary>
    /// Gets the type of the module.
    /// </summary>
    /// <value>The type of the module.</value>
    public override PackageType ModuleType
    {
      get { return PackageType.Messenger; }
    }

    /// <summary>
    /// Gets the default web port.
    /// </summary>
    /// <value>The default web port.</value>
    public override ushort DefaultWebPort
    {
      // This differs from the KPI (5780) and ToolManagement (6180) defaults.
      get { return 6080; }
    }
    #endregion

    #region Keys

    /// <summary>
    /// Gets the key determining if module needs to be installed.
    /// </summary>
    /// <value>The need to be installed key.</value>
    protected override string NeedToBeInstalledKey
    {
      // The "Messenger" prefix keeps these keys apart from the other modules' keys.
      get { return "MessengerInstall"; }
    }

    /// <summary>
    /// Gets the key determining module installation folder.
    /// </summary>
    /// <value>The install folder key.</value>
    protected override string InstallFolderKey
    {
      get { return "MessengerInstallFolder"; }
    }

    /// <summary>
    /// Gets the key determining the module web port.
    /// </summary>
    /// <value>The web port key.</value>
    protected override string WebPortKey
    {
      get { return "MessengerWebPort"; }
    }

    /// <summary>
    /// Gets the key for database provider.
    /// </summary>
    /// <value>The database provider key.</value>
    protected override string DatabaseProviderKey
    {
      // The base setter stores the lowercase name, so the getter here parses case-insensitively.
      get { return "MessengerDatabaseProvider"; }
    }

    /// <summary>
    /// Gets the key for the database port.
    /// </summary>
    /// <value>The data base port key.</value>
    protected override string DataBasePortKey
    {
      // Filled by the base constructor from the ':port' suffix of the instance address when it is
      // blank.
      get { return MessengerDatabasePortKey; }
    }

    /// <summary>
    /// Gets the key to determine if untrusted server certificate can be used.
    /// </summary>
    /// <value>The database trust server certificate key.</value>
    protected override string DatabaseTrustServerCertificateKey
    {
      // The base constructor stores "1" here when it is blank.
      get { return "MessengerDatabaseTrustServerCertificate"; }
    }

    /// <summary>
    /// Gets the key for authentication type.
    /// </summary>
    /// <value>The database authentication type key.</value>
    protected override string DatabaseAuthTypeKey
    {
      // Must match a DbAuthType name exactly, because the base getter is case-sensitive.
      // Unparsable text is replaced with Integrated at construction.
      get { return "MessengerDatabaseAuthType"; }
    }

    /// <summary>
    /// Gets the key for the database pooling flag.
    /// </summary>
    /// <value>The database pooling key.</value>
    protected override string DatabasePoolingKey
    {
      // The base constructor leaves this as "0" or "1".
      get { return "MessengerDatabasePooling"; }
    }

    /// <summary>
    /// Gets the key for the min pool size.
    /// </summary>
    /// <value>The database min pool size key.</value>
    protected override string DatabaseMinPoolSizeKey
    {
      get { return "MessengerDatabaseMinPoolSize"; }
    }

    /// <summary>
    /// Gets the key for the maximum pool size.
    /// </summary>
    /// <value>The database max pool size key.</value>
    protected override string DatabaseMaxPoolSizeKey
    {
      // Unparsable text becomes 100 when the model is constructed.
      get { return "MessengerDatabaseMaxPoolSize"; }
    }

    /// <summary>
    /// Gets the key for authentication user name.
    /// </summary>
    /// <value>The database authentication user name key.</value>
    protected override string DatabaseAuthUserNameKey
    {
      get { return "MessengerDatabaseAuthUserName"; }
    }

    /// <summary>
    /// Gets the key for authentication user password.
    /// </summary>
    /// <value>The database authentication user password key.</value>
    protected override string DatabaseAuthUserPasswordKey
    {
      get { return "MessengerDatabaseAuthUserPassword"; }
    }

    /// <summary>
    /// Gets the key for the connection string.
    /// </summary>
    /// <value>The connection string key.</value>
    protected override string ConnectionStringKey
    {
      get { return "MessengerConnectionString"; }
    }

    /// <summary>
    /// Gets the key for the database instance.
    /// </summary>
    /// <value>The database instance key.</value>
    protected override string DatabaseInstanceKey
    {
      // May end in ":port", for example "dbhost:5433". That port is used when the port variable is
      // blank.
      get { return "MessengerDatabaseInstance"; }
    }

    /// <summary>
    /// Gets the key for the database name.
    /// </summary>
    /// <value>The database name key.</value>
    protected override string DatabaseNameKey
    {
      get { return "MessengerDatabaseName"; }
    }

    /// <summary>
    /// Gets the key for the flag determining if brand new database created.
    /// </summary>
    /// <value>The is new database key.</value>
    protected override string IsNewDatabaseKey
    {
      get { return MessengerIsNewDatabaseKey; }
    }

    /// <summary>
    /// Gets the key determining account name.
    /// </summary>
    /// <value>The user name key.</value>
    protected override string UserNameFullKey
    {
      get { return "MessengerUserNameFull"; }
    }

    /// <summary>
    /// Gets the key determinig account password.
    /// </summary>
    /// <value>The user password key.</value>
    protected override string UserPasswordKey
    {
      get { return "MessengerUserPassword"; }
    }

    /// <summary>
    /// Gets the is local system key.
    /// </summary>
    /// <value>The is local system key.</value>
    internal override string IsLocalSystemKey
    {
      get { return "MessengerIsLocalSystem"; }
    }
    #endregion


    /// <summary>
    /// Gets model variables names used for upgrade checks.
    /// </summary>
    /// <value>The model variables names.</value>
    public override string[] VariableNames { get; } = new string[] {
            "MessengerInstall",
            "MessengerInstallFolder",
            "MessengerWebPort",
            "MessengerUserNameFull",
            "MessengerUserPassword",
            "MessengerDatabaseTrustServerCertificate",
            "MessengerDatabaseAuthType",
            "MessengerDatabasePooling",
            "MessengerDatabaseMinPoolSize",
            "MessengerDatabaseMaxPoolSize",
            // database
            "MessengerDatabaseAuthUserName",
            "MessengerDatabaseAuthUserPassword",
            "MessengerDatabaseProvider",
            "MessengerConnectionString",
            "MessengerDatabaseInstance",
            "MessengerDatabaseName",
            // local system
            "MessengerIsLocalSystem"
        };

    /// <summary>
    /// Initializes a new instance of the <see cref="MessengerModel"/> class.
    /// </summary>
    /// <param name="engine">The engine.</param>
    public MessengerModel(IEngineProxy engine)
      : base(engine)
    {
    }

  }
}
