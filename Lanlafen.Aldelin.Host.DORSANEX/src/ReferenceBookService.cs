/*
 * Builds an editable description of one reference-book record. The book type is found by name
 * among the domain's persistent types, and the record is loaded by id unless the id is zero. Each
 * qualifying public property becomes a field model with a caption, a required flag, an editor kind
 * and a current or default value. Extra fields registered for the owner type are then appended as
 * simple, non-required fields. Captions come from the title service, and entity lookups go through
 * the shared helper.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Microsoft.Extensions.Logging;
using Lanlafen.Linq;
using Lanlafen.Orm;
using Lanlafen.Orm.Upgrade;
using Lanlafen.Orm.Validation;
using Lanlafen.Aldelin.Host.Base;
using Lanlafen.Reflection;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  /// <summary>
  /// Сервис генерации структуры записей справочника на основании передаваемых аргументов
  /// </summary>
  public class ReferenceBookService : IObjectFactory
  {
    private readonly ITitleService titleService;
    private readonly IExtraFieldsService ExtraFieldsService;

    public ReferenceBookHelper ReferenceBookHelper { get; }

    public ReferenceBookFactory ReferenceBookFactory { get; }

    /// <summary>
    /// Создает модель записи справочника, включая поля, пополняемые справочники из ресурсов, и пользовательские поля
    /// </summary>
    /// <param name="referenceBookTypeName">Тип справочника</param>
    /// <param name="recordId">Идентификатор записи</param>
    /// <returns>Модель записи справочника</returns>
    public ReferenceBookRecordModel CreateReferenceBookRecordModel(string referenceBookTypeName, long recordId, string[] fieldNames = null)
    {
      // Matching is by short type name only, and Single throws if no persistent ReferenceBookBase
      // subclass, or more than one, has that name.
      var referenceBookType = SessionManager.Domain.Configuration.Types.PersistentTypes
        .Single(t => t.IsSubclassOf(typeof(ReferenceBookBase)) && t.Name == referenceBookTypeName);
      return CreateReferenceBookRecordModel(referenceBookType, recordId, fieldNames);
    }

    /// <summary>
    /// Создает модель записи справочника, включая поля, пополняемые справочники из ресурсов, и пользовательские поля
    /// </summary>
    /// <param name="referenceBookType">Тип справочника</param>
    /// <param name="recordId">Идентификатор записи</param>
    /// <returns>Модель записи справочника</returns>
    public ReferenceBookRecordModel CreateReferenceBookRecordModel(Type referenceBookType, long recordId, string[] fieldNames = null)
    {
      var referenceBookName = referenceBookType.Name;
      object referenceBookRecord = null;
      // A zero id means a new record, so nothing is queried and every field value falls back to
      // the defaults chosen in CreateReferenceBookRecordFieldModel.
      if (recordId != default)
      {
        referenceBookRecord = Query.Single(Key.Create(SessionManager.Domain, referenceBookType, recordId));
      }
      var fieldModels = new List<ReferenceBookRecordFieldModel>();
      // A property qualifies if it is localizable, or if it is mapped, not excluded from editing,
      // not recycled, and has a public setter; the CanWrite check ensures GetSetMethod returns a
      // setter.
      var properties = referenceBookType.GetProperties(BindingFlags.Instance | BindingFlags.Public)
        .Where(f => f.GetCustomAttribute<LocalizableFieldAttribute>() != null 
                    || (f.GetCustomAttribute<FieldAttribute>() != null 
                        && f.GetCustomAttribute<IgnoreInEditAttribute>() == null 
                        && f.GetCustomAttribute<RecycledAttribute>() == null
                        && f.CanWrite && f.GetSetMethod(true).IsPublic));
      if (fieldNames != null)
      {
        // The names only narrow the set. Fields keep reflection order rather than the order of the
        // array, and names that match no qualifying property are ignored.
        properties = properties.Where(f => fieldNames.Contains(f.Name));
      }
      fieldModels.AddRange(properties.Select(prop => CreateReferenceBookRecordFieldModel(referenceBookType, prop, GetReferenceBookRecordPropertyValue(referenceBookRecord, prop))));

      //получаем дополнительные поля модели и добавляем их в модель
      var extraFields = ExtraFieldsService.GetByOwnerFromDomain(referenceBookType.Name.GetOwnerType());
      foreach (var extraField in extraFields)
      {
        // For a new record the cast yields null, so the service is asked for a value without a
        // record.
        var extraFieldValue = ExtraFieldsService.GetExtraFieldValue(referenceBookRecord as ReferenceBookBase, extraField.Item1);
        // Extra fields are always marked not required and always use the simple editor kind.
        var fieldModel = new ReferenceBookRecordFieldModel(extraField.Item1.Name, extraField.Item1.Caption, false, FieldType.Simple, new SimpleFieldTypeModel(extraField.Item2), extraFieldValue);
        fieldModels.Add(fieldModel);
      }
      return new ReferenceBookRecordModel(recordId, referenceBookName, fieldModels);
    }

    /// <summary>
    /// Reads the property from an existing record. For a new record, only properties whose
    /// reflected type is exactly the control-program or subprogram book, and whose type is the
    /// program-type book, are given a default: the predefined Production type matched by InnerGuid.
    /// SingleOrDefault gives null if that record is absent.
    /// </summary>
    private object GetReferenceBookRecordPropertyValue(object referenceBookRecord, PropertyInfo property)
    {
      object value = null;
      if (referenceBookRecord != null)
      {
        value = property.GetValue(referenceBookRecord);
      }
      else if (property.ReflectedType == typeof(ReferenceBookOfControlPrograms) || property.ReflectedType == typeof(ReferenceBookOfSubprograms))
      {
        if (property.PropertyType == typeof(ReferenceBookOfControlProgramType))
        {
          value = Query.All<ReferenceBookOfControlProgramType>().SingleOrDefault(t => t.InnerGuid == PredefinedData.PredefinedControlProgramTypes.Production.InnerGuid);
        }
      }
      return value;
    }

    /// <summary>
    /// Создает модель поля записи справочника
    /// </summary>
    /// <param name="referenceBookType">Тип справочника</param>
    /// <param name="propertyInfo">Описание поля справочника</param>
    /// <param name="fieldValue">Значение поля справочника</param>
    /// <returns>Модель поля записи справочника</returns>
    public ReferenceBookRecordFieldModel CreateReferenceBookRecordFieldModel(Type referenceBookType, PropertyInfo propertyInfo, object fieldValue)
    {
      // The editor kind is picked by the first matching branch, in this order: entity, entity set,
      // enum, color string, text string, range-bounded int, then simple. A missing value is then
      // replaced by a type-specific default where one exists.
      var fieldName = propertyInfo.Name;
      var caption = titleService.GetCaption(referenceBookType, propertyInfo.Name);
      var isRequired = CheckFieldOnRequired(referenceBookType, propertyInfo.Name);
      var fieldType = FieldType.Simple;
      FieldTypeModel fieldTypeModel;
      object fieldValueModel = null;
      // This flag only takes effect for text fields; other string kinds ignore it.
      var canInsertTags = propertyInfo.PropertyType == typeof(string)
         && propertyInfo.GetCustomAttribute<CanInsertTagsFieldAttribute>() != null;

      if (propertyInfo.PropertyType.IsSubclassOf(typeof(Entity)))
      {
        fieldType = FieldType.Entity;
        fieldTypeModel = new EntityFieldTypeModel(propertyInfo.PropertyType, fieldValue, ReferenceBookHelper);
        // The entity itself is replaced by its id, and an id of zero becomes null so the field
        // reads as empty.
        fieldValue = ((EntityFieldTypeModel)fieldTypeModel).EntityId;
        if ((long)fieldValue == default)
        {
          fieldValue = null;
        }
      }
      else if (propertyInfo.PropertyType.IsSubclassOf(typeof(EntitySetBase)))
      {
        fieldType = FieldType.EntitySet;
        fieldTypeModel = new EntitySetFieldTypeModel(propertyInfo.PropertyType, fieldValue, ReferenceBookHelper);
        // An entity set is passed on as an array of the ids it contains.
        fieldValue = ((EntitySetFieldTypeModel)fieldTypeModel).EntityIds.ToArray();
      }
      else if (propertyInfo.PropertyType.IsEnum || TypeHelper.IsNullable(propertyInfo.PropertyType) && Nullable.GetUnderlyingType(propertyInfo.PropertyType).IsEnum)
      {
        fieldType = FieldType.Enum;
        fieldTypeModel = new EnumFieldTypeModel(propertyInfo.PropertyType);
      }
      else if (propertyInfo.PropertyType == typeof(string) && propertyInfo.GetCustomAttribute<ColorFieldAttribute>() != null)
      {
        fieldType = FieldType.Color;
        fieldTypeModel = new SimpleFieldTypeModel(propertyInfo.PropertyType);
      }
      else if (propertyInfo.PropertyType == typeof(string) && propertyInfo.GetCustomAttribute<TextFieldAttribute>() != null)
      {
        fieldType = FieldType.Textarea;
        fieldTypeModel = new SimpleFieldTypeModel(propertyInfo.PropertyType) { CanIsertTags = canInsertTags };
      }
      else if (propertyInfo.PropertyType == typeof(int) && propertyInfo.GetCustomAttribute<RangeConstraint>() != null)
      {
        var displayOrderRange = propertyInfo.GetCustomAttribute<RangeConstraint>();
        var rangeMin = (int)displayOrderRange.Min;
        var rangeMax = (int)displayOrderRange.Max;
        // The range constraint becomes a fixed list of choices. For example, Min 1 and Max 5
        // produce the entries 1 to 5, while Max below Min gives an empty list because of Math.Max.
        var dataSource = Enumerable.Range(rangeMin, Math.Max(0, rangeMax - rangeMin + 1)).Select(i => new LookupDataSource(i, i.ToString())).ToArray();
        fieldType = FieldType.Enum;
        fieldTypeModel = new EnumFieldTypeModel() { Lookup = new LookupOptions() { DataSource = dataSource } };
      }
      else
      {
        fieldType = FieldType.Simple;
        // When present, the integer attribute gives the simple editor its bounds and step.
        var integerFieldAttr = AttributeHelper.GetAttribute<IntegerFieldAttribute>(propertyInfo);
        if (integerFieldAttr != null)
        {
          fieldTypeModel = new SimpleFieldTypeModel(propertyInfo.PropertyType) { MinValue = integerFieldAttr.Min, MaxValue = integerFieldAttr.Max, Step = integerFieldAttr.Step };
        }
        else
        {
          fieldTypeModel = new SimpleFieldTypeModel(propertyInfo.PropertyType);
        }
      }

      // A null value gets a default only for plain enums (their zero value), for the SortOrder of
      // ordered books, and for bool (false). All other types stay null.
      if (fieldValue == null)
      {
        if (propertyInfo.PropertyType.IsEnum)
        {
          fieldValueModel = Activator.CreateInstance(propertyInfo.PropertyType);
        }
        else if (referenceBookType.IsSubclassOf(typeof(OrderedReferenceBook)) && propertyInfo.Name == nameof(OrderedReferenceBook.SortOrder))
        {
          // Reflection is needed because the book type is known only at run time. The generic
          // argument inside nameof only supplies the method name, and Invoke with null arguments
          // calls it as a static, parameterless method.
          fieldValueModel = typeof(OrderedReferenceBookCreator<>)
            .MakeGenericType(referenceBookType)
            .GetMethod(nameof(OrderedReferenceBookCreator<ReferenceBookReasonsOfDowntime>.GetNextSortOrder))
            .Invoke(null, null);
        }
        else if (propertyInfo.PropertyType == typeof(bool))
        {
          fieldValueModel = false;
        }
      }
      else
      {
        fieldValueModel = fieldValue;
      }

      return new ReferenceBookRecordFieldModel(fieldName, caption, isRequired, fieldType, fieldTypeModel, fieldValueModel);
    }

    /// <summary>
    /// A field is required when it carries either a NotNullOrEmpty or a NotNull constraint. Single
    /// throws if no matching public property exists or if more than one does.
    /// </summary>
    private bool CheckFieldOnRequired(Type entityType, string fieldName)
    {
      var property = entityType.GetProperties(BindingFlags.Instance | BindingFlags.Public).Single(f => (f.Name == fieldName && f.GetCustomAttribute<RecycledAttribute>() == null) || (f.Name == fieldName && f.GetCustomAttribute<LocalizableFieldAttribute>() != null));
      var notNullOrEmptyAttr = AttributeHelper.GetAttribute<NotNullOrEmptyConstraint>(property);
      var notNullAttr = AttributeHelper.GetAttribute<NotNullConstraint>(property);
      return notNullOrEmptyAttr != null || notNullAttr != null;
    }

    public ReferenceBookService(ITitleService titleService, ReferenceBookHelper referenceBookHelper, ReferenceBookFactory referenceBookFactory, IExtraFieldsService extraFieldsService)
    {
      // Only the title service is checked for null; the other dependencies are stored as given.
      this.titleService = titleService ?? throw new ArgumentNullException(nameof(titleService));
      this.ReferenceBookHelper = referenceBookHelper;
      this.ReferenceBookFactory = referenceBookFactory;
      this.ExtraFieldsService = extraFieldsService;
    }
  }
}
