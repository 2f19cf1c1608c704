/*
 * Defines the XML shapes for an indicator: attributes for name, state, device number and class,
 * and storage limits, plus arrays of name parameters and per-culture names. The constructor taking
 * an Indicator fills these and gathers one name entry per supported language. The parameterless
 * constructors let XmlSerializer create instances.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml.Serialization;
using DORSANEX.Core.Localization;
using Lanlafen.DORSANEX.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    [XmlRoot("indicator")]
    public class XmlIndicator
    {
        [XmlAttribute("name")] public string Name { get; set; }
        [XmlAttribute("stateName")] public string StateName { get; set; }
        [XmlAttribute("stateField")] public string StateField { get; set; }
        [XmlAttribute("number")] public int Number { get; set; }
        [XmlAttribute("class")] public DriverDeviceClass Class { get; set; }
        [XmlAttribute("memoryStoreCountLimit")] public int MemoryStoreCountLimit { get; set; }
        /// <summary>
        /// XmlSerializer cannot write a nullable value as an attribute, so the string property
        /// below carries this value.
        /// </summary>
        [XmlIgnore] public long? FileStoreDaysLimit { get; set; }

        [XmlAttribute("fileStoreDaysLimit")]
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public string FileStoreDaysLimitXmlAttribute
        {
            get
            {
                // The value is formatted with the invariant culture. A null value yields a null
                // string, and the attribute is left out.
                return FileStoreDaysLimit?.ToString(System.Globalization.CultureInfo.InvariantCulture);
            }
            set
            {
                // An empty or whitespace value becomes null. Otherwise the value is parsed
                // invariantly, for example "30" gives 30, and text that is not a number throws.
                FileStoreDaysLimit = string.IsNullOrWhiteSpace(value)
                    ? (long?) null
                    : long.Parse(value, System.Globalization.CultureInfo.InvariantCulture);
            }
        }

        [XmlArray("nameParameters")]
        [XmlArrayItem(typeof(XmlIndicatorNameParameter), ElementName = "nameParameter")]
        public XmlIndicatorNameParameter[] NameParameters { get; set; }
        [XmlAttribute("valueRangeName")] public string ValueRangeName { get; set; }
        [XmlArray("names")]
        [XmlArrayItem(typeof(XmlIndicatorName), ElementName = "name")]
        public XmlIndicatorName[] Names { get; set; }

        public XmlIndicator(Indicator indicator)
        {
            Name = indicator.Name;
            // The indicator's number is taken from its device's Identifier.
            Number = indicator.Device.Identifier;
            Class = indicator.Device.Class;
            StateName = indicator.StateName;
            StateField = indicator.StateField;
            MemoryStoreCountLimit = indicator.MemoryStoreCountLimit;
            FileStoreDaysLimit = indicator.FileStoreDaysLimit;
            var names = new List<XmlIndicatorName>();
            // The callback runs once per supported language. Each XmlIndicatorName reads the
            // indicator's Name and the current culture at that moment. NameParameters and
            // ValueRangeName are left unset.
            LocalizationManager.ExecuteForSupportedLanguages(() => names.Add(new XmlIndicatorName(indicator)));
            Names = names.ToArray();
        }

        public XmlIndicator()
        {
        }
    }
    
    [XmlRoot("indicator")]
    public class XmlIndicatorName
    {
        [XmlAttribute("value")] public string Value { get; set; }
        [XmlAttribute("culture")] public string Culture { get; set; }
        public XmlIndicatorName(Indicator indicator)
        {
            Value = indicator.Name;
            // The culture is read from LocalizationManager as each entry is built.
            Culture = LocalizationManager.CurrentCulture.Name;
        }

        public XmlIndicatorName()
        {
        }
    }

    [XmlRoot("nameParameter")]
    public class XmlIndicatorNameParameter
    {
        [XmlAttribute("value")]
        public string Value { get; set; }
    }
}
