/*
 * Models a class entry: a code, a description and a read-only property list, added to the identity
 * fields kept by BSU_Object. The base class is linked after construction, not through the
 * constructor.
 */
using System;
using System.Collections.Generic;

namespace DORSANEX.ISO13399.BSU
{
    public class BSU_Class : BSU_Object
    {
        public string Code { get; private set; }
        public BSU_Class BaseClass { get; private set; }
        public Common.LocalizableString Description { get; private set; }
        public IReadOnlyCollection<BSU_Property> Properties { get; private set; }


        /// <summary>
        /// Only code in this assembly can link the base class, and BaseClass stays null until it
        /// does.
        /// </summary>
        internal void SetBaseClass(BSU_Class baseClass)
        {
            this.BaseClass = baseClass;
        }

        public BSU_Class(string bsu, int version, Common.LocalizableString name, string code, Common.LocalizableString description, params BSU_Property[] properties) : base(bsu, version, name)
        {
            this.Code = code;
            this.Description = description;
            // Passing no properties leaves Properties null rather than an empty collection.
            if (properties != null && properties.Length > 0)
            {
                this.Properties = Array.AsReadOnly(properties);
            }
        }
    }
}
