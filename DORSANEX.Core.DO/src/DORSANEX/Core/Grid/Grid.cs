/*
 * Turns a grid request (paging, sort keys, a search text over chosen fields and a nested filter)
 * into FilterOptions and runs them against an IQueryable. GridRequestJsonConverter reads the
 * filter from either JSON object form or array form into a tree of GridRequestFilterList and
 * GridRequestFilterItem nodes. GridRequestOptions.ToFilterOptions resolves each field name through
 * NameAssociations (an optional renamer, then a case-insensitive lookup of the entity's
 * properties). It rewrites enum and TimeSpan values, builds the search condition and ANDs it with
 * the request filter. The GridRequestProcessor extensions hand the result to DynamicLinqService to
 * fetch the page and, when asked, a total count.
 */
using System;
using System.Linq;
using System.Linq.Expressions;
using System.Threading;
using System.Threading.Tasks;
using System.Text.RegularExpressions;
using System.Collections.Generic;
using System.Reflection;

using Newtonsoft;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

using NJsonSchema.NewtonsoftJson.Converters;

using System.Runtime.Serialization;

using Lanlafen.Orm;
using DORSANEX.Core.Localization;



namespace DORSANEX.Core.Grid {
    /// <summary>
    /// One sort key of FilterOptions.Order; IsDesc true means descending order for FieldName.
    /// </summary>
    public class FieldOrder {
        public string FieldName { get; set; }

        public bool IsDesc { get; set; }
    }

    /// <summary>
    /// Leaf condition of the internal filter tree; Operator is the grid's operator string carried
    /// through unchanged, such as "=" or "contains".
    /// </summary>
    public class FilterField : FilterItem {
        public string FieldName { get; set; }
        public string Operator { get; set; }
        public object Value { get; set; }
    }

    /// <summary>
    /// Base of the internal filter tree; IsNot negates whatever node it is set on.
    /// </summary>
    public abstract class FilterItem {
        public bool IsNot { get; set; }
    }

    /// <summary>
    /// Group node whose Items are combined with OR when Or is true and with AND otherwise.
    /// </summary>
    public class FilterList : FilterItem {
        public IList<FilterItem> Items { get; set; } = new List<FilterItem>();
        public bool Or { get; set; }
    }

    /// <summary>
    /// Result of GridRequestOptions.ToFilterOptions; a null Filter means no condition is applied.
    /// </summary>
    public class FilterOptions {
        public IList<FieldOrder> Order { get; set; } = new List<FieldOrder>();
        public int? Take { get; set; }
        public int? Skip { get; set; }
        public FilterItem Filter { get; set; }
    }

    /// <summary>
    /// Wire-side filter tree; the attributes let object-form JSON pick one of the two listed
    /// subclasses, while array-form JSON is read by GridRequestJsonConverter on
    /// GridRequestOptions.Filter.
    /// </summary>
    [JsonConverter(typeof(JsonInheritanceConverter))]
    [KnownType(typeof(GridRequestFilterList))]
    [KnownType(typeof(GridRequestFilterItem))]
    public abstract class GridRequestFilter {
        /// <summary>
        /// Nullable, but every reader uses GetValueOrDefault, so null behaves like false.
        /// </summary>
        public bool? Not { get; set; } = false;
    }

    public class GridRequestFilterList : GridRequestFilter {
        public bool? IsOr { get; set; } = false;
        public List<GridRequestFilter> Items { get; set; } = new List<GridRequestFilter>();
    }

    public class GridRequestFilterItem : GridRequestFilter {
        public string FieldName { get; set; }
        public string Operator { get; set; }
        public object Value { get; set; }
    }

    public class GridRequestJsonConverter : JsonConverter {
        public override bool CanConvert(Type objectType) {
            return typeof(GridRequestFilter).IsAssignableFrom(objectType);
        }

        /// <summary>
        /// An object token is deserialized normally as objectType, an array token is parsed by
        /// Create, and any other token, including JSON null, gives null.
        /// </summary>
        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer) {
            if (reader.TokenType == JsonToken.StartObject) {
                return serializer.Deserialize(reader, objectType);
            }

            if (reader.TokenType == JsonToken.StartArray) {
                return Create(JArray.Load(reader));
            }

            return null;
        }

