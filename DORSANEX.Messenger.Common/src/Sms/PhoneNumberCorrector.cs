/*
 * Normalizes a phone number to a form that starts with 7 and has no plus sign: 89161234567,
 * +79161234567 and 9161234567 all become 79161234567, and anything else is returned unchanged.
 */
namespace DORSANEX.Messenger.Common.Sms
{
    public static class PhoneNumberCorrector
    {
        public static string Correct(string phoneNUmber)
        {
            if (phoneNUmber.StartsWith("8"))
            {
                return "7"+phoneNUmber.Substring(1);
            }

            if (phoneNUmber.StartsWith("+"))
            {
                return phoneNUmber.Substring(1);
            }
                
            if (phoneNUmber.StartsWith("9"))
            {
                return $"7{phoneNUmber}";
            }        
                
            return phoneNUmber;
        }
    }
}
