using Lanlafen.DORSANEX.Setup.MBALibrary.Common;

using BurnBootstrapperApplication = Microsoft.Tools.WindowsInstallerXml.Bootstrapper.BootstrapperApplication;
using BurnBalApi = Microsoft.Tools.WindowsInstallerXml.Bootstrapper;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;

namespace Lanlafen.DORSANEX.Setup.MBALibrary
{
  /// <summary>
  /// The model with installation parameters.
  /// </summary>
  public class KpiModel : BaseModelWithAccountWebPortDb
  {
    #region Private \ internal fields

    /// <summary>
    /// Kept as a constant because the base constructor reads DataBasePortKey before this class's
    /// constructor runs, and a constant is already available at that point.
    /// </summary>
    private const string KpiDatabasePortKey = "KpiDatabasePort";

    /// <summary>
    /// IsNewDatabaseKey is also read by the base constructor, which normalizes it to "1" or "0".
    /// </summary>
    private const string KpiIsNewDatabaseKey = "KpiIsNewDatabase";

    #endregion

    #region Model metadata

    /// <summary>
    /// Gets the display name.
    /// </summary>
    /// <value>The display name.</value>
    public override string ShortName
    {
      get { return "KPI"; }
    }

    ///<inheritdoc/>
    /// <summary>
    /// Gets the module identifier.
    /// </summary>
    /// <value>The module identifier.</value>
    public override string ModuleId
    {
      get { return "DORSANEX.Kpi.Setup"; }
    }

    ///<inheritdoc/>
    /// <summary>
    /// Gets the type of the module.
    /// </summary>
    /// <value>The type of the module.</value>
    public override PackageType ModuleType
    {
      get { return PackageType.Kpi; }
    }

    /// <summary>
    /// Gets the default web port.
    /// </summary>
    /// <value>The default web port.</value>
    public override ushort DefaultWebPort
    {
      // This differs from the Messenger (6080) and ToolManagement (6180) defaults.
      get { return 5780; }
    }
    #endregion

    #region Keys

    /// <summary>
    /// Gets the key determining if module needs to be installed.
    /// </summary>
    /// <value>The need to be installed key.</value>
    protected override string NeedToBeInstalledKey
    {
      // Every key carries the "Kpi" prefix so it does not collide with the other modules' keys,
      // which use their own prefixes.
      get { return "KpiInstall"; }
    }

    /// <summary>
    /// Gets the key determining module installation folder.
    /// </summary>
    /// <value>The install folder key.</value>
    protected override string InstallFolderKey
    {
      get { return "KpiInstallFolder"; }
    }

    /// <summary>
    /// Gets the key determining the module web port.
    /// </summary>
    /// <value>The web port key.</value>
    protected override string WebPortKey
    {
      get { return "KpiWebPort"; }
    }

    /// <summary>
    /// Gets the key for database provider.
    /// </summary>
    /// <value>The database provider key.</value>
    protected override string DatabaseProviderKey
    {
      // The base setter stores the provider in lower case here, and the getter parses it without
      // regard to case.
      get { return "KpiDatabaseProvider"; }
    }

    /// <summary>
    /// Gets the key for the database port.
    /// </summary>
    /// <value>The data base port key.</value>
    protected override string DataBasePortKey
    {
      // When this variable is blank, the base constructor fills it from the port suffix of the
      // instance address.
      get { return KpiDatabasePortKey; }
    }

    /// <summary>
    /// Gets the key to determine if untrusted server certificate can be used.
    /// </summary>
    /// <value>The database trust server certificate key.</value>
    protected override string DatabaseTrustServerCertificateKey
    {
      // Holds "1" or "0". The base constructor writes "1" when it is blank.
      get { return "KpiDatabaseTrustServerCertificate"; }
    }

    /// <summary>
    /// Gets the key for authentication type.
    /// </summary>
    /// <value>The database authentication type key.</value>
    protected override string DatabaseAuthTypeKey
    {
      // Must hold an exact DbAuthType member name, because the base getter parses it
      // case-sensitively. The base constructor writes Integrated when the stored text is unparsable.
      get { return "KpiDatabaseAuthType"; }
    }

