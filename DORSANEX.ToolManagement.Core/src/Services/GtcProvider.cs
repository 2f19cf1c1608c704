/*
 * Offers lookup by vendor id over the built-in GTC class list, and walks a class's VendorParent
 * chain to collect the properties it inherits.
 */
using Gtc.Models;
using System.Collections.Generic;
using System.Linq;

namespace DORSANEX.ToolManagement.Core.Services
{
    public class GtcProvider
    {
        private readonly Dictionary<string, GtcClass> gtcClassDictionary;

        public IReadOnlyCollection<GtcClass> AllClasses { get; } = Gtc.Gtc.Classes;
        public IReadOnlyCollection<GtcClass> BaseClasses { get; }

        public GtcClass? GetClass(string gtcClass)
        {
            return gtcClassDictionary.GetValueOrDefault(gtcClass);
        }

        /// <summary>
        /// Lazily yields the class's own properties first, then each ancestor's up to the root; an
        /// unknown id yields nothing.
        /// </summary>
        public IEnumerable<GtcProperty> GetProperties(string gtcClass)
        {
            var cls = GetClass(gtcClass);
            while (cls != null)
            {
                foreach (var prop in cls.Properties)
                {
                    yield return prop;
                }

                cls = cls.VendorParent;
            }
        }

        public GtcProvider()
        {
            // ToDictionary throws if two classes share a VendorId.
            gtcClassDictionary = Gtc.Gtc.Classes.ToDictionary(c => c.VendorId, c => c);

            // The root is the first class without a parent; BaseClasses are its direct children.
            var rootClass = Gtc.Gtc.Classes.First(x => x.VendorParent == null);
            BaseClasses = Gtc.Gtc.Classes.Where(x => x.VendorParent == rootClass).ToArray();
        }
    }
}
