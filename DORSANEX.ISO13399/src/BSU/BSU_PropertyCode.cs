/*
 * Pairs one code value with its localizable description, as listed in a BSU_Property's Codes, both
 * fixed at construction.
 */
namespace DORSANEX.ISO13399.BSU
{
    public class BSU_PropertyCode
    {
        public string Code { get; private set; }
        public Common.LocalizableString Description { get; private set; }

        public BSU_PropertyCode(string code, Common.LocalizableString description)
        {
            this.Code = code;
            this.Description = description;
        }
    }
}
