/*
 * Turns entity values or collections of them into sorted display strings or sorted long ids, and
 * loads domain objects by id. ReferenceBookBase collections use the caller's field type, while
 * Entity collections use each item's runtime type; both feed GetDisplayEntityText and GetEntityId,
 * which prefer known interfaces or base types and fall back to reading an Id property by
 * reflection.
 */
using System.Collections;
using System.Linq.Expressions;
using System.Reflection;
using Lanlafen.Orm;
using Lanlafen.Aldelin.Host.Base;
using Lanlafen.Aldelin.Host.Security;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class ReferenceBookHelper
    {
        public List<string> GetDisplayEntityTexts(Type fieldType, object values)
        {
            var res = new List<string>();
            if (values == null)
                return res;
            // A non-null value that is none of the handled collections yields an empty list rather
            // than an error.
            if (values is IEnumerable)
            {
                if (values is IEnumerable<ReferenceBookBase> ienumRefBookBase)
                    res = ienumRefBookBase.ToArray().Select(rbr => GetDisplayEntityText(fieldType, rbr)).ToList();
                else if (values is IEnumerable<Entity> ientityBase)
                {
                    foreach (var item in ientityBase.ToArray())
                    {
                        res.Add(GetDisplayEntityText(item.GetType(), item));
                    }
                }
            }
            res.Sort();
            return res;
        }

        public string GetJoinedDiplayEntityTexts(Type fieldType, object values)
        {
            var uiTexts = GetDisplayEntityTexts(fieldType, values);
            // Example: texts "B" and "A" join to "A, B".
            return string.Join(", ", uiTexts.OrderBy(t => t));
        }

        public List<long> GetEntityIds(Type fieldType, object values)
        {
            // Unwraps a generic collection field type to its element type so reflection looks for
            // Id on the element; arrays are not generic types and are unwrapped below.
            if (fieldType.IsGenericType && typeof(IEnumerable).IsAssignableFrom(fieldType))
            {
                fieldType = fieldType.GetGenericArguments()[0];
            }
            var res = new List<long>();
            if (values == null)
                return res;
            if (values is IEnumerable)
            {
                if (values is IEnumerable<DORSANEXDomainObject> ienumRefBookBase)
                    res = ienumRefBookBase.ToArray().Select(rbr => rbr.Id).ToList();
                else
                {
                    if (fieldType.IsArray)
                    {
                        fieldType = fieldType.GetElementType();
                    }
                    if (values is IEnumerable<Entity> ienumRefBookBase2)
                    {
                        foreach (var item in ienumRefBookBase2.ToArray())
                        {
                            res.Add(GetEntityId(fieldType, item));
                        }
                    }

                }
            }

            res.Sort();
            return res;
        }

        public IEnumerable<T> GetEntitiesByIds<T>(long[] ids) where T : DORSANEXDomainObject
        {
            // Keeps every stored T whose Id appears in ids; an empty array matches nothing.
            return Query.All<T>().Where(d => ids.Contains(d.Id));
        }

        public string GetDisplayEntityText(Type fieldType, object value)
        {
            if (value == null)
                return string.Empty;
            if (value is IDisplaysText entityWithDispText)
                value = entityWithDispText.GetDisplayText();
            else
                value = fieldType.GetProperty("Id").GetValue(value);
            return value.ToString();
        }

        public long GetEntityId(Type fieldType, object value)
        {
            long res = 0;
            if (value == null)
                return res;
            if (value is Subject subject)
            {
                res = subject.Id;
            }
            else if (value is ReferenceBookBase refBookBase)
            {
                res = refBookBase.Id;
            }
            else
            {
                // The reflected Id is unboxed to long, so the property must be of type long.
                res = (long)fieldType.GetProperty("Id").GetValue(value);
            }

            return res;
        }
    }
}
