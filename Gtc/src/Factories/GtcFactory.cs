using Gtc.Models;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Gtc.Factories
{
    /// <summary>
    /// Builds the built-in GTC catalogue once: a root, the main tool families under it and a few
    /// sub classes, with properties linked to ISO 13399 through their PLIB codes. The GTC generic
    /// hierarchy data itself is not in the tree, so this is the short list the service starts with.
    /// </summary>
    internal static class GtcFactory
    {
        private const string GenericVersionName = "built-in";

        public static List<GtcClass> Classes { get; }

        public static List<GtcProperty> Properties { get; }

        static GtcFactory()
        {
            // A blank MainClass belongs to the root and so applies to every class.
            Properties = new List<GtcProperty>
            {
                Property("", "71CED03C97AAB", "WT", "weight of item"),
                Property("", "71D078EB7C086", "OAL", "overall length"),
                Property("MIL", "71DCD39338974", "LF", "functional length"),
                Property("HOL", "71DCD39338974", "LF", "functional length"),
                Property("TRN", "71CF29994E737", "HF", "functional height"),
                Property("TRN-EXT", "71CF29883E014", "H", "shank height"),
                Property("TRN-EXT", "71CF298751FCF", "B", "shank width"),
                Property("TRN-EXT", "71CF298870946", "LS", "shank length"),
                Property("MIL-SEM", "71CF29862B277", "DMM", "shank diameter"),
                Property("MIL-SEM", "71D07576C0558", "APMX", "depth of cut maximum"),
                Property("MIL-SEM", "71CEAEBF8A68E", "NT", "tooth count"),
                Property("HOL-SDR", "71CF29862B277", "DMM", "shank diameter"),
                Property("HOL-SDR", "71DCCC4FEF366", "SIG", "point angle"),
                Property("HOL-RMR", "71CF29862B277", "DMM", "shank diameter"),
                Property("HOL-RMR", "71CEAEBF8A68E", "NT", "tooth count"),
                Property("THR-TAP", "71CEAEC08D4B0", "TP", "thread pitch"),
                Property("THR-TAP", "71CF29862B277", "DMM", "shank diameter"),
                Property("CIT-TRI", "71CE7A96D9F7D", "IC", "inscribed circle diameter"),
                Property("CIT-TRI", "71CE7A9F5308C", "S", "insert thickness"),
                Property("CIT-TRI", "71DD6C8ACA503", "RE", "corner radius"),
            };

            var root = Class("GTC", "GTC", null, GtcClassType.Root, false);
            var turning = Class("TRN", "Turning tools", root, GtcClassType.Base, false);
            var milling = Class("MIL", "Milling tools", root, GtcClassType.Base, false);
            var holemaking = Class("HOL", "Holemaking tools", root, GtcClassType.Base, false);
            var threading = Class("THR", "Threading tools", root, GtcClassType.Base, false);
            var cuttingItems = Class("CIT", "Cutting items", root, GtcClassType.Base, false);
            var toolingSystems = Class("TLS", "Tooling systems", root, GtcClassType.Base, true);

            Classes = new List<GtcClass>
            {
                root, turning, milling, holemaking, threading, cuttingItems, toolingSystems,
                Class("TRN-EXT", "External turning tool holders", turning, GtcClassType.Sub, true),
                Class("MIL-SEM", "Solid end mills", milling, GtcClassType.Sub, true),
                Class("HOL-SDR", "Solid drills", holemaking, GtcClassType.Sub, true),
                Class("HOL-RMR", "Reamers", holemaking, GtcClassType.Sub, true),
                Class("THR-TAP", "Taps", threading, GtcClassType.Sub, true),
                Class("CIT-TRI", "Turning inserts", cuttingItems, GtcClassType.Sub, true),
            };
        }

        private static GtcClass Class(string id, string name, GtcClass parent, GtcClassType classType, bool productsAllow)
        {
            var mainClass = parent == null ? "" : id;
            return new GtcClass
            {
                VendorId = id,
                VendorParent = parent,
                VendorNodeName = name,
                VendorPreferredName = name,
                ClassType = classType,
                ProductsAllow = productsAllow,
                Properties = Properties.Where(x => x.MainClass == mainClass).ToArray(),
            };
        }

        private static GtcProperty Property(string mainClass, string plibPropertyCode, string symbol, string name) => new GtcProperty
        {
            GtcGenericVersionName = GenericVersionName,
            MainClass = mainClass,
            PlibPropertyCode = plibPropertyCode,
            PropertySymbol = symbol,
            PropertyName = name,
        };
    }
}