    /// <summary>
    /// Gets the key for the database pooling flag.
    /// </summary>
    /// <value>The database pooling key.</value>
    protected override string DatabasePoolingKey
    {
      // The base constructor normalizes this to "0" or "1", and any other text is replaced by the
      // default.
      get { return "KpiDatabasePooling"; }
    }

    /// <summary>
    /// Gets the key for the min pool size.
    /// </summary>
    /// <value>The database min pool size key.</value>
    protected override string DatabaseMinPoolSizeKey
    {
      get { return "KpiDatabaseMinPoolSize"; }
    }

    /// <summary>
    /// Gets the key for the maximum pool size.
    /// </summary>
    /// <value>The database max pool size key.</value>
    protected override string DatabaseMaxPoolSizeKey
    {
      // The base constructor replaces unparsable text here with 100.
      get { return "KpiDatabaseMaxPoolSize"; }
    }

    /// <summary>
    /// Gets the key for authentication user name.
    /// </summary>
    /// <value>The database authentication user name key.</value>
    protected override string DatabaseAuthUserNameKey
    {
      get { return "KpiDatabaseAuthUserName"; }
    }

    /// <summary>
    /// Gets the key for authentication user password.
    /// </summary>
    /// <value>The database authentication user password key.</value>
    protected override string DatabaseAuthUserPasswordKey
    {
      get { return "KpiDatabaseAuthUserPassword"; }
    }

    /// <summary>
    /// Gets the key for the connection string.
    /// </summary>
    /// <value>The connection string key.</value>
    protected override string ConnectionStringKey
    {
      get { return "KpiConnectionString"; }
    }

    /// <summary>
    /// Gets the key for the database instance.
    /// </summary>
    /// <value>The database instance key.</value>
    protected override string DatabaseInstanceKey
    {
      // May carry a ":port" suffix such as "dbhost:5433". The base class takes the port from it
      // when the port variable is blank.
      get { return "KpiDatabaseInstance"; }
    }

    /// <summary>
    /// Gets the key for the database name.
    /// </summary>
    /// <value>The database name key.</value>
    protected override string DatabaseNameKey
    {
      get { return "KpiDatabaseName"; }
    }

    /// <summary>
    /// Gets the key for the flag determining if brand new database created.
    /// </summary>
    /// <value>The is new database key.</value>
    protected override string IsNewDatabaseKey
    {
      get { return KpiIsNewDatabaseKey; }
    }

    /// <summary>
    /// Gets the key determining account name.
    /// </summary>
    /// <value>The user name key.</value>
    protected override string UserNameFullKey
    {
      get { return "KpiUserNameFull"; }
    }

    /// <summary>
    /// Gets the key determinig account password.
    /// </summary>
    /// <value>The user password key.</value>
    protected override string UserPasswordKey
    {
      get { return "KpiUserPassword"; }
    }

    /// <summary>
    /// Gets the is local system key.
    /// </summary>
    /// <value>The is local system key.</value>
    internal override string IsLocalSystemKey
    {
      get { return "KpiIsLocalSystem"; }
    }
    #endregion


    /// <summary>
    /// Gets model variables names used for upgrade checks.
    /// </summary>
    /// <value>The model variables names.</value>
    public override string[] VariableNames { get; } = new string[] {
            "KpiInstall",
            "KpiInstallFolder",
            "KpiWebPort",
            "KpiUserNameFull",
            "KpiUserPassword",
            "KpiDatabaseTrustServerCertificate",
            "KpiDatabaseAuthType",
            "KpiDatabasePooling",
            "KpiDatabaseMinPoolSize",
            "KpiDatabaseMaxPoolSize",
            // database
            "KpiDatabaseAuthUserName",
            "KpiDatabaseAuthUserPassword",
            "KpiDatabaseProvider",
            "KpiConnectionString",
            "KpiDatabaseInstance",
            "KpiDatabaseName",
            // local system
            "KpiIsLocalSystem"
        };

    /// <summary>
    /// Initializes a new instance of the <see cref="KpiModel"/> class.
    /// </summary>
    /// <param name="engine">The engine.</param>
    public KpiModel(IEngineProxy engine)
      : base(engine)
    {
    }

  }
}
