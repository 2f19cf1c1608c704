/*
 * Holds the identifier, version number and localizable name that BSU_Class and BSU_Property share,
 * all fixed at construction.
 */
using System;

namespace DORSANEX.ISO13399.BSU
{
    public abstract class BSU_Object
    {
        public string BSU { get; private set; }
        public int Version { get; private set; }
        public Common.LocalizableString Name { get; private set; }

        public BSU_Object(string bsu, int version, Common.LocalizableString name)
        {
            this.BSU = bsu;
            this.Version = version;
            this.Name = name;
        }
    }
}
