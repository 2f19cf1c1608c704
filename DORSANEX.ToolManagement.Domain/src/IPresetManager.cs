/*
 * Internal contract for listing existing and default preset names and for creating the default
 * presets.
 */
using System.Collections.Generic;

namespace DORSANEX.ToolManagement.Domain
{
    internal interface IPresetManager
    {
        string[] GetExistingPresetNames();

        IEnumerable<string> GetDefaultPresetNames();

        void CreateDefaultPresets();

        void CreateDefaultPresets(string[] existedPresetNames);
    }
}
