/*
 * Defines the view-model contracts for installable modules, layered from a plain module up to ones
 * that add a service account, web ports and database settings. Each interface extends the previous
 * one and adds only properties. ConfigHelper uses ModuleType as the XML element name and
 * VariableNames as the attribute list when saving. Because every contract extends
 * INotifyPropertyChanged, implementers raise change notifications that the WPF views can bind to.
 */
using System.ComponentModel;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;

namespace Lanlafen.DORSANEX.Setup.MBALibrary
{
    public interface IModel : INotifyPropertyChanged
    {
        string ModuleId { get; }
        string ShortName { get; }
        string PackageStateDescription { get; }
        PackageType ModuleType { get; }
        PackageState State { get; set; }
        System.Version InstalledVersion { get; set; }
        bool IsInstalled { get; }
        long Action { get; set; }
        long ActionsMaskByLaunchMode { get; set; }
        bool IsRemovable { get; }
        bool IsSkippable { get; }
        bool IsInstallable { get; }
        bool IsUpdatable { get; }
        bool IsModifiable { get; }
        string NameFontStyle { get; }
        bool IsConfigurable { get; }
        string InstallFolder { get; set; }
        /// <summary>
        /// Lists the engine string variables that are saved for this module. ConfigHelper turns
        /// each one into an XML attribute, so each must be a valid XML name.
        /// </summary>
        string[] VariableNames { get; }
        void RaiseConfigurationUploaded();
    }

    public interface IModelWithAccount : IModel, INotifyPropertyChanged
    {
        string UserNameFull { get; set; }
        string UserPassword { get; set; }
        bool IsLocalSystem { get; set; }
    }

    public interface IModelWithAccountWebPort : IModelWithAccount
    {
        ushort DefaultWebPort { get; }
        ushort WebPort { get; set; }
        ushort UpgradeWebPort { get; set; }
    }

    public interface IModelWithAccountWebPortDb : IModelWithAccountWebPort
    {
        string ConnectionString { get; set; }
        DbProviderType DatabaseProvider { get; set; }
        string DatabaseInstance { get; set; }
        string DatabaseHost { get; set; }
        string DatabaseName { get; set; }
        ushort DatabasePort { get; set; }
        bool TrustServerCertificate { get; set; }
        DbAuthType DatabaseAuthType { get; set; }
        bool DatabasePooling { get; set; }
        int DatabaseMinPoolSize { get; set; }
        int DatabaseMaxPoolSize { get; set; }
        string DatabaseAuthUserPassword { get; set; }
        string DatabaseAuthUserName { get; set; }
        bool IsNewDatabase { get; set; }
        bool IsDatabaseAlreadyConfigured { get; set; }
    }
}
