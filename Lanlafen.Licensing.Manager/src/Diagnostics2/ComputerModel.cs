/*
 * Stores a machine name on a model built on ModelBase, and separately reads the current computer's
 * name from the environment.
 */
using System;
using System.Runtime.CompilerServices;
using Models;

namespace Diagnostics2
{
    public partial class ComputerModel : ModelBase
    {
        private String machineName;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public String GetMachineName()
        {
            return machineName;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SetMachineName(String value)
        {
            machineName = value;
        }

        /// <summary>
        /// Returns Environment.MachineName as object, not the stored field, so callers must cast it
        /// to String.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetComputerName()
        {
            return Environment.MachineName;
        }
    }
}
