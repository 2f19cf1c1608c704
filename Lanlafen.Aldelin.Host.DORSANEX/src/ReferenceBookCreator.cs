/*
 * Base class that turns lists of field models into reference-book entities. Both public entry
 * points first validate the constrained fields. They then either construct a fresh entity or load
 * the stored one by id, and pass it to FillFields with a flag saying whether it is new. FillFields
 * routes each field to the extra-fields service or to the subclass's FillField, and protected
 * helpers resolve entity references by id.
 */
using DORSANEX.Core.Localization;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.Orm;
using Lanlafen.Orm.Validation;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public abstract class ReferenceBookCreator<TReferenceBook> : IReferenceBookCreator
    where TReferenceBook : ReferenceBookBase, new()
    {
        private readonly IExtraFieldsService extraFieldsService;

        public virtual ReferenceBookBase CreateReferenceBookEntity(List<ReferenceBookRecordFieldModel> fields)
        {
            FieldValidation(fields);
            // The new() constraint lets the base construct the entity. Passing true lets FillField
            // apply creation-only rules, such as default sort orders.
            var referenceBookEntity = new TReferenceBook();
            FillFields(referenceBookEntity, fields, true);
            return referenceBookEntity;
        }

        public virtual ReferenceBookBase GetUpdatedReferenceBookEntity(ReferenceBookRecordModel referenceBookRecordModel)
        {
            FieldValidation(referenceBookRecordModel.Fields);
            var referenceBookEntity = GetReferenceBookEntityById(referenceBookRecordModel.Id);
            FillFields(referenceBookEntity, referenceBookRecordModel.Fields);
            return referenceBookEntity;
        }

        protected virtual void FillFields(TReferenceBook referenceBookEntity, IEnumerable<ReferenceBookRecordFieldModel> fieldModels, bool isEntityNewCreated = false)
        {
            // Names that are not properties of the entity go to the extra-fields service first. If
            // the service does not accept a name, that field goes to FillField, as every property
            // name does.
            var entityFieldsNames = new HashSet<string>(typeof(TReferenceBook).GetProperties().Select(x => x.Name));
            foreach (var field in fieldModels)
            {
                //Filling extra fields
                if (!entityFieldsNames.Contains(field.Name) && extraFieldsService.TrySetExtraFieldValue(referenceBookEntity, field.Name, field.Value))
                {
                    continue;
                }
                //Filling primary fields
                FillField(referenceBookEntity, field, isEntityNewCreated);
            }
        }

        protected abstract void FillField(TReferenceBook referenceBookEntity, ReferenceBookRecordFieldModel model, bool isEntityNewCreated = false);

        private T GetReferenceBookEntityById<T>(long id) where T : class, IEntity
        {
            var key = Key.Create<T>(Lanlafen.Orm.Domain.Current, id);
            return Query.Single<T>(key);
        }

        protected TReferenceBook GetReferenceBookEntityById(long id)
        {
            var key = Key.Create<TReferenceBook>(Lanlafen.Orm.Domain.Current, id);
            return Query.Single<TReferenceBook>(key);
        }

        protected T[] GetEntitySetValues<T>(FieldTypeModel fieldTypeModel) where T : class, IEntity
        {
            var entitySetFieldTypeModel = fieldTypeModel as EntitySetFieldTypeModel;
            // Anything other than an EntitySetFieldTypeModel, including null, throws. Otherwise
            // each id is loaded one by one.
            if (!(fieldTypeModel is EntitySetFieldTypeModel))
            {
                throw new NullReferenceException(nameof(EntitySetFieldTypeModel));
            }

            return entitySetFieldTypeModel.EntityIds.Select(GetReferenceBookEntityById<T>).ToArray();
        }

        protected T GetEntityValue<T>(FieldTypeModel fieldTypeModel) where T : class, IEntity
        {
            var entityFieldTypeModel = fieldTypeModel as EntityFieldTypeModel;
            // Returns null when the model is not an EntityFieldTypeModel or its id is null or 0,
            // so a caller that assigns the result clears the reference.
            return entityFieldTypeModel?.EntityId != null && entityFieldTypeModel.EntityId != 0
                ? GetReferenceBookEntityById<T>(entityFieldTypeModel.EntityId.Value)
                : null;
        }

        /// <summary>
        /// Returns the names of properties marked NotNullOrEmptyConstraint or NotNullConstraint.
        /// Only these fields are checked by FieldValidation.
        /// </summary>
        protected IEnumerable<string> GetUniqueReferenceBookFields()
        {
            return typeof(TReferenceBook)
                .GetProperties()
                .Where(f => f.GetCustomAttribute<NotNullOrEmptyConstraint>() != null
                            || f.GetCustomAttribute<NotNullConstraint>() != null)
                .Select(f => f.Name);
        }

        /// <summary>
        /// Accepts only '#' followed by exactly six hex digits: "#1A2b3C" passes, while "#12345"
        /// and "1A2B3C" fail.
        /// </summary>
        private readonly Regex colorRegex = new Regex("^#[0-9a-fA-F]{6}$");
        protected void FieldValidation(List<ReferenceBookRecordFieldModel> referenceBookRecordModel)
        {

            // Fields whose names match no constrained property skip validation entirely, whatever
            // their type.
            var testableFields = referenceBookRecordModel.Where(model => GetUniqueReferenceBookFields()
                .Any(fieldName => fieldName == model.Name));
            foreach (var field in testableFields)
            {
                switch (field.FieldType)
                {
                    case FieldType.Simple:
                        if (field.Required && field.Value == null)
                        {
                            throw new ArgumentNullException($"Required {FieldType.Simple} field: {field.Name} is NULL");
                        }
                        break;
                    case FieldType.Entity:
                        // Entity values are cast straight to long, so 0 counts as empty.
                        if (field.Required && (long)field.Value == 0)
                        {
                            throw new ArgumentNullException($"Required {FieldType.Entity} field: {field.Name} is empty");
                        }
                        break;
                    case FieldType.EntitySet:
                        break;
                    case FieldType.Enum:
                        break;
                    // The color format is enforced even when the field is not required.
                    case FieldType.Color:
                        if (!colorRegex.IsMatch((string)field.Value))
                        {
                            throw new ArgumentOutOfRangeException("Incorrect color format");
                        }
                        break;
                    // An unrecognized FieldType is rejected instead of being passed through.
                    default:
                        throw new ArgumentOutOfRangeException();

                }
            }
        }

        public ReferenceBookCreator(IExtraFieldsService extraFieldsService)
        {
            this.extraFieldsService = extraFieldsService;
        }
    }
}
