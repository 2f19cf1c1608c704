/*
 * Turns a grid's filter tree, sort list and paging options into LINQ expression trees and applies
 * them to an IQueryable<T>. Options is the usual entry point: it builds a case-sensitive
 * name-to-type map of the target type's properties once, then runs Where, then Order, then Skip
 * and Take, and wraps any failure in InvalidOperationException. Filters resolve a dotted field
 * name either to a property chain or to an "ExtraFields" value read through the Persistent
 * indexer. Each filter value is converted to the field's type before the comparison is built.
 * Sorting calls generic OrderBy/ThenBy helpers through MethodInfo objects cached by the static
 * constructor, because the key type is only known at run time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using Lanlafen.Orm;
using System.IO;
using Lanlafen.Orm.Linq;
using FieldInfo = Lanlafen.Orm.Model.FieldInfo;
using Lanlafen.Reflection;

namespace DORSANEX.Core.Grid
{
    /// <summary>
    /// All members are static and keep no mutable state; the four cached MethodInfo fields are set
    /// once by the static constructor.
    /// </summary>
    public static class DynamicLinqService
    {
        /// <summary>
        /// IgnoreCase lets lowercase operator names such as "contains" or "startswith" match
        /// String.Contains or String.StartsWith when methods are looked up by the operator text.
        /// </summary>
        private const BindingFlags DefaultMethodFlags = BindingFlags.IgnoreCase | BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public;

        /// <summary>
        /// Open generic method definitions for the private ordering helpers; GetOrderMethod closes
        /// them over the element type and the key type.
        /// </summary>
        private static readonly MethodInfo orderByMethod;
        private static readonly MethodInfo orderByThenMethod;
        private static readonly MethodInfo orderByDescendingMethod;
        private static readonly MethodInfo orderByDescendingThenMethod;

        /// <summary>
        /// Keys are the exact property names, so a lookup is case-sensitive; ToDictionary throws if
        /// the type reports two properties with the same name.
        /// </summary>
        private static Dictionary<string, Type> GetProperties(Type t) => t.GetProperties().ToDictionary(propertyInfo => propertyInfo.Name, propertyInfo => propertyInfo.PropertyType);
        /// <summary>
        /// Converts a raw filter value to the field type. For a boolean given to an enum field, it
        /// also changes filterField.Operator, so it must run before FilterFieldExpression reads the
        /// operator.
        /// </summary>
        private static object ChangeType(object value, Type t, FilterField filterField)
        {
            // Nullable<X> is unwrapped first, so an int? field converts its value as int.
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(Nullable<>) && t.GenericTypeArguments.Length == 1)
                return ChangeType(value, t.GenericTypeArguments[0], filterField);

            if (value is null)
                return null;

            // An enum value may arrive as the enum itself, as its numeric text, or as a boolean
            // that means "is set / is not set".
            if (t.IsEnum)
            {
                if (value.GetType() == t)
                    return value;

                // "3" becomes the enum member whose underlying value is 3, whether or not that
                // value is defined.
                if (int.TryParse(value.ToString(), out int enumValue))
                    return Enum.ToObject(t, enumValue);

                // A boolean turns the filter into a null test. true becomes "<>" null (field has a
                // value); false becomes "=" null. Returning null makes the comparison use a null
                // constant.
                if (bool.TryParse(value.ToString(), out bool isSpecial))
                {
                    filterField.Operator = "=";
                    if (isSpecial)
                        filterField.Operator = "<>";
                    return null;
                }
                // Any other text falls back to the enum value 0.
                return Enum.ToObject(t, 0);
            }
            else if (t == typeof(Guid))
            {
                // A failed parse leaves Guid.Empty (and TimeSpan.Zero below), so bad input filters
                // on those values instead of failing.
                Guid.TryParse(value.ToString(), out Guid guidValue);
                return guidValue;
            }
            else if (t == typeof(TimeSpan))
            {
                TimeSpan.TryParse(value.ToString(), out TimeSpan timeSpan);
                return timeSpan;
            }
            else if (t == typeof(DateTimeOffset))//На SQL Server свойство с типом DateTimeOffset приводит ошибку -- фоллбек на DateTime
                return (DateTimeOffset)DateTime.SpecifyKind((DateTime)value, DateTimeKind.Local);//Если DateTime -> она приходит как Unspecified из-за чего выкидывает в клиента исключение....
            // Values that Convert.ChangeType cannot handle give null, which FilterFieldExpression
            // treats as a comparison with no value.
            try
            {
                return Convert.ChangeType(value, t);
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Expression.Equal and the other comparisons need both operands to have the same type. A
        /// nullable field such as int? therefore gets its plain int constant wrapped in Convert to
        /// int?.
        /// </summary>
        private static Expression GetValueExpression(object value, Type t, bool enforceConvertion = false)
        {
            var constExpression = Expression.Constant(value);
            var isNullable = t.IsGenericType && t.GetGenericTypeDefinition() == typeof(Nullable<>) && t.GenericTypeArguments.Length == 1;
            if (!enforceConvertion && !isNullable)
                return constExpression;
            return Expression.Convert(constExpression, t);
        }

        private static string ChangeTypeToString(object value)
        {
            if (value is null)
                return null;
            return value.ToString();
        }

        /// <summary>
        /// Builds parameter.A.B... from the split field name and returns the type of the last step
        /// in resultType. For "Items.2.Title", where Items is an array, it gives Items[2].Title.
        /// </summary>
        private static Expression GetPropertyExpression(Expression parameter, Type paramType, string[] names, Dictionary<string, Type> properties, out Type resultType)
        {
            // TypeAs is used when the lambda parameter is T but properties come from a different
            // asType passed to Where or Options.
            var result = parameter.Type == paramType ? parameter : Expression.TypeAs(parameter, paramType);
            result = Expression.Property(result, paramType, names[0]);
            resultType = properties[names[0]];
            // Only the first segment is checked against the properties map. Later segments are
            // resolved by reflection on the current type, or as an array index when the current
            // type is an array and the segment is an integer.
            if (names.Length > 1)
            {
                for (var j = 1; j < names.Length; j++)
                {
                    //Для поддержки filter-ов типа: ChildItems[0].ChildItems[0].Name = '123'
                    if (resultType.IsArray && (int.TryParse(names[j], out var currentArrayIndex)))
                    {
                        result = Expression.ArrayIndex(result, Expression.Constant(currentArrayIndex));
                        resultType = resultType.GetElementType();
                    }
                    else
                    {
                        result = Expression.Property(result, resultType, names[j]);
                        resultType = resultType.GetProperty(names[j]).PropertyType;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Dispatches on the node kind. Only FilterList and FilterField are supported; any other
        /// FilterItem subtype throws NotImplementedException.
        /// </summary>
        private static Expression GetExpression(FilterItem filter, ParameterExpression parameter, Type t, Dictionary<string, Type> properties)
        {
            switch (filter)
            {
                case FilterList filterList:
                    return FilterListExpression(filterList, parameter, t, properties, filter);
                case FilterField filterField:
                    return FilterFieldExpression(filterField, parameter, t, properties);
                default:
                    throw new NotImplementedException();
            }
        }

        /// <summary>
        /// Returns null when the list has no items, or when every child yields null. Callers treat
        /// null as "no condition", not as false.
        /// </summary>
        private static Expression FilterListExpression(FilterList filterList, ParameterExpression parameter, Type t, Dictionary<string, Type> properties, FilterItem filter)
        {
            if (filterList.Items is null)
                return null;
            // Children that produce no condition are dropped before combining, so an empty
            // sub-list does not affect its siblings.
            var list = filterList.Items
                .Select(filterItem => GetExpression(filterItem, parameter, t, properties))
                .Where(expression => expression != null)
                .ToList();

            Expression result;
            switch (list.Count)
            {
                case 0: return null;
                case 1: result = list[0]; break;
                // Children are folded left to right with short-circuit operators: three children
                // a, b, c with Or give (a || b) || c.
                default:
                    result = list[0];
                    for (var j = 1; j < list.Count; j++)
                        result = filterList.Or ? Expression.OrElse(result, list[j]) : Expression.AndAlso(result, list[j]);
                    break;
            }
            // IsNot negates the combined result, so NOT applies to the whole group.
            return filter.IsNot ? Expression.Not(result) : result;
        }

        /// <summary>
        /// Builds one comparison. It resolves the field, converts the value to the field type, then
        /// picks an expression by operator, and finally applies IsNot.
        /// </summary>
        private static Expression FilterFieldExpression(FilterField filterField, ParameterExpression parameter, Type t, Dictionary<string, Type> properties)
        {
            var fieldName = filterField.FieldName;
            var trueValue = filterField.Value;
            Type trueValueType;
            var names = fieldName.Split('.');
            Expression fieldExpression;

            // A name whose first segment is a known property and which has no "ExtraFields"
            // segment is treated as a property chain. Anything else must resolve as an extra field
            // or the method throws.
            if (properties.ContainsKey(names[0]) && !names.Any(part => part.Equals("ExtraFields", StringComparison.OrdinalIgnoreCase)))
                fieldExpression = GetPropertyExpression(parameter, t, names, properties, out trueValueType);
            else
            {
                // The indexer result is converted to the field's declared value type so that
                // comparisons and string methods work on that type.
                if (TryGetExtraFieldFromDomain(t, names, out var extraFieldType, out var extraFieldName, out var ownerFieldType, out var ownerFieldName))
                {
                    trueValueType = extraFieldType;
                    fieldExpression = BuildExtraFieldSelector(parameter, extraFieldName, ownerFieldName);
                    fieldExpression = Expression.Convert(fieldExpression, trueValueType);
                }
                else
                {
                    throw new InvalidDataException($"Property \"{filterField.FieldName}\" at type {t} not found");
                }
            }
            // This may rewrite filterField.Operator for enum fields, which is why the switch below
            // reads the operator only after this call.
            trueValue = ChangeType(trueValue, trueValueType, filterField);
            // Plain Equal/NotEqual is used when the field can hold null or the value is present. A
            // null value against a non-nullable, non-enum type goes through GetFieldExpression.
            var compareWithNotNull = trueValueType.IsEnum || trueValueType.IsNullable() || trueValue != null;
            Expression body;
            switch (filterField.Operator)
            {
                case "=":
                    body = compareWithNotNull ? Expression.Equal(fieldExpression, GetValueExpression(trueValue, trueValueType)) : GetFieldExpression(filterField, t, trueValueType, trueValue, fieldExpression);
                    break;
                case "<>":
                    body = compareWithNotNull ? Expression.NotEqual(fieldExpression, GetValueExpression(trueValue, trueValueType)) : GetFieldExpression(filterField, t, trueValueType, trueValue, fieldExpression);
                    break;
                case "<":
                    body = Expression.LessThan(fieldExpression, GetValueExpression(trueValue, trueValueType));
                    break;
                case "<=":
                    body = Expression.LessThanOrEqual(fieldExpression, GetValueExpression(trueValue, trueValueType));
                    break;
                case ">":
                    body = Expression.GreaterThan(fieldExpression, GetValueExpression(trueValue, trueValueType));
                    break;
                case ">=":
                    body = Expression.GreaterThanOrEqual(fieldExpression, GetValueExpression(trueValue, trueValueType));
                    break;
                // String fields with string values get a case-insensitive, null-guarded call.
                // Other types look up a method named after the operator on the field's type, for
                // example int.ToString().Contains(...) through the fallback.
                case "contains":
                case "endswith":
                case "startswith":
                    if (trueValue?.GetType() == typeof(string) && trueValueType == typeof(string))
                        body = GetStringExpression(trueValue, filterField.Operator, fieldExpression);
                    else
                        body = GetFieldExpression(filterField, t, trueValueType, trueValue, fieldExpression);
                    break;
                // Built as a case-insensitive Contains and then negated. Combined with IsNot, a
                // notcontains filter becomes a plain contains.
                case "notcontains":
                    if (trueValue?.GetType() == typeof(string) && trueValueType == typeof(string))
                    {
                        body = GetStringExpression(trueValue, nameof(string.Contains), fieldExpression);
                    }
                    else
                        body = GetFieldExpression(filterField, t, trueValueType, trueValue, fieldExpression);
                    body = Expression.Not(body);
                    break;
                default:
                    throw new NotImplementedException("Operator " + filterField.Operator + " is not implemented");
            }
            // IsNot may also have been set inside GetFieldExpression when it remapped "NotEquals",
            // so this check must come after the switch.
            return filterField.IsNot ? Expression.Not(body) : body;
        }

        /// <summary>
        /// Produces field != null &amp;&amp; field.ToLower().Op(value.ToLower()). AndAlso
        /// short-circuits, so in-memory queries do not call ToLower on a null string.
        /// </summary>
        private static Expression GetStringExpression(object trueValue, string @operator, Expression fieldExpression)
        {
            const BindingFlags methodFlags = BindingFlags.IgnoreCase | BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public;
            // The operator text selects the method by name, ignoring case, with a single string
            // parameter. For example, "endswith" finds String.EndsWith(string).
            var methodInfo = typeof(string).GetMethod(@operator, methodFlags, new Type[] { typeof(string) });
            var methodToLowerInfo = typeof(string).GetMethod(nameof(string.ToLower), Type.EmptyTypes);

            var loweredCase = Expression.Call(fieldExpression, methodToLowerInfo);
            var trueValueExpression = Expression.Constant(trueValue.ToString().ToLower());
            var nullConstant = Expression.Constant(null);
            return Expression.AndAlso(Expression.NotEqual(fieldExpression, nullConstant), Expression.Call(loweredCase, methodInfo, trueValueExpression));
        }

        /// <summary>
        /// Calls a method named by the operator on the field value. If no such method exists, or
        /// the value is null, it compares a lowercase string form of the field with the lowercase
        /// raw filter value instead.
        /// </summary>
        private static Expression GetFieldExpression(FilterField filterField, Type t, Type trueValueType, object trueValue, Expression fieldExpression)
        {
            var methodToLowerInfo = typeof(string).GetMethod(nameof(string.ToLower), Type.EmptyTypes);
            var filterOperator = filterField.Operator;
            // Both a one-argument overload (taking the field's own type) and a parameterless
            // overload are looked up; the return expression chooses between them.
            var trueValueMethodInfoWithParam = trueValueType.GetMethod(filterOperator, DefaultMethodFlags, new Type[] { trueValueType });
            var trueValueMethodInfo = trueValueType.GetMethod(filterOperator, DefaultMethodFlags, Type.EmptyTypes);
            if (trueValue is null || (trueValueMethodInfoWithParam is null && trueValueMethodInfo is null))
            {
                // On this path, when the owner type is a class and the field type has a Name
                // property, the comparison is made against field.Name as a string.
                if (t.IsClass && trueValueType.GetProperty(nameof(IDescriptive.Name)) is not null)
                {
                    var nameMethodInfo = trueValueType.GetProperty(nameof(IDescriptive.Name), Type.EmptyTypes);
                    fieldExpression = Expression.Property(fieldExpression, nameMethodInfo);
                    trueValueType = typeof(string);
                }
                else
                {
                    // A nullable field maps null to an empty string and otherwise to
                    // Value.ToString(), so ToString is never called on a missing value.
                    if (trueValueType.IsNullable())
                    {
                        var valueMethodInfo = Nullable.GetUnderlyingType(trueValueType).GetMethod(nameof(string.ToString), Type.EmptyTypes);
                        fieldExpression = Expression.Condition(Expression.Equal(Expression.Constant(null), fieldExpression), Expression.Constant(string.Empty), Expression.Call(Expression.Property(fieldExpression, nameof(Nullable<DateTime>.Value)), valueMethodInfo));
                    }
                    else
                    {
                        var toStringMethodInfo = trueValueType.GetMethod(nameof(string.ToString), Type.EmptyTypes);
                        fieldExpression = Expression.Call(fieldExpression, toStringMethodInfo);
                    }
                    trueValueType = typeof(string);
                }
                // "NotEquals" becomes Equals with filterField.IsNot set to true.
                // FilterFieldExpression applies that negation after this returns.
                if (filterOperator == "NotEquals")
                {
                    filterOperator = nameof(string.Equals);
                    filterField.IsNot = true;
                }
                trueValueMethodInfoWithParam = trueValueType.GetMethod(filterOperator, DefaultMethodFlags, new Type[] { trueValueType });
                // The untouched filterField.Value is used here, not the converted value. For an
                // int field with value "12", the filter compares Count.ToString().ToLower() with
                // "12".
                trueValue = ChangeTypeToString(filterField?.Value)?.ToLower();
                fieldExpression = Expression.Call(fieldExpression, methodToLowerInfo);
            }
            // If both overloads exist, a null value selects the parameterless call; otherwise the
            // one-argument overload wins, and the parameterless call is the last resort.
            return trueValueMethodInfoWithParam != null && trueValueMethodInfo != null ?
                trueValue is null ? Expression.Call(fieldExpression, trueValueMethodInfo) : Expression.Call(fieldExpression, trueValueMethodInfoWithParam, GetValueExpression(trueValue, trueValueType)) :
                trueValueMethodInfoWithParam is not null ? Expression.Call(fieldExpression, trueValueMethodInfoWithParam, GetValueExpression(trueValue, trueValueType)) : Expression.Call(fieldExpression, trueValueMethodInfo);
        }

        private static IQueryable<T> Where<T>(IQueryable<T> query, FilterItem filter, Dictionary<string, Type> properties)
        {
            return Where<T>(query, typeof(T), filter, properties);
        }
        /// <summary>
        /// A null filter, or a tree that reduces to no condition, returns the query unchanged
        /// instead of adding Where(x =&gt; true).
        /// </summary>
        private static IQueryable<T> Where<T>(IQueryable<T> query, Type type, FilterItem filter, Dictionary<string, Type> properties)
        {
            if (filter == null)
                return query;
            // The parameter is typed T even when properties come from another type;
            // GetPropertyExpression adds the TypeAs cast for that case.
            var parameter = Expression.Parameter(typeof(T));
            var body = GetExpression(filter, parameter, type, properties);
            return body is null ? query : query.Where(Expression.Lambda<Func<T, bool>>(body, parameter));
        }
        /// <summary>
        /// Uses T itself as the type whose properties are resolved.
        /// </summary>
        public static IQueryable<T> Where<T>(this IQueryable<T> query, FilterItem filter)
        {
            return Where<T>(query, typeof(T), filter);
        }
        public static IQueryable<T> Where<T>(this IQueryable<T> query, Type asType, FilterItem filter)
        {
            return Where<T>(query, asType, filter, GetProperties(asType));
        }

        /// <summary>
        /// These four helpers exist so that TKey can be chosen at run time through
        /// MakeGenericMethod and Invoke.
        /// </summary>
        private static IOrderedQueryable<T> OrderBy<T, TKey>(IQueryable<T> query, ParameterExpression param, Expression memberExpression)
        {
            return query.OrderBy(Expression.Lambda<Func<T, TKey>>(memberExpression, param));
        }
        private static IOrderedQueryable<T> OrderByThen<T, TKey>(IOrderedQueryable<T> query, ParameterExpression param, Expression memberExpression)
        {
            return query.ThenBy(Expression.Lambda<Func<T, TKey>>(memberExpression, param));
        }
        private static IOrderedQueryable<T> OrderByDescending<T, TKey>(IQueryable<T> query, ParameterExpression param, Expression memberExpression)
        {
            return query.OrderByDescending(Expression.Lambda<Func<T, TKey>>(memberExpression, param));
        }
        private static IOrderedQueryable<T> OrderByDescendingThen<T, TKey>(IOrderedQueryable<T> query, ParameterExpression param, Expression memberExpression)
        {
            return query.ThenByDescending(Expression.Lambda<Func<T, TKey>>(memberExpression, param));
        }

        /// <summary>
        /// The first key uses OrderBy or OrderByDescending, and later keys use ThenBy or
        /// ThenByDescending. The Then variants need the input to already be an
        /// IOrderedQueryable&lt;T&gt;.
        /// </summary>
        private static MethodInfo GetOrderMethod(Type t, Type tKey, bool isDescending, bool isFirst)
        {
            return (isFirst ? (isDescending ? orderByDescendingMethod : orderByMethod) : (isDescending ? orderByDescendingThenMethod : orderByThenMethod)).MakeGenericMethod(t, tKey);
        }
        private static IQueryable<T> Order<T>(IQueryable<T> query, IEnumerable<FieldOrder> orders, Dictionary<string, Type> properties)
        {
            return Order<T>(query, typeof(T), orders, properties);
        }
        /// <summary>
        /// Applies each sort key in sequence. Property keys go through the cached generic helpers,
        /// enum keys sort by display text, and extra fields sort by the indexer value typed as
        /// object.
        /// </summary>
        private static IQueryable<T> Order<T>(IQueryable<T> query, Type type, IEnumerable<FieldOrder> orders, Dictionary<string, Type> properties, Func<Enum, string> localization = null)
        {
            var queryOrder = query;
            var parameter = Expression.Parameter(typeof(T));
            bool first = true;
            foreach (var fieldOrder in orders)
            {
                var names = fieldOrder.FieldName.Split('.');
                if (properties.ContainsKey(names[0]) && !names.Any(part => part.Equals("ExtraFields", StringComparison.OrdinalIgnoreCase)))
                {
                    var body = GetPropertyExpression(parameter, type, names, properties, out var keyType);
                    // Enum keys are sorted by their localized (or ToString) text, not by numeric
                    // value, so the order matches what the grid shows.
                    if (keyType.IsEnum)
                    {
                        // Maps each enum value, cast to int, to its display text. The localization
                        // delegate is used when given, otherwise the member name.
                        var enumNames = keyType.GetEnumValues().Cast<object>().ToDictionary(item => (int)item, item => localization != null ? localization(item as Enum) : item.ToString());
                        var exp = Expression.Lambda<Func<T, int?>>(Expression.Convert(body, typeof(int?)), parameter);
                        // In-memory queries are handled by compiling the key selector and
                        // projecting each row to its text. A null key is looked up as 0.
                        if (query.GetType().BaseType == typeof(EnumerableQuery))
                        {
                            var selector = exp.Compile();
                            var projected = queryOrder.Select(x => new { Value = enumNames[selector(x) ?? 0], x });
                            queryOrder = (fieldOrder.IsDesc ? projected.OrderByDescending(p => p.Value) : projected.OrderBy(p => p.Value))
                                .Select(p => p.x);
                        }
                        else
                        {
                            // For a database query, the value-to-text table is stored through the
                            // session and left-joined, so the server can sort on the text.
                            var innerCollection = ((query.Provider as QueryProvider)?.Session ?? Session.Current).Query.Store(enumNames);
                            var joined = queryOrder
                                .LeftJoin(innerCollection, exp, innerKey => innerKey.Key, (a, b) => new { Value = b.Value, a });
                            queryOrder = (fieldOrder.IsDesc ? joined.OrderByDescending(p => p.Value) : joined.OrderBy(p => p.Value))
                                .Select(p => p.a);
                        }
                        // After the Select, the query is no longer an IOrderedQueryable<T>, so the
                        // next key must start again with OrderBy rather than ThenBy.
                        first = true;
                        continue;
                    }
                    var method = GetOrderMethod(typeof(T), keyType, fieldOrder.IsDesc, first);
                    first = false;
                    queryOrder = (IQueryable<T>)method.Invoke(null, new object[] { queryOrder, parameter, body });
                    continue;
                }

                // Extra fields use object as the key type, because the indexer call carries no
                // static field type here.
                if (TryGetExtraFieldFromDomain(type, names, out _, out var extraFieldName, out _, out var ownerFieldName))
                {
                    var memberExpression = BuildExtraFieldSelector(parameter, extraFieldName, ownerFieldName);
                    var method = GetOrderMethod(typeof(T), typeof(object), fieldOrder.IsDesc, first);
                    first = false;
                    queryOrder = (IQueryable<T>)method.Invoke(null, new object[] { queryOrder, parameter, memberExpression });
                    continue;
                }

                throw new InvalidDataException(string.Format("Property \"{0}\" at type {1} not found", fieldOrder.FieldName, type));
            }

            return queryOrder;
        }

        /// <summary>
        /// Accepts "ExtraFields.X" or "Owner.ExtraFields.X", with "ExtraFields" matched
        /// case-insensitively. It succeeds only if the domain model has a field "AF_X" on the
        /// resolved owner type. For example, "Customer.ExtraFields.Rating" looks up "AF_Rating" in
        /// the type of the Customer property.
        /// </summary>
        private static bool TryGetExtraFieldFromDomain(Type ownerType, string[] fieldNameParts, out Type extraFieldType, out string extraFieldName, out Type ownerFieldType, out string ownerFieldName)
        {
            extraFieldType = null;
            extraFieldName = string.Empty;
            ownerFieldType = null;
            ownerFieldName = string.Empty;

            // Any other segment count fails early, with all out values left at null or empty.
            if (fieldNameParts.Length != 2 && fieldNameParts.Length != 3)
                return false;

            int extraFieldsSegment = fieldNameParts.Length - 2;
            if (!string.Equals(fieldNameParts[extraFieldsSegment], "ExtraFields", StringComparison.OrdinalIgnoreCase))
                return false;

            string destinationFieldName = fieldNameParts.Last();
            if (fieldNameParts.Length == 3)
            {
                ownerFieldName = fieldNameParts[0];
                var ownerProperty = ownerType.GetProperty(ownerFieldName);
                if (ownerProperty == null)
                    return false;

                ownerType = ownerProperty.PropertyType;
                ownerFieldType = ownerType;
            }

            // Returns false when there is no current domain or model, so extra-field names then
            // throw "not found" in the callers.
            if (Domain.Current?.Model?.Types != null
                && Domain.Current.Model.Types.TryGetValue(ownerType, out var typeInfo)
                && typeInfo.Fields.TryGetValue("AF_" + destinationFieldName, out var field))
            {
                extraFieldName = field.Name;
                extraFieldType = field.ValueType;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Builds parameter["name"] or parameter.Owner["name"] by calling the getter of the
        /// Persistent indexer with the field name as a constant.
        /// </summary>
        private static Expression BuildExtraFieldSelector(ParameterExpression parameter, string fieldName, string ownerFieldName)
        {
            Expression propertyExpression = parameter;
            if (!string.IsNullOrEmpty(ownerFieldName))
            {
                propertyExpression = Expression.Property(parameter, ownerFieldName);
            }

            var indexerGetter = typeof(Persistent).GetMethod("get_Item");
            return Expression.Call(propertyExpression, indexerGetter, Expression.Constant(fieldName));
        }

        public static IQueryable<T> Order<T>(this IQueryable<T> query, IEnumerable<FieldOrder> orders)
        {
            return Order<T>(query, orders, GetProperties(typeof(T)));
        }
        /// <summary>
        /// Resolves properties on T; the overload below allows a different type, asType.
        /// </summary>
        public static IQueryable<T> Options<T>(this IQueryable<T> query, FilterOptions options, Func<Enum, string> localization = null)
        {
            return query.Options(typeof(T), options, localization);
        }
        /// <summary>
        /// Order of steps: filter, sort, then page. Any exception from building or applying the
        /// expressions is rethrown as InvalidOperationException with the original as inner
        /// exception.
        /// </summary>
        public static IQueryable<T> Options<T>(this IQueryable<T> query, Type asType, FilterOptions options, Func<Enum, string> localization = null)
        {
            try
            {
                var resultQuery = query;
                if (options is null)
                    return resultQuery;
                var properties = GetProperties(asType);
                if (options.Filter != null)
                    resultQuery = Where<T>(resultQuery, asType, options.Filter, properties);
                if (options.Order != null)
                    resultQuery = Order<T>(resultQuery, asType, options.Order, properties, localization);
                // Without paging, no extra key ordering is added.
                if (!options.Take.HasValue && !options.Skip.HasValue)
                    return resultQuery;
                //Для сущностей (классов - сохраняемых в БД) обеспечиваем стабильную сортировку
                if (typeof(Entity).IsAssignableFrom(asType) && query is not IOrderedQueryable<T> && options.Order?.Any() != true)
                {
                    // Paging uses the properties marked with KeyAttribute as ascending sort keys,
                    // in the order reflection returns them.
                    var orderFields = asType.GetProperties()
                        .Where(prop => Attribute.IsDefined(prop, typeof(KeyAttribute)))
                        .Select(property => new FieldOrder
                        {
                            FieldName = property.Name,
                            IsDesc = false
                        });
                    resultQuery = Order<T>(resultQuery, orderFields, properties);
                }

                // Skip runs before Take, so Skip 20 with Take 10 returns rows 21 to 30 of the
                // ordered result.
                if (options.Skip.HasValue)
                    resultQuery = resultQuery.Skip(options.Skip.Value);
                if (options.Take.HasValue)
                    resultQuery = resultQuery.Take(options.Take.Value);

                return resultQuery;
            }
            catch (Exception e)
            {
                throw new InvalidOperationException("Wrong sorting/filtering parameters", e);
            }
        }

        /// <summary>
        /// Finds the private static generic helpers by name. nameof ties the lookup to the helper
        /// method names, so renaming a helper keeps it in step.
        /// </summary>
        static DynamicLinqService()
        {
            var type = typeof(DynamicLinqService);
            orderByMethod = type.GetMethod(nameof(OrderBy), BindingFlags.Static | BindingFlags.NonPublic);
            orderByThenMethod = type.GetMethod(nameof(OrderByThen), BindingFlags.Static | BindingFlags.NonPublic);
            orderByDescendingMethod = type.GetMethod(nameof(OrderByDescending), BindingFlags.Static | BindingFlags.NonPublic);
            orderByDescendingThenMethod = type.GetMethod(nameof(OrderByDescendingThen), BindingFlags.Static | BindingFlags.NonPublic);
        }
    }
}
