using System;
using System.Collections.Generic;
using System.Linq;
using Lanlafen.DORSANEX.Setup.MBALibrary.Common;

using BurnBootstrapperApplication = Microsoft.Tools.WindowsInstallerXml.Bootstrapper.BootstrapperApplication;
using BurnBalApi = Microsoft.Tools.WindowsInstallerXml.Bootstrapper;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;

namespace Lanlafen.DORSANEX.Setup.MBALibrary
{
    /// <summary>
    /// The model with installation parameters.
    /// </summary>
    public abstract class BaseModelWithAccountWebPortDb : BaseModelWithAccountWebPort, IModelWithAccountWebPortDb
    {
        #region Protected members
        /// <summary>
        /// Gets the key for database provider.
        /// </summary>
        /// <value>The database provider key.</value>
        protected abstract string DatabaseProviderKey { get; }

        /// <summary>
        /// Gets the key for the database port.
        /// </summary>
        /// <value>The database port key.</value>
        protected abstract string DataBasePortKey { get; }

        /// <summary>
        /// Gets the key to determine if untrusted server certificate can be used.
        /// </summary>
        /// <value>The database trust server certificate key.</value>
        protected abstract string DatabaseTrustServerCertificateKey { get; }

        /// <summary>
        /// Gets the key for authentication type.
        /// </summary>
        /// <value>The database authentication type key.</value>
        protected abstract string DatabaseAuthTypeKey { get; }

        /// <summary>
        /// Gets the key for authentication user name.
        /// </summary>
        /// <value>The database authentication user name key.</value>
        protected abstract string DatabaseAuthUserNameKey { get; }

        /// <summary>
        /// Gets the key for authentication user password.
        /// </summary>
        /// <value>The database authentication user password key.</value>
        protected abstract string DatabaseAuthUserPasswordKey { get; }

        /// <summary>
        /// Gets the key for the connection string.
        /// </summary>
        /// <value>The connection string key.</value>
        protected abstract string ConnectionStringKey { get; }

        /// <summary>
        /// Gets the key for the database instance.
        /// </summary>
        /// <value>The database instance key.</value>
        protected abstract string DatabaseInstanceKey { get; }

        /// <summary>
        /// Gets the key for the database name.
        /// </summary>
        /// <value>The database name key.</value>
        protected abstract string DatabaseNameKey { get; }

        /// <summary>
        /// Gets the key for the flag determining if brand new database created.
        /// </summary>
        /// <value>The is new database key.</value>
        protected abstract string IsNewDatabaseKey { get; }

        /// <summary>
        /// Gets the key for the database pooling flag.
        /// </summary>
        /// <value>The database pooling key.</value>
        protected abstract string DatabasePoolingKey { get; }

        /// <summary>
        /// Gets the key for the min pool size.
        /// </summary>
        /// <value>The database min pool size key.</value>
        protected abstract string DatabaseMinPoolSizeKey { get; }

        /// <summary>
        /// Gets the key for the maximum pool size.
        /// </summary>
        /// <value>The database max pool size key.</value>
        protected abstract string DatabaseMaxPoolSizeKey { get; }

        /// <summary>
        /// Gets the default min pool size.
        /// </summary>
        /// <value>The default min pool size.</value>
        protected int DefaultDatabaseMinPoolSize { get; }

        #endregion


        #region DbParameters
        /// <summary>
        /// Gets or sets the database provider.
        /// </summary>
        public DbProviderType DatabaseProvider
        {
            // Parsing ignores case because the setter stores the lowercase member name: a provider
            // set as SqlServer is stored as "sqlserver". An empty or unknown value makes
            // Enum.Parse throw, so the constructor writes a parsable value first.
            get => (DbProviderType)Enum.Parse(typeof(DbProviderType), engine.ReadStringSafe(DatabaseProviderKey, ""), true);
            set => engine.StringVariables[DatabaseProviderKey] = value.ToString("G").ToLowerInvariant();
        }

        /// <summary>
        /// Gets or sets the database port.
        /// </summary>
        public ushort DatabasePort
        {
            // The port is resolved in this order: the explicit port variable, then the text after
            // the first ':' in the instance address, then DefaultDataBasePort. For example
            // "dbhost:5433" gives 5433, while "dbhost" or "dbhost:70000" (outside the ushort
            // range) gives the default 5432.
            get
            {
                string portStr = engine.ReadStringSafe(DataBasePortKey, "");
                if (!ushort.TryParse(portStr, out ushort port))
                {
                    // try to parse port from database instance address
                    portStr = engine.ReadStringSafe(DatabaseInstanceKey, "").Split(':').Skip(1).FirstOrDefault();
                }
                if (!ushort.TryParse(portStr, out port))
                {
                    port = DefaultDataBasePort; // set default port
                }
                return port;
            }
            set => engine.StringVariables[DataBasePortKey] = value.ToString();
        }

