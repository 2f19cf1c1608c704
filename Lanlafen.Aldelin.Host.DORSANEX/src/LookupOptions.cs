/*
 * Builds options for a lookup or selection control, either empty or from an enum type. For an
 * enum, each defined value becomes an entry holding its number and its localized text. Members
 * marked with IgnoreSelectionAttribute are dropped, and the entries are sorted. Both constructors
 * name the item fields that hold the stored value and the shown text.
 */
using System;
using System.Linq;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Filters;
using Microsoft.Extensions.Logging;
using Swashbuckle.AspNetCore.Annotations;
using Lanlafen.Orm;
using Lanlafen.Aldelin.Host.Base;
using Lanlafen.Reflection;
using Lanlafen.Aldelin.Host.Security;

using IFormFile = Microsoft.AspNetCore.Http.IFormFile;


#nullable enable
namespace Lanlafen.Aldelin.Host.DORSANEX
{
    #nullable enable
    public class LookupOptions
    {
        public LookupDataSource[] DataSource { get; set; }

        public string? ValueExpr { get; set; }

        public string? DisplayExpr { get; set; }

        public LookupOptions(Type enumType)
        {
            // Unwraps Nullable, so typeof(Status?) becomes Status. Enum.GetValues throws
            // ArgumentException for a type that is not an enum.
            var type = TypeHelper.IsNullable(enumType) ? Nullable.GetUnderlyingType(enumType)! : enumType;
            // Each value's name finds its field through GetMember, and that field is checked for
            // the ignore attribute. Convert.ToInt64 widens the value to a number, so an enum with
            // a byte or int base stores the same number as a long.
            DataSource = Enum.GetValues(type)
                .Cast<Enum>()
                .Where(item => type.GetMember(item.ToString())[0].GetCustomAttributes(typeof(IgnoreSelectionAttribute), false).Length == 0)
                .Select(item => new LookupDataSource(Convert.ToInt64(item), item.GetLocalization()))
                .ToArray();
            // OrderBy is stable, so entries with equal Value keep their enum declaration order.
            DataSource = DataSource.OrderBy(s => s.Value).ToArray();


            // These are the field names in each data-source item that a consumer reads for the
            // stored value and the shown text. The parameterless constructor sets the same pair.
            ValueExpr = "key";
            DisplayExpr = "value";
        }
        public LookupOptions()
        {
            ValueExpr = "key";
            DisplayExpr = "value";
        }
    }
}
