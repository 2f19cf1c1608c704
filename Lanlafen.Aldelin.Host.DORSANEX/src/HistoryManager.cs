/*
 * Decides whether history is recorded, first for an owner type and then for each of its fields,
 * using IgnoreHistoryAttribute. Owners are checked through their runtime type, including inherited
 * attributes; fields are checked through the property behind them, or the nearest parent field
 * that has one.
 */
using System.Linq;
using System.Reflection;
using Lanlafen.Orm;
using Lanlafen.Orm.Model;
using Lanlafen.Aldelin.Host.Base;
using FieldInfo = Lanlafen.Orm.Model.FieldInfo;


namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public static class HistoryManager
    {
        public static bool IsHistoryInit(IHistoryOwner historyOwner)
        {
            // Passing true also finds the attribute when it is declared on a base class of the
            // owner.
            return historyOwner.GetType().GetCustomAttributes<IgnoreHistoryAttribute>(true).Any() == false;
        }

        public static bool IsHistoryField(FieldInfo field)
        {
            return !FieldHasIgnoreHistoryAttribute(field);
        }


        /// <summary>
        /// Nested fields, such as members of a structure field, have no property of their own, so
        /// the loop climbs Parent until it finds one. A field with no such ancestor counts as not
        /// ignored. The attribute is searched without inheritance.
        /// </summary>
        private static bool FieldHasIgnoreHistoryAttribute(FieldInfo field)
        {
            while (field.UnderlyingProperty == null)
            {
                if (field.Parent != null)
                {
                    field = field.Parent;
                }
                else
                {
                    return false;
                }
            }

            var attributes = field.UnderlyingProperty.GetCustomAttributes(typeof(IgnoreHistoryAttribute), false);
            return attributes != null && attributes.Length > 0;
        }
    }
}