        /// <summary>
        /// Writes the value in object form through JToken.FromObject, not in the array form
        /// ReadJson also accepts; a null value becomes JSON null.
        /// </summary>
        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer) {
            JToken t = value != null ? JToken.FromObject(value) : JValue.CreateNull();
            t.WriteTo(writer);
        }

        /// <summary>
        /// Parses array form recursively. For example [["a","=",1],"or",["b","&lt;",2]] gives an OR
        /// list of two items, and ["!",["a","=",1]] gives a list whose single item has Not set.
        /// Null or empty input gives null.
        /// </summary>
        private GridRequestFilter Create(JArray jObject) {
            if (jObject == null || jObject.Count == 0) {
                return null;
            }

            // A first element that is a nested array or the string "!" marks a group; anything
            // else is tried as a three-element condition.
            if (jObject[0] is JArray || (jObject[0] is JValue && (jObject[0] as JValue).Value is string first && first == "!")) {
                var gridFilterList = new GridRequestFilterList();

                bool? isOr = null;
                bool isNot = false;

                for (var i = 0; i < jObject.Count; i++) {
                    // String elements are connectors: "!", "or" and "and" are acted on, and any
                    // other string is skipped.
                    if (jObject[i] is JValue jValue && jValue.Value is string sValue) {
                        if (sValue == "!") {
                            isNot = true;
                            continue;
                        }
                        else if (sValue == "or") {
                            // A group may use only one connector kind; [x,"and",y,"or",z] throws
                            // InvalidOperationException when it reaches "or".
                            if (isOr == false) {
                                throw new InvalidOperationException("Mixed boolean operators");
                            }
                            isOr = true;
                            continue;
                        }
                        else if (sValue == "and") {
                            if (isOr == true) {
                                throw new InvalidOperationException("Mixed boolean operators");
                            }
                            isOr = false;
                            continue;
                        }

                        continue;
                    }

                    // Non-string elements are parsed recursively; an element that is not an array
                    // (a number, an object) becomes null through the as-cast and is dropped.
                    var r = Create(jObject[i] as JArray);

                    if (r != null) {
                        r.Not = isNot;
                        gridFilterList.Items.Add(r);
                    }

                    // The pending negation is cleared after every non-string element, so "!"
                    // applies only to the element right after it, even when that element is
                    // dropped.
                    isNot = false;
                }

                // A "!" left pending after the last element negates the whole group, so
                // [["a","=",1],"!"] yields a list with Not true.
                gridFilterList.Not = isNot;
                // A group with no connector is combined with AND.
                gridFilterList.IsOr = isOr ?? false;

                return gridFilterList;
            }

            // A condition is [field, operator, value]; the value may be any JSON scalar including
            // null, while a nested array or object in third place becomes a null value.
            if (jObject.Count == 3) {

                string fieldName = (jObject[0] as JValue)?.Value as string;
                string filterOperator = (jObject[1] as JValue)?.Value as string;
                object value = (jObject[2] as JValue)?.Value;

                // Field and operator must both be strings, otherwise the condition is dropped as
                // null.
                if (fieldName != null && filterOperator != null) {
                    return new GridRequestFilterItem {
                        FieldName = fieldName,
                        Operator = filterOperator,
                        Value = value
                    };
                }
            }

            return null;
        }
    }

    public class GridRequestOptions {
        /// <summary>
        /// Enum match strategies keyed by grid operator. Each compares one enum member's text, its
        /// name or its number, with the already upper-cased search value. For negative operators
        /// (invertMultiCheck) a member is accepted only when both its name and its number pass;
        /// otherwise passing either is enough. "contains" upper-cases the member text itself
        /// because it compares case-sensitively.
        /// </summary>
        private static Dictionary<string, (Func<string, string, bool> filter, bool invertMultiCheck)> enumFilterStrategies =
            new Dictionary<string, (Func<string, string, bool> filter, bool invertMultiCheck)> {
                { "=", ((enumValue, comparableValue) => string.Equals(enumValue, comparableValue, StringComparison.InvariantCultureIgnoreCase), invertMultiCheck: false) },
                { "contains", ((enumValue, comparableValue) => enumValue.ToUpperInvariant().Contains(comparableValue), invertMultiCheck: false) },
                { "<>", ((enumValue, comparableValue) => !string.Equals(enumValue, comparableValue, StringComparison.InvariantCultureIgnoreCase), invertMultiCheck: true) },
                { "startswith", ((enumValue, comparableValue) => enumValue.StartsWith(comparableValue, StringComparison.InvariantCultureIgnoreCase), invertMultiCheck: false) },
                { "endswith", ((enumValue, comparableValue) => enumValue.EndsWith(comparableValue, StringComparison.InvariantCultureIgnoreCase), invertMultiCheck: false) },
                { "notcontains", ((enumValue, comparableValue) => !enumValue.ToUpperInvariant().Contains(comparableValue), invertMultiCheck: true) },
            };

        /// <summary>
        /// A new instance on each access, with Skip 0 and every other setting null.
        /// </summary>
        public static GridRequestOptions Empty => new GridRequestOptions {
            Skip = 0
        };

        public bool? RequireTotalCount { get; set; }
        public int? Skip { get; set; }
        public int? Take { get; set; }
        public string SearchOperation { get; set; }
        public object SearchValue { get; set; }
        /// <summary>
        /// May hold a string, a string sequence, a JArray or a JValue; see SearchExpressions for
        /// how each is read.
        /// </summary>
        public object SearchExpr { get; set; }

        /// <summary>
        /// Normalizes SearchExpr into a list of field names; JSON array entries that convert to
        /// null are dropped, and any other shape gives an empty array, which turns the search off.
        /// </summary>
        private string[] SearchExpressions {
            get {
                switch (SearchExpr) {
                    case string value: {
                        return new[] { value };
                    }

                    case IEnumerable<string> values: {
                        return values.ToArray();
                    }

                    case JArray jArray: {
                        return jArray.Values<string>().Where(x => x != null).Select(x => x).ToArray();
                    }

                    case JValue jValue when jValue.Type == JTokenType.String && jValue.Value is string str: {
                        return new[] { str };
                    }

                    default: {
                        return Array.Empty<string>();
                    }
                }
            }
        }

        public IEnumerable<GridRequestSortItem> Sort { get; set; }

        /// <summary>
        /// The converter accepts the filter in either array form or object form.
        /// </summary>
        [JsonConverter(typeof(GridRequestJsonConverter))]
        public GridRequestFilter Filter { get; set; }

        /// <summary>
        /// A resolved field name, plus the matching property when the entity type has one; a null
        /// PropertyInfo means no enum or TimeSpan handling is done for that field.
        /// </summary>
        private class NameAssociation {
            public PropertyInfo PropertyInfo { get; }
            public string Name { get; }

            public NameAssociation(string name) {
                Name = name;
            }

            public NameAssociation(PropertyInfo propertyInfo) {
                Name = propertyInfo.Name;
                PropertyInfo = propertyInfo;
            }
        }

        private class NameAssociations {
            private Dictionary<string, NameAssociation> TypeDictionary {
                get; set;
            }

            private Func<string, string> Renamer {
                get; set;
            }

            /// <summary>
            /// Applies the renamer first, then looks up names without a dot case-insensitively, so
            /// "orderdate" resolves to the property's own casing "OrderDate". Dotted paths and
            /// unknown names come back as a new association holding the renamed text.
            /// </summary>
            public NameAssociation Get(string name) {
                if (Renamer != null) {
                    name = Renamer(name);
                }

                if (TypeDictionary != null && name.Split('.').Length == 1) {
                    if (TypeDictionary.TryGetValue(name.ToUpperInvariant(), out NameAssociation n)) {
                        return n;
                    }
                }

                return new NameAssociation(name);
            }

            public NameAssociations(Type t) : this(t, null) { }

            public NameAssociations(Func<string, string> renamer) : this(null, renamer) { }

            public NameAssociations(Type t, Func<string, string> renamer) {
                // Keys are upper-cased property names; ToDictionary throws ArgumentException if
                // two public properties map to the same key.
                TypeDictionary = t != null ? t.GetProperties().ToDictionary(p => p.Name.ToUpperInvariant(), p => new NameAssociation(p)) : null;
                Renamer = renamer;
            }
        }

        /// <summary>
        /// Makes one copy of item per value, each with that value, under a list combined by useOr;
        /// null values give an empty list.
        /// </summary>
        private static FilterList ConvertToList(FilterField item, IEnumerable<object> values, bool useOr) {
            FilterList result = new FilterList { Or = useOr };

            if (values == null) {
                return result;
            }


            foreach (object value in values) {
                result.Items.Add(
                    new FilterField {
                        FieldName = item.FieldName,
                        Operator = item.Operator,
                        IsNot = item.IsNot,
                        Value = value
                    });
            }

            return result;
        }

        /// <summary>
        /// Replaces a text condition on an enum field with an OR of "=" conditions on the matching
        /// members' numeric values. For enum {Active=1, Closed=2}, operator "&lt;&gt;" and value
        /// "1": Active fails on its number, so the result is Closed only, giving field = 2. An
        /// unknown operator or a null input returns null, and the caller then passes the text
        /// through unchanged.
        /// </summary>
        private static FilterList BuildFilterForEnum(string value, string @operator, NameAssociation association) {
            if (value == null || @operator == null) {
                return null;
            }

            value = value.ToUpperInvariant();

            if (!enumFilterStrategies.TryGetValue(@operator, out var strategy)) {
                return null;
            }

            // For a Nullable enum the underlying enum type supplies the members.
            var enumValues = (association.PropertyInfo?.PropertyType != null ? Nullable.GetUnderlyingType(association.PropertyInfo.PropertyType) ?? association.PropertyInfo.PropertyType : null)?.GetEnumValues();
            var acceptableEnums = enumValues?
                .OfType<Enum>()
                .Where(x => strategy.invertMultiCheck
                    ? (strategy.filter(x.ToString(), value) && strategy.filter(Convert.ToInt32(x).ToString(), value))
                    : (strategy.filter(x.ToString(), value) || strategy.filter(Convert.ToInt32(x).ToString(), value)))
                .Cast<int>()
                .DefaultIfEmpty(int.MinValue)
                .Cast<object>();

            var acceptedValuesList = acceptableEnums?.ToList();

            FilterList enumEqualListOr = ConvertToList(
                new FilterField {
                    FieldName = association.Name,
                    Operator = "=",
                    IsNot = false,
                },
                acceptedValuesList,
                true);

            return enumEqualListOr;
        }

        /// <summary>
        /// True for an enum type or a Nullable of one; null gives false.
        /// </summary>
        private static bool IsEnum(Type propertyType) {
            if (propertyType == null) {
                return false;
            }

            if (propertyType.IsEnum) {
                return true;
            }

            if (Nullable.GetUnderlyingType(propertyType)?.IsEnum == true) {
                return true;
            }

            return false;
        }

        /// <summary>
        /// True for TimeSpan or Nullable TimeSpan; null gives false.
        /// </summary>
        private static bool IsTimeSpan(Type propertyType) {
            if (propertyType == null) {
                return false;
            }

            var propType = Nullable.GetUnderlyingType(propertyType) ?? propertyType;
            if (propType == typeof(TimeSpan)) {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Maps the wire tree onto the internal tree. A condition without a field or operator
        /// becomes null, a list drops null children and is itself null when none remain, so an
        /// empty group disappears from its parent. Any other node, including a null entry, reaches
        /// the NotImplementedException.
        /// </summary>
        private static FilterItem GetFilterItem(GridRequestFilter gridFilter, NameAssociations nameAssociations) {
            if (gridFilter is GridRequestFilterItem gridFilterItem) {
                if (gridFilterItem.FieldName == null || gridFilterItem.Operator == null) {
                    return null;
                }

                NameAssociation nameAssociation = nameAssociations.Get(gridFilterItem.FieldName);

                if (string.IsNullOrEmpty(nameAssociation.Name)) {
                    return null;
                }

                FilterField filterField = new FilterField {
                    FieldName = nameAssociation.Name,
                    IsNot = gridFilter.Not.GetValueOrDefault()
                };

                // Only string values on enum fields go through the enum rewrite; numeric values
                // keep the plain condition.
                if (IsEnum(nameAssociation.PropertyInfo?.PropertyType) && gridFilterItem.Value is string) {
                    if (BuildFilterForEnum(gridFilterItem.Value?.ToString(), gridFilterItem.Operator, nameAssociation) is FilterList filterForEnum) {
                        return filterForEnum;
                    }
                }

                // For TimeSpan fields, text such as "01:30" is parsed directly, and a full
                // date-time string falls back to its time of day. The parsed value is written back
                // onto the request node itself.
                if (IsTimeSpan(nameAssociation.PropertyInfo?.PropertyType)) {
                    if (TimeSpan.TryParse(gridFilterItem.Value?.ToString(), out var timeSpanValue)) {
                        gridFilterItem.Value = timeSpanValue;
                    } else if (DateTime.TryParse(gridFilterItem.Value?.ToString(), out var dateTimeValue)) {
                        gridFilterItem.Value = dateTimeValue.TimeOfDay;
                    }
                }

                filterField.Value = gridFilterItem.Value;
                filterField.Operator = gridFilterItem.Operator;

                return filterField;
            }

            if (gridFilter is GridRequestFilterList gridFilterList) {
                FilterList filterList = new FilterList {
                    Or = gridFilterList.IsOr.GetValueOrDefault(),
                    IsNot = gridFilterList.Not.GetValueOrDefault(),
                };

                foreach (GridRequestFilter gridSubFilter in gridFilterList.Items) {
                    FilterItem filterItem = GetFilterItem(gridSubFilter, nameAssociations);

                    if (filterItem != null) {
                        filterList.Items.Add(filterItem);
                    }
                }

                return filterList.Items.Count > 0 ? filterList : null;
            }

            throw new NotImplementedException();
        }

        /// <summary>
        /// Copies Take and Skip as given; sort keys whose names resolve to an empty string are
        /// skipped.
        /// </summary>
        private FilterOptions ToFilterOptions(NameAssociations nameAssociations) {
            FilterOptions filterOptions = new FilterOptions {
                Take = Take,
                Skip = Skip
            };

            if (Sort != null) {
                foreach (GridRequestSortItem sortItem in Sort) {
                    NameAssociation nameAssociation = nameAssociations.Get(sortItem.Selector);

                    if (!string.IsNullOrEmpty(nameAssociation?.Name)) {
                        filterOptions.Order.Add(new FieldOrder { FieldName = nameAssociation.Name, IsDesc = sortItem.Desc });
                    }
                }
            }

            FilterItem searchFilterItem = null;
            var searchExpressions = SearchExpressions;

            // Search runs only for the "contains" operation with a value and at least one search
            // field; other operations are ignored.
            if (SearchOperation == "contains" && SearchValue != null && searchExpressions != null && searchExpressions.Length > 0) {
                // The search text is split on spaces; every word must match: each word gives a
                // condition per field, the conditions for all fields are combined with OR, and the
                // words with AND. For example "ab cd" over fields A and B yields (A∋ab OR B∋ab)
                // AND (A∋cd OR B∋cd).
                string[] searchValues = SearchValue?.ToString()?.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries)
                        .Select(s => s.Trim()).Where(s => !string.IsNullOrEmpty(s)).ToArray();

                // Distinct compares associations by reference, so repeated names of known
                // properties collapse into one, while repeats of unknown names each stay.
                NameAssociation[] searchFields = searchExpressions.Select(t => nameAssociations.Get(t)).Where(s => !string.IsNullOrEmpty(s?.Name)).Distinct().ToArray();

                if (searchValues != null && searchValues.Length > 0 && searchFields.Length > 0) {
                    FilterList orFilterList = new FilterList {
                        Or = false,
                        IsNot = false
                    };

                    foreach (string searchValue in searchValues) {
                        FilterList andFilterList = new FilterList {
                            Or = true,
                            IsNot = false
                        };

                        foreach (NameAssociation searchField in searchFields) {
                            andFilterList.Items.Add(new FilterField {
                                FieldName = searchField.Name,
                                IsNot = false,
                                Operator = "contains",
                                Value = searchValue
                            });
                        }

                        // A word group with only one field is added as that bare condition instead
                        // of a one-item list.
                        switch (andFilterList.Items.Count) {
                            case 0:
                                break;

                            case 1:
                                FilterItem filterItem = andFilterList.Items[0];
                                orFilterList.Items.Add(filterItem);
                                break;

                            default:
                                orFilterList.Items.Add(andFilterList);
                                break;
                        }
                    }

                    // A single word's condition becomes the search filter directly; several are
                    // kept in their AND list.
                    switch (orFilterList.Items.Count) {
                        case 0:
                            break;

                        case 1:
                            searchFilterItem = orFilterList.Items[0];
                            break;

                        default:
                            searchFilterItem = orFilterList;
                            break;
                    }
                }
            }

            // When the request filter resolves to nothing, only the search applies; when both
            // exist they are joined with AND.
            if (Filter != null) {
                filterOptions.Filter = GetFilterItem(Filter, nameAssociations);

                if (filterOptions.Filter == null) {
                    filterOptions.Filter = searchFilterItem;
                }
                else if (searchFilterItem != null) {
                    FilterList searchQueryAndFilter = new FilterList {
                        IsNot = false,
                        Or = false
                    };

                    searchQueryAndFilter.Items.Add(filterOptions.Filter);
                    searchQueryAndFilter.Items.Add(searchFilterItem);

                    filterOptions.Filter = searchQueryAndFilter;
                }
            }
            else {
                filterOptions.Filter = searchFilterItem;
            }

            return filterOptions;
        }

        /// <summary>
        /// Case-insensitive matching against the type's properties, without renaming.
        /// </summary>
        public FilterOptions ToFilterOptions(Type type) {
            var assoc = new NameAssociations(type);
            return ToFilterOptions(assoc);
        }

        /// <summary>
        /// Names pass only through the renamer, with no property data, so enum and TimeSpan values
        /// are left as sent.
        /// </summary>
        public FilterOptions ToFilterOptions(Func<string, string> renamer) {
            var assoc = new NameAssociations(renamer);
            return ToFilterOptions(assoc);
        }

        /// <summary>
        /// Names go through the renamer first, then the property lookup.
        /// </summary>
        public FilterOptions ToFilterOptions(Type t, Func<string, string> renamer) {
            var assoc = new NameAssociations(t, renamer);
            return ToFilterOptions(assoc);
        }
    }

    public static class GridRequestProcessor {
        /// <summary>
        /// With null options the whole query is returned and TotalCount stays null. Otherwise the
        /// page is fetched first; when RequireTotalCount is set, a second query counts the rows
        /// passing options.Filter.
        /// </summary>
        public static GridRequestResult<T> ToGridRequestResult<T>(this IQueryable<T> query, GridRequestOptions gridOptions, Func<string, string> renamer = null, Func<Enum, string> localizer = null) {
            if (gridOptions == null) {
                return new GridRequestResult<T> {
                    Data = query.ToArray(),
                    TotalCount = null,
                };
            }

            FilterOptions options = gridOptions.ToFilterOptions(typeof(T), renamer);
            bool requireTotalCount = gridOptions.RequireTotalCount.GetValueOrDefault();

            T[] res = DynamicLinqService.Options(query, options, localizer).ToArray();

            int? totalCount = requireTotalCount ? (int?)DynamicLinqService.Where(query, options.Filter).Count() : null;

            return new GridRequestResult<T> {
                Data = res,
                TotalCount = totalCount,
            };
        }

        /// <summary>
        /// The postprocessor receives entity and DTO pairs after mapping; data is read back from
        /// that same array, so DTOs it replaces through the array are returned.
        /// </summary>
        public static GridRequestResult<TDto> ToGridRequestResult<T, TDto>(this IQueryable<T> query, GridRequestOptions gridOptions, Func<T, TDto> mapper, Func<string, string> renamer = null, Action<(T, TDto)[]> postprocessor = null, Func<Enum, string> localizer = null) {
            FilterOptions options = gridOptions.ToFilterOptions(typeof(T), renamer);
            bool requireTotalCount = gridOptions.RequireTotalCount.GetValueOrDefault();

            T[] res = DynamicLinqService.Options(query, options, localizer).ToArray();

            TDto[] data;

            if (postprocessor != null) {
                (T Entity, TDto Dto)[] t = res.Select(x => (x, mapper(x))).ToArray();

                postprocessor(t);

                data = t.Select(x => x.Dto).ToArray();
            }
            else {
                data = res.Select(x => mapper(x)).ToArray();
            }

            int? totalCount = requireTotalCount ? (int?)DynamicLinqService.Where(query, options.Filter).Count() : null;

            return new GridRequestResult<TDto> {
                Data = data,
                TotalCount = totalCount,
            };
        }

        /// <summary>
        /// The page is fetched asynchronously with the token, but the total count still runs
        /// through a synchronous Count without it.
        /// </summary>
        public static async Task<GridRequestResult<TDto>> ToGridRequestResultAsync<T, TDto>(this IQueryable<T> query, GridRequestOptions gridOptions, Func<T, TDto> mapper, Func<string, string> renamer = null, Action<(T, TDto)[]> postprocessor = null, Func<Enum, string> localizer = null, CancellationToken cancellationToken = default) {
            FilterOptions options = gridOptions.ToFilterOptions(typeof(T), renamer);
            bool requireTotalCount = gridOptions.RequireTotalCount.GetValueOrDefault();

            T[] res = await DynamicLinqService.Options(query, options, localizer).ToArrayAsync(cancellationToken);

            TDto[] data;

            if (postprocessor != null) {
                (T Entity, TDto Dto)[] t = res.Select(x => (x, mapper(x))).ToArray();

                postprocessor(t);

                data = t.Select(x => x.Dto).ToArray();
            }
            else {
                data = res.Select(x => mapper(x)).ToArray();
            }

            int? totalCount = requireTotalCount ? (int?)DynamicLinqService.Where(query, options.Filter).Count() : null;

            return new GridRequestResult<TDto> {
                Data = data,
                TotalCount = totalCount,
            };
        }

        public static int GetCount<T>(this IQueryable<T> query, GridRequestOptions gridOptions) {
            return GetCount<T>(query, gridOptions, null);
        }

        /// <summary>
        /// Clears Skip, Take and Sort on the caller's options object before counting, so that
        /// object later carries no paging or sorting.
        /// </summary>
        public static int GetCount<T>(this IQueryable<T> query, GridRequestOptions gridOptions, Func<string, string> renamer) {
            if (gridOptions == null) {
                return query.Count();
            }

            gridOptions.Skip = null;
            gridOptions.Take = null;
            gridOptions.Sort = null;

            FilterOptions options = gridOptions.ToFilterOptions(typeof(T), renamer);

            return DynamicLinqService.Options(query, options, null).Count();
        }

        /// <summary>
        /// Upper-cases an ASCII lower-case letter at the start and after each dot, so
        /// "customer.firstName" becomes "Customer.FirstName".
        /// </summary>
        public static string CamelCaseRenamer(string arg) {
            return Regex.Replace(arg, @"(^|\.)([a-z])", r => r.Groups[1].Value + r.Groups[2].Value.ToUpper());
        }
    }

    /// <summary>
    /// Paged result; TotalCount is null when no count was requested.
    /// </summary>
    public class GridRequestResult<T> {
        public int? TotalCount { get; set; }

        public T[] Data { get; set; }

        public GridRequestResult() {
        }

        public GridRequestResult(T[] data, int? totalCount = null) {
            Data = data;
            TotalCount = totalCount;
        }

        /// <summary>
        /// A new empty result with TotalCount 0 on each access.
        /// </summary>
        public static GridRequestResult<T> Empty => new GridRequestResult<T> {
            Data = Array.Empty<T>(),
            TotalCount = 0,
        };
    }

    /// <summary>
    /// Selector is resolved through NameAssociations like any filter field name.
    /// </summary>
    public class GridRequestSortItem {
        public string Selector { get; set; }

        public bool Desc { get; set; }
    }
}
