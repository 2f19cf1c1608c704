namespace DORSANEX.GtcPackage {
    using System.Xml.Serialization;


    /// <summary>
    /// Root of package_assortment.xml: one item element per product in the package.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false)]
    public class package_assortment {
        
        private PackageAssortmentItem[] itemsField;
        
        [System.Xml.Serialization.XmlElementAttribute("item")]
        public PackageAssortmentItem[] Items {
            get {
                return this.itemsField;
            }
            set {
                this.itemsField = value;
            }
        }
    }

    /// <summary>
    /// Root of package_subset_assortment.xml: the named subsets (ItemAssortment, AssemblyAssortment)
    /// listing product ids.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false)]
    public class package_subset_assortment {
        
        private package_subset_assortmentSubset[] subsetField;
        
        [System.Xml.Serialization.XmlElementAttribute("subset")]
        public package_subset_assortmentSubset[] subset {
            get {
                return this.subsetField;
            }
            set {
                this.subsetField = value;
            }
        }
    }
}
