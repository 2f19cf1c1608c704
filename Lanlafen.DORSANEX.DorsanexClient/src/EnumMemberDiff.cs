/*
 * Records one enum member that is extra, missing or changed within an enum matched by name on both
 * sides.
 */
using Lanlafen.DORSANEX.Contracts;

namespace Lanlafen.DORSANEX.DorsanexClient
{
    public class EnumMemberDiff : DiffBase
    {
        private readonly XmlEnumDescription @enum;
        private readonly XmlMemberDescription member;

        public override string ToString()
        {
            // For enum Color and member Red with Value 1 this gives [Color].Red = 1.
            return $"[{@enum.Name}].{member.Name} = {member.Value}";
        }

        public EnumMemberDiff(DiffOperation diff, XmlEnumDescription @enum, XmlMemberDescription member) : base(diff)
        {
            this.@enum = @enum;
            this.member = member;
        }
    }
}
