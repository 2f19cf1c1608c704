/*
 * Builds the field keys and display titles of a history-owning entity type, and turns stored
 * history values into readable text. Titles come from properties marked with TitleAttribute plus
 * the type's extra fields, and can be given to the session as a queryable set that history rows
 * are joined against. AddHumanReadableValues deserializes a row's Value and OldValue by its
 * FieldType and formats each one through GetDisplayValue, whose entity output derived services can
 * shape by overriding HistoryEntityFields.
 */
using System.Reflection;
using System.Text;
using DORSANEX.Core.DO.Context;
using DORSANEX.Core.Localization;
using Swashbuckle.AspNetCore.SwaggerGen;
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.Orm;
using Lanlafen.Aldelin.Host.Base;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public abstract class BaseHistoryService
    {
        protected readonly IDatabaseContext dbContext;
        private readonly IExtraFieldsService extraFieldsService;
        private readonly ILocalizationService<LocalizationResources> localizer;
        private readonly ITitleService titleService;

        public BaseHistoryService(ITitleService titleService, IDatabaseContext dbContext, IExtraFieldsService extraFieldsService, ILocalizationService<LocalizationResources> localizer)
        {
            this.titleService = titleService;
            this.dbContext = dbContext;
            this.extraFieldsService = extraFieldsService;
            this.localizer = localizer;
        }

        /// <summary>
        /// The titles are first materialized into a list and passed to the session's Store, so the
        /// in-memory pairs can act as a query source in a database join.
        /// </summary>
        protected IQueryable<(string key, string value)> GetQueryableFieldTitles<T>()
            where T : Entity, IHistoryOwner
        {
            var storedData = GetFieldTitles<T>().Select(item => (item.Item1, item.Item2)).ToList();
            return dbContext.Session.Query.Store(storedData);
        }

        protected (string OriginalFieldName, string FieldTitle)[] GetFieldTitles<T>()
            where T : Entity, IHistoryOwner
        {
            var type = typeof(T);
            var extraFieldOwnerType = ExtraFieldOwnerTypeExtensions.GetExtraFireldOwnerType<T>();
            // Extra-field keys are "AF_" plus the field name, e.g. a field Weight gives the key
            // AF_Weight. Union drops only pairs equal in both key and title, so one key with two
            // titles stays twice.
            var extraFields = extraFieldsService.GetByOwnerFromDomain(extraFieldOwnerType)
                .Select(item => ("AF_" + item.Item1.Name, item.Item1.Caption));

            return type.GetProperties()
                .Where(info => info.HasAttribute<TitleAttribute>())
                .Select(info => (info.Name, titleService.GetCaption(type, info.Name)))
                .Union(extraFields)
                .ToArray();
        }

        protected HistoryItemModel AddHumanReadableValues(HistoryItemModel item)
        {
            // Rows without a FieldType, such as creation entries, are returned untouched because
            // there is no type to deserialize by.
            if (!item.FieldType.HasValue)
            {
                return item;
            }

            // Null or empty strings are left as they are. Otherwise the text is replaced in place,
            // so the same item object comes back modified.
            if (!string.IsNullOrEmpty(item.Value))
            {
                var value = HistorySerializer.DeserializeValue(item.FieldType.Value, item.Value);
                item.Value = GetDisplayValue(value, item);
            }

            if (!string.IsNullOrEmpty(item.OldValue))
            {
                var value = HistorySerializer.DeserializeValue(item.FieldType.Value, item.OldValue);
                item.OldValue = GetDisplayValue(value, item);
            }

            return item;
        }

        /// <summary>
        /// Formatting depends on the runtime type: enums use their localization, booleans become
        /// translated yes or no, HistoryEntity values become a captioned block, and anything else
        /// uses ToString.
        /// </summary>
        private string GetDisplayValue(object value, HistoryItemModel item)
        {
            if (value == null)
            {
                return null;
            }

            var type = value.GetType();
            if (type.IsEnum)
            {
                return ((Enum)value).GetLocalization();
            }

            if (type == typeof(bool))
            {
                if (!((bool)value))
                {
                    return localizer.Translate("no");
                }
                else
                {
                    return localizer.Translate("yes");
                }
            }

            if (value is not HistoryEntity entity)
            {
                return value.ToString();
            }

            // Any exception from a caption lookup or from field enumeration falls back to the raw
            // type name with the id in parentheses.
            try
            {
                var entityTitle = titleService.GetCaption(entity.TypeName);
                if (entity.Unknown)
                {
                    return $"{entityTitle} ({localizer.Translate("unknown")})";
                }

                // The text has several lines: a header with caption and id, then one tab-indented
                // "caption: value" line per field, each ending in a newline.
                var builder = new StringBuilder();
                builder.AppendLine($"{entityTitle} ({entity.Id})");

                foreach (var entityField in HistoryEntityFields(item, entity))
                {
                    var fieldTitle = titleService.GetCaption(entity.TypeName, entityField.FieldName);
                    builder.AppendLine($"\t{fieldTitle}: {entityField.Value}");
                }

                return builder.ToString();
            }
            catch (Exception)
            {
                return $"{entity.TypeName} ({entity.Id})";
            }
        }

        /// <summary>
        /// Override point for derived services to filter or reshape the fields shown for a
        /// referenced entity. The history row is passed in so that the choice can depend on it.
        /// </summary>
        protected virtual IEnumerable<HistoryEntityField> HistoryEntityFields(HistoryItemModel item, HistoryEntity entity)
        {
            return entity.Fields;
        }
    }
}
