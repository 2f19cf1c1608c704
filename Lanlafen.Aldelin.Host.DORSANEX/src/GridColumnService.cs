/*
 * Builds grid column descriptions (GridColumnOptions) from a CLR type by testing it against a
 * fixed order of type checks and calling one private factory per kind: text, number, boolean,
 * date, enum, Guid, entity, entity set or time span. CreateColumn takes a data field name as given
 * and falls back to a "string" column. CreateColumnWithCaption lower-camel-cases the field name,
 * unwraps Nullable<T> first and falls back to a plain "text" column. It then adds a caption from
 * the title service and the names of any column attributes. Both paths share the same factories,
 * so a change to one factory affects both.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX
{
    using System;
    using System.Linq;
    using Lanlafen.DORSANEX.Host.Contracts;
    using Lanlafen.Orm;
    using Lanlafen.Aldelin.Host.Base;
    using Lanlafen.Reflection;

    public class GridColumnService : IGridColumnService
    {
        /// <summary>
        /// Used only by CreateColumnWithCaption, to look up the caption for an entity type and
        /// field name.
        /// </summary>
        private readonly ITitleService titleService;

        /// <summary>
        /// The checks run top to bottom and the first match wins; a type matching none of them,
        /// such as int? or an arbitrary class, gets a text column. Nullable types are not unwrapped
        /// here, so only DateTime? and DateTimeOffset? reach a typed column.
        /// </summary>
        public GridColumnOptions CreateColumn(Type type, string dataField)
        {
            if (type == typeof(string))
            {
                return CreateTextColumn(dataField);
            }

            if (type == typeof(byte)
                || type == typeof(sbyte)
                || type == typeof(short)
                || type == typeof(ushort)
                || type == typeof(int)
                || type == typeof(uint)
                || type == typeof(long)
                || type == typeof(ulong)
                || type == typeof(float)
                || type == typeof(double)
                || type == typeof(decimal))
            {
                return CreateNumberColumn(dataField, type);
            }

            if (type == typeof(bool))
            {
                return CreateBooleanColumn(dataField);
            }

            if (type == typeof(DateTime)
                || type == typeof(DateTimeOffset)
                || type == typeof(DateTime?)
                || type == typeof(DateTimeOffset?))
            {
                return CreateDateColumn(dataField, type);
            }

            if (type.IsEnum)
            {
                return CreateEnumColumn(dataField, type);
            }

            if (type == typeof(Guid))
            {
                return CreateGuidColumn(dataField);
            }

            // IsSubclassOf is false for the type itself, so a field typed exactly as Entity or
            // EntitySetBase falls through to the text column.
            if (type.IsSubclassOf(typeof(Entity)))
            {
                return CreateEntityColumn(dataField);
            }

			if (type.IsSubclassOf(typeof(EntitySetBase)))
			{
				return this.CreateEntitySetColumn(dataField);
			}

            if (type == typeof(TimeSpan))
            {
                return CreateTimeSpanColumn(dataField);
            }

            return CreateTextColumn(dataField);
        }

        public GridColumnOptions CreateColumnWithCaption(Type fieldType, Type entityType, string fieldName, ColumnGridAttribute[]? attributes = null)
        {
            // The data field uses the lower-camel-cased name, while the caption lookup below keeps
            // the original fieldName.
            var dataField = fieldName.ToLowerCamelCase();
            // Unwrapping means an int? field is handled like int and gets a number column with
            // SimpleFieldTypeModel(int).
            if (fieldType.IsGenericType && fieldType.GetGenericTypeDefinition() == typeof(Nullable<>))
            {
                fieldType = Nullable.GetUnderlyingType(fieldType)!;
            }
            GridColumnOptions column;

            if (fieldType == typeof(string))
            {
                column = CreateTextColumn(dataField);
            }
			else if (fieldType == typeof(byte) || fieldType == typeof(sbyte) || fieldType == typeof(short) || fieldType == typeof(ushort) || fieldType == typeof(int) || fieldType == typeof(uint)
			     || fieldType == typeof(long) || fieldType == typeof(ulong) || fieldType == typeof(float) || fieldType == typeof(double) || fieldType == typeof(decimal))
			{
				column = this.CreateNumberColumn(dataField, fieldType);
			}
			else if (fieldType == typeof(bool))
			{
				column = this.CreateBooleanColumn(dataField);
			}
			else if (fieldType == typeof(DateTime) || fieldType == typeof(DateTimeOffset) || fieldType == typeof(DateTime?) || fieldType == typeof(DateTimeOffset?))
			{
				column = this.CreateDateColumn(dataField, fieldType);
			}
			else if (fieldType.IsEnum)
			{
				column = this.CreateEnumColumn(dataField, fieldType);
			}
			else if (fieldType == typeof(Guid))
			{
				column = this.CreateGuidColumn(dataField);
			}
			else if (fieldType.IsSubclassOf(typeof(Entity)))
			{
				column = this.CreateEntityColumn(dataField);
			}
			else if (fieldType == typeof(TimeSpan))
			{
				column = this.CreateTimeSpanColumn(dataField);
			}
			else if (fieldType.IsSubclassOf(typeof(EntitySetBase)))
			{
				column = this.CreateEntitySetColumn(dataField);
			}
			else
			{
				// Unlike the fallback in CreateColumn, the default here is a "text" column without
				// FieldType or FieldTypeModel set.
				column = this.CreateCustomColumn(dataField, fieldType);
			}

            column.Caption = this.titleService.GetCaption(entityType, fieldName);

            // Only the attribute class names are recorded, not their property values; a null or
            // empty array adds nothing.
            if (attributes != null && attributes.Any())
            {
                foreach (var attribute in attributes)
                {
                    column.Attributes.Add(attribute.GetType().Name);
                }
            }

            return column;
		}

        /// <summary>
        /// Entity and entity set columns are shown as text and cannot be sorted or filtered.
        /// </summary>
        private GridColumnOptions CreateEntityColumn(string dataField)
		{
			return new GridColumnOptions(dataField, "text") { AllowSorting = false, AllowFiltering = false };
		}

		private GridColumnOptions CreateEntitySetColumn(string dataField)
		{
			return new GridColumnOptions(dataField, "text") { AllowSorting = false, AllowFiltering = false };
		}

		private GridColumnOptions CreateCustomColumn(string dataField, Type fieldType)
		{
			return new GridColumnOptions(dataField, "text");
		}

		private GridColumnOptions CreateTextColumn(string dataField)
        {
            return new GridColumnOptions(dataField, "string")
            {
                FieldType = FieldType.Simple,
                FieldTypeModel = new SimpleFieldTypeModel(typeof(string))
            };
        }

        private GridColumnOptions CreateNumberColumn(string dataField, Type type)
        {
            return new GridColumnOptions(dataField, "number")
            {
                FieldType = FieldType.Simple,
                FieldTypeModel = new SimpleFieldTypeModel(type)
            };
        }

        private GridColumnOptions CreateBooleanColumn(string dataField)
        {
            return new GridColumnOptions(dataField, "boolean")
            {
                FieldType = FieldType.Simple,
                FieldTypeModel = new SimpleFieldTypeModel(typeof(bool))
            };
        }

        /// <summary>
        /// Time span columns allow filtering and sorting with the six comparison operators listed,
        /// but are left out of search.
        /// </summary>
        private GridColumnOptions CreateTimeSpanColumn(string dataField)
        {
            return new GridColumnOptions(dataField, "time")
            {
                FieldType = FieldType.Simple,
                FieldTypeModel = new SimpleFieldTypeModel(typeof(TimeSpan)),
                AllowFiltering = true,
                AllowSorting = true,
                AllowSearch = false,
                FilterOperations = new string[] { "=", "<>", "<", ">", "<=", ">=" }
            };
        }

        /// <summary>
        /// Keeps the type it is given, so DateTime and DateTimeOffset (and their nullable forms
        /// coming from CreateColumn) each get their own SimpleFieldTypeModel while sharing one
        /// day-first display format with a 24-hour clock.
        /// </summary>
        private GridColumnOptions CreateDateColumn(string dataField, Type type)
        {
            return new GridColumnOptions(dataField, "date")
            {
                Format = "dd.MM.yyyy HH:mm:ss",
                FieldType = FieldType.Simple,
                FieldTypeModel = new SimpleFieldTypeModel(type)
            };
        }

        /// <summary>
        /// Guid columns are plain "string" columns with no FieldType or FieldTypeModel.
        /// </summary>
        private GridColumnOptions CreateGuidColumn(string dataField)
        {
            return new GridColumnOptions(dataField, "string");
        }

        /// <summary>
        /// A [Flags] enum is shown as a number of its underlying type with sorting and filtering
        /// turned off; for example, a flags enum over int gets a number column with
        /// SimpleFieldTypeModel(int). Any other enum becomes a text column with a lookup built from
        /// the enum type and an EnumFieldTypeModel.
        /// </summary>
        private GridColumnOptions CreateEnumColumn(string dataField, Type enumType)
        {
            var isFlags = AttributeHelper.GetAttribute<FlagsAttribute>(enumType) is not null;

            if (isFlags)
            {
                var column = CreateNumberColumn(dataField, enumType.GetEnumUnderlyingType());
                column.AllowSorting = false;
                column.AllowFiltering = false;

                return column;
            }

            return new GridColumnOptions(dataField, "text")
            {
                Lookup = new LookupOptions(enumType),
                FieldType = FieldType.Enum,
                FieldTypeModel = new EnumFieldTypeModel(enumType)
            };
        }

        public GridColumnService(ITitleService titleService)
        {
            this.titleService = titleService;
        }
    }
}
