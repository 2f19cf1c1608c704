/*
 * Shared base for preset managers. Derived constructors must fill defaultPresets, keyed by preset
 * name, before GetDefaultPresetNames or either CreateDefaultPresets overload is used. This class
 * lists the stored names and the default names.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DORSANEX.Core.Contracts;
using Lanlafen.Orm;

namespace DORSANEX.ToolManagement.Domain
{
    public abstract class PresetManagerBase<T, V> : IPresetManager where T : Entity, IIdContainer, IPreset
    {
        protected readonly Session session;
        protected Dictionary<string, V[]> defaultPresets;

        public abstract void CreateDefaultPresets(string[] existedPresetNames);

        protected PresetManagerBase(Session session) => this.session = session;

        public string[] GetExistingPresetNames()
        {
            return Query.All<T>().Select(x => x.Name).ToArray();
        }

        public IEnumerable<string> GetDefaultPresetNames() => defaultPresets.Keys;

        /// <summary>
        /// An empty array excludes no name, so every default preset is created no matter what is
        /// already stored.
        /// </summary>
        public void CreateDefaultPresets() => CreateDefaultPresets(Array.Empty<string>());
    }
}
