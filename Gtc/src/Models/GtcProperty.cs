using System;
using System.Linq;

namespace Gtc.Models
{
    /// <summary>
    /// One imported spreadsheet row describing a property; every field is settable and none is
    /// validated here, so empty strings and nulls can reach consumers.
    /// </summary>
    public class GtcProperty
    {
        /// <summary>
        /// Rows belonging to a given PropertyType set will typically share the same GTC application ID and version
        /// The two should form a compound, unique key for a specific set of rows
        /// </summary>
        public string GtcGenericVersionName { get; set; }

        /// <summary>
        /// The date the spreadsheet was uploaded into the GTC system. 
        /// E6/E8 will ignore properties with outdated timestamps, as these could cause unwanted changes within the E6/E8 database 
        /// </summary>
        public DateTimeOffset GtcGenericVersionTimestamp { get; set; }

        // Rows belonging to a given PropertyType/GtcGenericVersion collection will typically share the same GTC applicationID 

        public string GtcApplicationId { get; set; }

        /// <summary>
        /// Combination of GtcGenericID and ApplicationID should be unique in the entire system, but not unique within
        /// the one PropertyType/GtcGenericVersion collection
        /// </summary>
        public string GtcGenericId { get; set; }

        /// <summary>
        /// Corresponds directly to a GTC Class in E6/E8. Blank MainClass implies all classes
        /// </summary>
        public string MainClass { get; set; }

        /// <summary>
        /// Corresponds directly to a Property Class in E6/E8
        /// </summary>
        public string PropertyClass { get; set; }

        /// <summary>
        /// Display name paired with the PropertyClass code above; nothing here keeps the two
        /// consistent.
        /// </summary>
        public string PropertyClassName { get; set; }

        /// <summary>
        /// Matches Property Code field either from the Standard PLIB or from custom dictionaries hierarchially added by the user
        /// </summary>
        public string PlibPropertyCode { get; set; }

        /// <summary>
        /// Symbol. Not really used in E6/E8, but may be useful in helping associate E6/E8 properties with external taxonomies
        /// </summary>
        public string PropertySymbol { get; set; }

        /// <summary>
        /// Name as visible in client spreadsheet. May well not be suitable for use in E6/E8
        /// </summary>
        public string PropertyName { get; set; }

        /// <summary>
        /// Kept as a string, so any ordering by index is textual, where "10" sorts before "9".
        /// </summary>
        public string PropertyIndex { get; set; }

        public string MainLocation { get; set; }

        public string ItemType { get; set; }

        public string TaxonomyApplication { get; set; }

        public string TaxonomyGeneric { get; set; }

        public string ClassTop { get; set; }


    }

    /// <summary>
    /// Class level in the hierarchy; Undefined is the default value of a GtcClassType that was
    /// never set.
    /// </summary>
    public enum GtcClassType
    {
        Undefined,
        Root,
        Base,
        Sub,
    }

}
