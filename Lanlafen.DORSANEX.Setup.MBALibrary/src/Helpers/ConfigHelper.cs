/*
 * Saves installer variable values to an XML file under the machine-wide common application data
 * folder, wrapped in an XorStream, and restores them into the bootstrapper engine. LoadConfig
 * tries the main file and then the backup. Each successful read passes the values through
 * ConfigPatcher, writes them into the engine's string variables and records them in a static
 * snapshot that StringVariablesIsChanged compares against. SaveConfig first copies the existing
 * file to the backup, then writes the output of ToXml: one element per module, with one attribute
 * per variable.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;
using Lanlafen.DORSANEX.Setup.MBALibrary.Common;
using Lanlafen.Aldelin.Host.DORSANEX.Services.InitializedDataServices.Initializers;

namespace Lanlafen.DORSANEX.Setup.MBALibrary.Helpers
{
    public static class ConfigHelper
    {
        /// <summary>
        /// Holds the values as last read from the file and is shared by all calls for the life of
        /// the process.
        /// </summary>
        static readonly Dictionary<string, string> StringVariablesInXml = new Dictionary<string, string>();

        /// <summary>
        /// Returns true at the first name whose engine value differs from its loaded value. Every
        /// name must already be in the snapshot, because the dictionary indexer throws for a
        /// missing key.
        /// </summary>
        internal static bool StringVariablesIsChanged(string[] variableNames, IEngineProxy engine)
        {
            foreach (var variable in variableNames)
            {
                if (StringVariablesInXml[variable] != engine.StringVariables[variable])
                {
                    return true;
                }
            }

            return false;
        }

        internal static bool LoadConfig(IEngineProxy engine)
        {
            try
            {
                engine.Log(LogLevel.Verbose, "Try load config");

                // Because || short-circuits, the backup is read only when the main file is missing
                // or fails to load.
                return ReadFromFile(engine, GetConfigFilePath()) || ReadFromFile(engine, GetConfigBackupFilePath());
            }
            catch (Exception e)
            {
                engine.Log(LogLevel.Error, string.Format("Failed to load configuration: {0}", e));

                return false;
            }
        }


        private static bool ReadFromFile(IEngineProxy engine, string filePath)
        {
            try
            {
                engine.Log(LogLevel.Verbose, "Try load config from: " + filePath);

                var configFile = new FileInfo(filePath);

                if (!configFile.Exists)
                {
                    engine.Log(LogLevel.Error, "Config file not found.");
                    return false;
                }

                // FileShare.ReadWrite lets the read go ahead while another handle has the file
                // open for writing. SaveConfig builds its XorStream from the same key string, so
                // keep the two strings identical.
                using (var fileStream = configFile.Open(FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                using (var xorStream = new XorStream(fileStream, Encoding.UTF8.GetBytes("Strings.Str_Are_You_Sure_To_Cancel_Installation")))
                {
                    var doc = XDocument.Load(xorStream);
                    var properties = new Dictionary<string, string>();

                    // Element names are ignored and the attributes of all modules merge into one
                    // flat map. If an attribute name appears in two modules, Add throws and the
                    // whole read returns false.
                    foreach (var elem in doc.Root.Elements())
                    {
                        foreach (var attr in elem.Attributes())
                        {
                            var key = attr.Name.LocalName;
                            properties.Add(key, attr.Value);
                        }
                    }
                    // The dictionary goes to ConfigPatcher before the loop, so any changes it
                    // makes are what the engine and the snapshot receive.
                    new ConfigPatcher(engine).Patch(properties);
                    foreach (var kv in properties)
                    {
                        engine.StringVariables[kv.Key] = kv.Value;
                        // Add throws if a key is already in the snapshot. The catch below then
                        // turns that into a false result.
                        StringVariablesInXml.Add(kv.Key, kv.Value);
                    }
                }

                return true;
            }
            catch
            {
                // Every failure here, such as bad XML, a missing root or a duplicate key, becomes
                // false, which lets LoadConfig fall back to the backup file.
                return false;
            }
        }

        /// <summary>
        /// Never throws. Each stage logs its own exception and the method carries on, so a failed
        /// backup or delete still leads to an attempt to write.
        /// </summary>
        internal static void SaveConfig(Model model)
        {
            try
            {
                var configFile = new FileInfo(GetConfigFilePath());
                if (!configFile.Directory.Exists)
                    configFile.Directory.Create();
                if (configFile.Exists)
                {
                    var backupPath = GetConfigBackupFilePath();
                    try
                    {
                        // Overwrites any earlier backup, so the backup holds the file as it was
                        // before the most recent save.
                        configFile.CopyTo(backupPath, true);
                    }
                    catch (Exception exc)
                    {
                        model.Engine.Log(LogLevel.Error, string.Format("Failed to backup installation config file: {0}", exc));
                    }

                    try
                    {
                        // OpenWrite does not truncate an existing file, so deleting first keeps
                        // shorter new output from leaving old trailing bytes.
                        configFile.Delete();
                    }
                    catch (Exception exc)
                    {
                        model.Engine.Log(LogLevel.Error, string.Format("Failed to remove installation config file: {0}", exc));
                    }
                }

                try
                {
                    var xml = model.ToXml();
                    model.Engine.Log(LogLevel.Verbose, "Saving installation config file to " + configFile.FullName);
                    using (
                        var fileStream = configFile.OpenWrite())
                    using (var xorStream = new XorStream(fileStream, Encoding.UTF8.GetBytes("Strings.Str_Are_You_Sure_To_Cancel_Installation")))
                    {
                        xml.Save(xorStream);
                        xorStream.Flush();
                        xorStream.Close();
                    }
                }
                catch (Exception exc)
                {
                    model.Engine.Log(LogLevel.Error, string.Format("Failed to save installation config: {0}", exc));
                }

                // This line is reached even when the inner write failed, because that exception
                // was only logged.
                model.Engine.Log(LogLevel.Verbose, "Succefully saved installation config.");
            }
            catch (Exception exc)
            {
                model.Engine.Log(LogLevel.Error, string.Format("Failed to save installation config: {0}", exc));
            }
        }

        private static string GetConfigFilePath()
        {
            // Because the path sits in the common application data folder, every user on the
            // machine shares the same file.
            return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), @"X-tensive\Install.Config");
        }

        private static string GetConfigBackupFilePath()
        {
            return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), @"X-tensive\Install.Config.backup");
        }

        /// <summary>
        /// The root holds one child per module, named by its ModuleType, and each child carries one
        /// attribute per variable name. Installation is written through the overload that takes a
        /// PackageType and a name list. Every variable name must be a valid XML name, or the
        /// XAttribute constructor throws.
        /// </summary>
        public static XDocument ToXml(this Model model)
        {
            return new XDocument(
                new XElement(
                    @"InstallConfig",
                    BuildModuleSettingsElement(model.Host, model.Engine),
                    BuildModuleSettingsElement(model.Server, model.Engine),
                    BuildModuleSettingsElement(model.Vnc, model.Engine),
                    BuildModuleSettingsElement(model.Audit, model.Engine),
                    BuildModuleSettingsElement(model.Kpi, model.Engine),
                    BuildModuleSettingsElement(model.Messenger, model.Engine),
                    BuildModuleSettingsElement(model.ToolManagement, model.Engine),
                    BuildModuleSettingsElement(PackageType.Installation, model.Installation.VariableNames, model.Engine)
                ));
        }

        private static XElement BuildModuleSettingsElement(IModel model, IEngineProxy engine)
        {
            var attributes = model.VariableNames.Select(variable => new XAttribute(variable, engine.ReadStringSafe(variable))).ToList();

            return new XElement(model.ModuleType.ToString(), attributes);
        }

        /// <summary>
        /// Does the same as the IModel overload for callers that supply an explicit PackageType and
        /// name list.
        /// </summary>
        private static XElement BuildModuleSettingsElement(PackageType module, string[] variables, IEngineProxy engine)
        {
            var attributes = variables.Select(variable => new XAttribute(variable, engine.ReadStringSafe(variable))).ToList();

            return new XElement(module.ToString(), attributes);
        }
    }
}
