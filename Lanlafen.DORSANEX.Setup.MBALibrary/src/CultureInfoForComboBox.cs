/*
 * Wraps a CultureInfo as a combo box item. ToString shows the culture's native name with its first
 * letter upper-cased, so français becomes Français. Equals and GetHashCode defer to the wrapped
 * culture, so separate wrappers of one culture match as one item.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Lanlafen.DORSANEX.Setup.MBALibrary
{
    public class CultureInfoForComboBox
    {
        public CultureInfo CultureInfo { get; }

        public override string ToString()
            => CultureInfo.NativeName.First().ToString().ToUpper() + CultureInfo.NativeName.Substring(1);

        public override bool Equals(object obj)
            => obj != null && obj.GetType() == GetType() && CultureInfo.Equals(((CultureInfoForComboBox)obj).CultureInfo);

        public override int GetHashCode()
            => -1738330351 + EqualityComparer<CultureInfo>.Default.GetHashCode(CultureInfo);

        public CultureInfoForComboBox(CultureInfo cultureInfo)
        {
            CultureInfo = cultureInfo;
        }
    }
}
