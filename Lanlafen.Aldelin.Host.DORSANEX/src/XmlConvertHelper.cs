/*
 * Removes every character that XmlConvert.IsXmlChar rejects, keeping the remaining characters in
 * order.
 */
using System.Linq;
using System.Xml;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class XmlConvertHelper
    {
        public static string StripInvalidChars(string str)
        {
            return new string(str.Where(x => XmlConvert.IsXmlChar(x)).ToArray());
        }
    }
}
