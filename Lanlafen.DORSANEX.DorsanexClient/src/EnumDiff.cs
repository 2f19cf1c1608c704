/*
 * Records an enum description present on only one side of a comparison; ToString gives the enum's
 * name.
 */
using Lanlafen.DORSANEX.Contracts;

namespace Lanlafen.DORSANEX.DorsanexClient
{
    public class EnumDiff : DiffBase
    {
        private readonly XmlEnumDescription @enum;

        public override string ToString()
        {
            return @enum.Name;
        }

        public EnumDiff(DiffOperation diff, XmlEnumDescription @enum) : base(diff)
        {
            this.@enum = @enum;
        }
    }
}
