/*
 * Declares the abstractions this library uses over the WiX bootstrapper: command data, engine
 * access and typed variable stores, plus enums for database provider and authentication mode.
 * ConfigHelper and EngineProxyExtention read, write and log only through IEngineProxy and
 * IVariables.
 */
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;

namespace Lanlafen.DORSANEX.Setup.MBALibrary
{
    public interface ICommandProxy
    {
        Display Display { get; }
        LaunchAction Action { get; }
    }

    public enum DbProviderType
    {
        SqlServer,
        PostgreSQL
    }

    public enum DbAuthType
    {
        Integrated,
        ServerSide
    }

    public interface IEngineLogger
    {
        void Log(LogLevel error, string v);
    }

    public interface IEngineProxy : IEngineLogger
    {
        IVariables<string> StringVariables { get; }
        IVariables<long> NumericVariables { get; }
        void Apply(System.IntPtr intPtr);
        void Plan(LaunchAction action);
    }

    public interface IVariables<T>
    {
        /// <summary>
        /// Contains lets callers test for a name without depending on what the indexer does when
        /// the name is missing.
        /// </summary>
        T this[string name] { get; set; }
        bool Contains(string name);
    }
}
