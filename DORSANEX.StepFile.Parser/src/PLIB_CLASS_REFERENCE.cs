/*
 * Holds a PLIB_CLASS_REFERENCE entity as three strings: code, supplier and version.
 */
using System;

namespace DORSANEX.StepFile.Parser
{
    [EntityInfo(Name = "PLIB_CLASS_REFERENCE")]
    public class PLIB_CLASS_REFERENCE : Entity
    {
        public string Code { get; protected set; }

        public string SupplierBsu { get; protected set; }

        public string Version { get; protected set; }

        public PLIB_CLASS_REFERENCE(string code, string supplierBsu, string version)
        {
            this.Code = code;
            this.SupplierBsu = supplierBsu;
            this.Version = version;
        }
    }
}
