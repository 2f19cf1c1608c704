/*
 * Adds exception-swallowing readers for bootstrapper engine variables. Each returns the caller's
 * default in place of throwing. ConfigHelper.ToXml relies on this so that a variable that cannot
 * be read is saved as an empty attribute.
 */
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;

namespace Lanlafen.DORSANEX.Setup.MBALibrary.Common
{
    public static class EngineProxyExtention
    {
        /// <summary>
        /// Any exception from the indexer yields defaultValue, so callers cannot tell an unset
        /// variable from a failed read.
        /// </summary>
        public static string ReadStringSafe(this IEngineProxy engine, string variableName, string defaultValue = "")
        {
            try
            {
                return engine.StringVariables[variableName];
            }
            catch
            {
                return defaultValue;
            }
        }

        public static long ReadNumberSafe(this IEngineProxy engine, string variableName, long defaultValue = 0)
        {
            try
            {
                return engine.NumericVariables[variableName];
            }
            catch
            {
                return defaultValue;
            }
        }
    }
}
