/*
 * Merges the BSU properties and classes of four item groups (assembly, adaptive, tool, cutting)
 * into dictionaries keyed by BSU code. It then offers lookups by code, property lists inherited
 * along base classes, and localized strings with a fallback.
 */
using DORSANEX.ISO13399;
using DORSANEX.ISO13399.BSU;
using DORSANEX.ISO13399.Common;
using System.Collections.Generic;
using System.Linq;

namespace DORSANEX.ToolManagement.Core.Services
{
    public class IsoProvider
    {
        private readonly Dictionary<string, BSU_Property> propertyDictionary;
        private readonly Dictionary<string, BSU_Class> classesDictionary;
        /// <summary>
        /// This field initializer runs before the constructor body, which enumerates the lazy
        /// sequence to build propertyDictionary.
        /// </summary>
        private readonly IEnumerable<BSU_Property> allProperties = AssemblyItems.Properties
                                                                            .Concat(AdaptiveItems.Properties)
                                                                            .Concat(ToolItems.Properties)
                                                                            .Concat(CuttingItems.Properties);

        public IReadOnlyCollection<BSU_Class> AllClasses { get; }

        public BSU_Class? GetClass(string isoClass)
        {
            // A null code returns null here because a dictionary lookup with a null key throws.
            if (isoClass == null)
                return null;
            return classesDictionary.GetValueOrDefault(isoClass);
        }

        public BSU_Property? GetProperty(string isoPropertyCode)
        {
            if (isoPropertyCode == null)
                return null;
            return propertyDictionary.GetValueOrDefault(isoPropertyCode);
        }

        /// <summary>
        /// Walks the BaseClass chain from the class to its root, skipping classes whose Properties
        /// is null; an unknown or null code yields nothing.
        /// </summary>
        public IEnumerable<BSU_Property> GetProperties(string isoClass)
        {
            var cls = GetClass(isoClass);
            while (cls != null)
            {
                if (cls.Properties != null)
                    foreach (var prop in cls.Properties)
                    {
                        yield return prop;
                    }

                cls = cls.BaseClass;
            }
        }

        /// <summary>
        /// Returns the value of the first localization whose locale matches case-insensitively, so
        /// "de-de" matches "DE-DE". With no localizations, no match or a null matched value, the
        /// default Value is returned.
        /// </summary>
        public string GetLocalizedString(LocalizableString localizableString, string locale)
        {
            return localizableString.Localizations?
                                    .FirstOrDefault(x => x.Locale.Equals(locale, System.StringComparison.InvariantCultureIgnoreCase))?.Value
                    ?? localizableString.Value;
        }

        public IsoProvider()
        {
            // When several groups define the same BSU, the first one wins in the order assembly,
            // adaptive, tool, cutting.
            propertyDictionary = allProperties
                                   .GroupBy(x => x.BSU)
                                   .Select(x => x.First())
                                   .ToDictionary(x => x.BSU, x => x);

            AllClasses = AssemblyItems.Classes
                                   .Concat(AdaptiveItems.Classes)
                                   .Concat(ToolItems.Classes)
                                   .Concat(CuttingItems.Classes)
                                   .ToArray();

            // Unlike properties, classes are not deduplicated, so a BSU shared by two classes
            // makes the constructor throw.
            classesDictionary = AllClasses.ToDictionary(c => c.BSU, c => c);
        }
    }
}
