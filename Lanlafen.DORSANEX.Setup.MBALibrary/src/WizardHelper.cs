/*
 * Looks up SQL Server instance names. If the lookup throws, the exception's message and stack
 * trace are traced as an error and an empty sequence is returned, so callers get an empty list
 * instead of the exception.
 */
using System;
using System.Diagnostics;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace Lanlafen.DORSANEX.Setup.MBALibrary
{
    public static class WizardHelper
    {
        public static IEnumerable<string> GetSqlServerInstances()
        {
            try {
                Trace.Write("Starting search sql server instances");
                return SqlServerInstanceService.GetInstances();
            }
            catch (Exception ex) {
                Trace.TraceError(@"An error occured while searching sql server instances. Details: {0}", ex.Message + Environment.NewLine + ex.StackTrace);
                return Enumerable.Empty<string>();
            }
        }
    }
}