        /// <summary>
        /// Gets the default database port.
        /// </summary>
        /// <value>The default data base port.</value>
        protected virtual ushort DefaultDataBasePort { get; } = 5432;

        /// <summary>
        /// Gets or sets a value indicating whether untrusted server certificate
        /// can be used.
        /// </summary>
        public bool TrustServerCertificate
        {
            // A missing value counts as trusted. Any text other than "1" reads as false.
            get => engine.ReadStringSafe(DatabaseTrustServerCertificateKey, "1") == "1";
            set => engine.StringVariables[DatabaseTrustServerCertificateKey] = value ? "1" : "0";
        }

        /// <summary>
        /// Gets or sets the database authentication type.
        /// </summary>
        public DbAuthType DatabaseAuthType
        {
            // Unlike DatabaseProvider, this parse is case-sensitive, so the stored text must match
            // a DbAuthType name exactly. The setter and the constructor both write the canonical
            // name. An empty value throws.
            get => (DbAuthType)Enum.Parse(typeof(DbAuthType), engine.ReadStringSafe(DatabaseAuthTypeKey, ""));
            set => engine.StringVariables[DatabaseAuthTypeKey] = value.ToString();
        }

        /// <summary>
        /// Gets or sets a value indicating whether database pooling
        /// should be used.
        /// </summary>
        public bool DatabasePooling
        {
            // Only "1" reads as true. An unset variable falls back to DefaultDatabasePooling.
            get => engine.ReadStringSafe(DatabasePoolingKey, DefaultDatabasePooling ? "1" : "0") == "1";
            set => engine.StringVariables[DatabasePoolingKey] = value ? "1" : "0";
        }

        /// <summary>
        /// Gets the default database pooling.
        /// </summary>
        /// <value>The default database pooling.</value>
        protected bool DefaultDatabasePooling { get; } = true;

        /// <summary>
        /// Gets or sets the minimum pool size.
        /// </summary>
        public int DatabaseMinPoolSize
        {
            get
            {
                // Empty or non-integer text yields DefaultDatabaseMinPoolSize. Reading never
                // rewrites the stored text.
                if (!int.TryParse(engine.ReadStringSafe(DatabaseMinPoolSizeKey, ""), out int res))
                {
                    res = DefaultDatabaseMinPoolSize;
                }
                return res;
            }
            set => engine.StringVariables[DatabaseMinPoolSizeKey] = value.ToString();
        }

        /// <summary>
        /// Gets or sets the maximum pool size.
        /// </summary>
        public int DatabaseMaxPoolSize
        {
            get
            {
                // This uses the same fallback rule as the minimum, so "abc" reads as 100.
                if (!int.TryParse(engine.ReadStringSafe(DatabaseMaxPoolSizeKey, ""), out int res))
                {
                    res = DefaultDatabaseMaxPoolSize;
                }
                return res;
            }
            set => engine.StringVariables[DatabaseMaxPoolSizeKey] = value.ToString();
        }

        /// <summary>
        /// Gets the default max pool size.
        /// </summary>
        /// <value>The default max pool size.</value>
        protected int DefaultDatabaseMaxPoolSize { get; } = 100;

        /// <summary>
        /// Gets or sets database authentication user name.
        /// </summary>
        public string DatabaseAuthUserName
        {
            get => engine.ReadStringSafe(DatabaseAuthUserNameKey, "");
            set => engine.StringVariables[DatabaseAuthUserNameKey] = value;
        }

        /// <summary>
        /// Gets or sets the database authentication user password.
        /// </summary>
        public string DatabaseAuthUserPassword
        {
            get => engine.ReadStringSafe(DatabaseAuthUserPasswordKey, "");
            set => engine.StringVariables[DatabaseAuthUserPasswordKey] = value;
        }

        /// <summary>
        /// Gets or sets the connection string.
        /// </summary>
        public string ConnectionString
        {
            get => engine.ReadStringSafe(ConnectionStringKey, "");
            set => engine.StringVariables[ConnectionStringKey] = value;
        }

        /// <summary>
        /// Gets or sets the database instance.
        /// </summary>
        public string DatabaseInstance
        {
            get => engine.ReadStringSafe(DatabaseInstanceKey, "");
            set => engine.StringVariables[DatabaseInstanceKey] = value;
        }

        /// <summary>
        /// Gets or sets the database name.
        /// </summary>
        public string DatabaseName
        {
            get => engine.ReadStringSafe(DatabaseNameKey, "");
            set => engine.StringVariables[DatabaseNameKey] = value;
        }

        /// <summary>
        /// Gets or sets a value indicating whether to
        /// use existing database or [to] create new one.
        /// </summary>
        public bool IsNewDatabase
        {
            // An unset value, or any value other than "1", reads as false.
            get => engine.ReadStringSafe(IsNewDatabaseKey, "") == "1";
            set => engine.StringVariables[IsNewDatabaseKey] = value ? "1" : "0";
        }

