namespace DORSANEX.GtcPackage {
    using System.Xml.Serialization;


    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class PackageAssortmentItem {
        
        private string product_idField;
        
        private string gtc_generic_class_idField;
        
        private string gtc_vendor_class_idField;
        
        private System.DateTime p21_value_change_timestampField;
        
        private System.DateTime p21_structure_change_timestampField;
        
        private string p21_file_nameField;
        
        private string p21_file_urlField;
        
        private System.DateTime effectivity_active_start_dateField;
        
        private bool effectivity_active_start_dateFieldSpecified;
        
        private System.DateTime effectivity_active_end_dateField;
        
        private bool effectivity_active_end_dateFieldSpecified;
        
        private string replacement_product_idField;
        
        private string gtc_generic_versionField;
        
        private string unit_systemField;
        
        public string product_id {
            get {
                return this.product_idField;
            }
            set {
                this.product_idField = value;
            }
        }
        
        public string gtc_generic_class_id {
            get {
                return this.gtc_generic_class_idField;
            }
            set {
                this.gtc_generic_class_idField = value;
            }
        }
        
        public string gtc_vendor_class_id {
            get {
                return this.gtc_vendor_class_idField;
            }
            set {
                this.gtc_vendor_class_idField = value;
            }
        }
        
        public System.DateTime p21_value_change_timestamp {
            get {
                return this.p21_value_change_timestampField;
            }
            set {
                this.p21_value_change_timestampField = value;
            }
        }
        
        public System.DateTime p21_structure_change_timestamp {
            get {
                return this.p21_structure_change_timestampField;
            }
            set {
                this.p21_structure_change_timestampField = value;
            }
        }
        
        public string p21_file_name {
            get {
                return this.p21_file_nameField;
            }
            set {
                this.p21_file_nameField = value;
            }
        }
        
        public string p21_file_url {
            get {
                return this.p21_file_urlField;
            }
            set {
                this.p21_file_urlField = value;
            }
        }
        
        public System.DateTime effectivity_active_start_date {
            get {
                return this.effectivity_active_start_dateField;
            }
            set {
                this.effectivity_active_start_dateField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool effectivity_active_start_dateSpecified {
            get {
                return this.effectivity_active_start_dateFieldSpecified;
            }
            set {
                this.effectivity_active_start_dateFieldSpecified = value;
            }
        }
        
        public System.DateTime effectivity_active_end_date {
            get {
                return this.effectivity_active_end_dateField;
            }
            set {
                this.effectivity_active_end_dateField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool effectivity_active_end_dateSpecified {
            get {
                return this.effectivity_active_end_dateFieldSpecified;
            }
            set {
                this.effectivity_active_end_dateFieldSpecified = value;
            }
        }
        
        public string replacement_product_id {
            get {
                return this.replacement_product_idField;
            }
            set {
                this.replacement_product_idField = value;
            }
        }
        
        public string gtc_generic_version {
            get {
                return this.gtc_generic_versionField;
            }
            set {
                this.gtc_generic_versionField = value;
            }
        }
        
        public string unit_system {
            get {
                return this.unit_systemField;
            }
            set {
                this.unit_systemField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false)]
    public class package_meta_data {
        
        private string supported_gtc_generic_versionsField;
        
        private string vendor_hierarchy_versionField;
        
        private string vendor_nameField;
        
        private string vendor_acronymField;
        
        private System.DateTime gtc_package_creation_dateField;
        
        private string gtc_package_idField;
        
        private string logo_urlField;
        
        private string download_securityField;
        
        private string online_connection_configurationField;
        
        private string vendor_system_versionField;
        
        private package_meta_dataLanguage[] languageField;
        
        public string supported_gtc_generic_versions {
            get {
                return this.supported_gtc_generic_versionsField;
            }
            set {
                this.supported_gtc_generic_versionsField = value;
            }
        }
        
        public string vendor_hierarchy_version {
            get {
                return this.vendor_hierarchy_versionField;
            }
            set {
                this.vendor_hierarchy_versionField = value;
            }
        }
        
        public string vendor_name {
            get {
                return this.vendor_nameField;
            }
            set {
                this.vendor_nameField = value;
            }
        }
        
        public string vendor_acronym {
            get {
                return this.vendor_acronymField;
            }
            set {
                this.vendor_acronymField = value;
            }
        }
        
        public System.DateTime gtc_package_creation_date {
            get {
                return this.gtc_package_creation_dateField;
            }
            set {
                this.gtc_package_creation_dateField = value;
            }
        }
        
        public string gtc_package_id {
            get {
                return this.gtc_package_idField;
            }
            set {
                this.gtc_package_idField = value;
            }
        }
        
        public string logo_url {
            get {
                return this.logo_urlField;
            }
            set {
                this.logo_urlField = value;
            }
        }
        
        public string download_security {
            get {
                return this.download_securityField;
            }
            set {
                this.download_securityField = value;
            }
        }
        
        public string online_connection_configuration {
            get {
                return this.online_connection_configurationField;
            }
            set {
                this.online_connection_configurationField = value;
            }
        }
        
        public string vendor_system_version {
            get {
                return this.vendor_system_versionField;
            }
            set {
                this.vendor_system_versionField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("language")]
        public package_meta_dataLanguage[] language {
            get {
                return this.languageField;
            }
            set {
                this.languageField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class package_meta_dataLanguage {
        
        private string language_codeField;
        
        private string short_descriptionField;
        
        private string long_descriptionField;
        
        private string disclaimer_urlField;
        
        public string language_code {
            get {
                return this.language_codeField;
            }
            set {
                this.language_codeField = value;
            }
        }
        
        public string short_description {
            get {
                return this.short_descriptionField;
            }
            set {
                this.short_descriptionField = value;
            }
        }
        
        public string long_description {
            get {
                return this.long_descriptionField;
            }
            set {
                this.long_descriptionField = value;
            }
        }
        
        public string disclaimer_url {
            get {
                return this.disclaimer_urlField;
            }
            set {
                this.disclaimer_urlField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class package_subset_assortmentSubset {
        
        private string subset_idField;
        
        private muti_language_stringString_with_language[] subset_nameField;
        
        private muti_language_stringString_with_language[] descriptionField;

        private string[] itemsField;

        public string subset_id {
            get {
                return this.subset_idField;
            }
            set {
                this.subset_idField = value;
            }
        }
        
        [System.Xml.Serialization.XmlArrayItemAttribute("string_with_language", IsNullable=false)]
        public muti_language_stringString_with_language[] subset_name {
            get {
                return this.subset_nameField;
            }
            set {
                this.subset_nameField = value;
            }
        }
        
        [System.Xml.Serialization.XmlArrayItemAttribute("string_with_language", IsNullable=false)]
        public muti_language_stringString_with_language[] description {
            get {
                return this.descriptionField;
            }
            set {
                this.descriptionField = value;
            }
        }
        
        [System.Xml.Serialization.XmlArrayItemAttribute("product_id", IsNullable=false)]
        public string[] items {
            get {
                return this.itemsField;
            }
            set {
                this.itemsField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class muti_language_stringString_with_language {
        
        private string languageField;
        
        private string string_valueField;
        
        public string language {
            get {
                return this.languageField;
            }
            set {
                this.languageField = value;
            }
        }
        
        public string string_value {
            get {
                return this.string_valueField;
            }
            set {
                this.string_valueField = value;
            }
        }
    }
}