        /// <summary>
        /// Determines that database is already configured
        /// and hidden.
        /// </summary>
        public bool IsDatabaseAlreadyConfigured { get; set; }

        /// <summary>
        /// Gets or sets the database host.
        /// </summary>
        public string DatabaseHost { get; set; }
        #endregion

        /// <summary>
        /// Gets the installation parameters.
        /// </summary>
        /// <returns>IList of installation parameters.</returns>
        public override IEnumerable<InstallationParameter> GetInstallationParameters()
        {
            // Works on a copy of the base list, so the base entries come first and the database
            // entries follow them.
            var list = base.GetInstallationParameters().ToList();
            // Provider and database name are listed only for configurable modules. Reading
            // DatabaseProvider here relies on the constructor having stored a parsable provider.
            if (IsConfigurable)
            {
                list.Add(new InstallationParameter(1, Strings.Str_Provider, DatabaseProvider));
                list.Add(new InstallationParameter(1, Strings.Str_Database, DatabaseName));
            }
            return list;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="BaseModelWithAccountWebPortDb"/> class.
        /// </summary>
        /// <param name="engine">The engine.</param>
        public BaseModelWithAccountWebPortDb(IEngineProxy engine)
          : base(engine)
        {
            // Some initialization: because parameters are initialized empty
            // so try to setup them to some reasonable values

            string strPort = engine.ReadStringSafe(DataBasePortKey, "");
            // This constructor reads the abstract key properties before the derived constructor
            // body runs, so those overrides must not depend on derived instance state. A blank
            // port takes the text after ':' in the instance address, so "dbhost:5433" stores
            // "5433".
            if (string.IsNullOrWhiteSpace(strPort))
            {
                // try to parse port from database instance address
                strPort = engine.ReadStringSafe(DatabaseInstanceKey, "").Split(':').Skip(1).FirstOrDefault();
                if (string.IsNullOrWhiteSpace(strPort))
                {
                    // If neither place has a port, null is written instead of blank text. The
                    // candidate is not checked to be numeric here; the getter rejects non-numeric
                    // text.
                    strPort = null;
                }
            }
            engine.StringVariables[DataBasePortKey] = strPort;

            string str = engine.ReadStringSafe(DatabaseTrustServerCertificateKey, "");
            // A blank value defaults to trusted ("1"), the same default the getter uses.
            if (string.IsNullOrWhiteSpace(str))
            {
                str = "1";
            }
            engine.StringVariables[DatabaseTrustServerCertificateKey] = str;

            // Writes the current name back so the variable is always set, with "" passed as the
            // fallback.
            DatabaseName = engine.ReadStringSafe(DatabaseNameKey, "");
            // Normalizes the flag to "1" or "0"; anything but "1" becomes "0".
            IsNewDatabase = engine.ReadStringSafe(IsNewDatabaseKey, "") == "1";

            str = engine.ReadStringSafe(DatabaseProviderKey, "");
            // The parse ignores case and falls back to SqlServer. The setter then stores the
            // lowercase name, so "SQLSERVER" becomes "sqlserver".
            DatabaseProvider = Enum.TryParse(str, true, out DbProviderType provider) ? provider : DbProviderType.SqlServer;

            str = engine.ReadStringSafe(DatabaseAuthTypeKey, "");
            // Falls back to Integrated. Writing through the setter stores the exact-case name that
            // the case-sensitive getter needs, so "integrated" is stored as "Integrated".
            DatabaseAuthType = Enum.TryParse(str, true, out DbAuthType authType) ? authType : DbAuthType.Integrated;

            str = engine.ReadStringSafe(DatabasePoolingKey, "");
            // Only an exact "0" or "1" is kept. Text such as "true", or a blank value, is replaced
            // by the default "1".
            if (str != "0" && str != "1")
            {
                str = DefaultDatabasePooling ? "1" : "0";
            }
            engine.StringVariables[DatabasePoolingKey] = str;

            string strSize = engine.ReadStringSafe(DatabaseMinPoolSizeKey, "");
            // Text that int.TryParse accepts is kept exactly as written. Only unparsable text is
            // replaced with the default.
            if (!int.TryParse(strSize, out int size))
            {
                size = DefaultDatabaseMinPoolSize;
                strSize = size.ToString();
            }
            engine.StringVariables[DatabaseMinPoolSizeKey] = strSize;

            strSize = engine.ReadStringSafe(DatabaseMaxPoolSizeKey, "");
            // The maximum follows the same rule, so "abc" or a blank value becomes "100".
            if (!int.TryParse(strSize, out size))
            {
                size = DefaultDatabaseMaxPoolSize;
                strSize = size.ToString();
            }
            engine.StringVariables[DatabaseMaxPoolSizeKey] = strSize;
        }
    }
}
