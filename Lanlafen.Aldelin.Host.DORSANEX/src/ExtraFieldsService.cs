/*
 * Manages extra-field definitions stored as ExtraField entities and moves their values in and out
 * of domain entities. Definitions carry states that combine flags. Update checks a requested state
 * with GetNextState against AllowedTransitions. TryApplyStateImmediately then either removes the
 * record or adjusts the flags, and CompletePendingStates later settles pending additions and
 * deletions. Value methods only see definitions whose state is exactly Added and whose owner type
 * in Domain.Current's model has a field named "AF_" plus the definition name. Values are read and
 * written through the entity indexer under that name and converted to that field's type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using DORSANEX.Core.DO.Exceptions;
using DORSANEX.Core.Localization;
using Microsoft.Extensions.Logging;
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.Orm;
using Lanlafen.Orm.Model;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  public class ExtraFieldsService : IExtraFieldsService
  {
    readonly ILogger<ExtraFieldsService> logger;
    readonly ILocalizationService localizer;
    readonly ExtraFieldValidator validator;
    /// <summary>
    /// Keys are single state flags. A current state matches a key when it has that flag, and the
    /// array lists the target states allowed from it.
    /// </summary>
    private Dictionary<ExtraFieldState, ExtraFieldState[]> AllowedTransitions = new Dictionary<ExtraFieldState, ExtraFieldState[]>()
    {
      { ExtraFieldState.Suspecious, new[] { ExtraFieldState.AwaitForAddition, ExtraFieldState.Added } },
      { ExtraFieldState.Added, new[] { ExtraFieldState.Disabled }  },
      { ExtraFieldState.Disabled, new []{ExtraFieldState.AwaitForAddition, ExtraFieldState.AwaitForDeletion }},
      { ExtraFieldState.AwaitForAddition, new[] { ExtraFieldState.Added } }
    };

    public ExtraFieldsService(ILogger<ExtraFieldsService> logger, ILocalizationService localizer)
    {
      this.logger = logger;
      this.localizer = localizer;
      validator = new ExtraFieldValidator();
    }

    /// <summary>
    /// Returns false instead of throwing when there is no current domain, model or type collection,
    /// as well as when the name is absent.
    /// </summary>
    private bool TryGetTypeFromDomain(string typeName, out TypeInfo typeInfo)
    {
      typeInfo = null;
      return Domain.Current?.Model?.Types?.TryGetValue(typeName, out typeInfo) ?? false;
    }

    /// <summary>
    /// Looks up the model field named "AF_" plus fieldName on the owner type; type stays null
    /// whenever false is returned.
    /// </summary>
    private bool TryGetExtraFieldType(string ownerName, string fieldName, out Type type)
    {
      type = null;
      if (!TryGetTypeFromDomain(ownerName, out var owner))
      {
        return false;
      }
      if (!owner.Fields.TryGetValue("AF_" + fieldName, out var field))
      {
        return false;
      }
      type = field.ValueType;
      return true;
    }

    private ExtraField GetEntity(long key) => GetEntities().SingleOrDefault(x => x.Id == key);
    private IQueryable<ExtraField> GetEntities() => Query.All<ExtraField>();
    public ExtraFieldDto Get(long key) => Get().Where(x => x.Id == key).SingleOrDefault();

    /// <summary>
    /// The projection stays an IQueryable, so the filters in Get(long) and AssertFieldIsNotExists
    /// are composed onto the same query.
    /// </summary>
    public IQueryable<ExtraFieldDto> Get() => GetEntities()
      .Select(x => new ExtraFieldDto
      {
        Caption = x.Caption,
        Name = x.Name,
        Id = x.Id,
        OwnerType = x.OwnerType,
        State = x.State,
        Type = x.Type
      });

    /// <summary>
    /// Runs after GetNextState has put the combined state into dto. It returns true only when the
    /// record was removed, which tells Update to stop because the entity is gone. For the other
    /// handled combinations it rewrites dto.State: for example, AwaitForAddition|Added collapses to
    /// Added, and a Disabled combination collapses to plain Disabled.
    /// </summary>
    private bool TryApplyStateImmediately(ExtraFieldDto dto)
    {
      switch (dto.State)
      {
        case ExtraFieldState.AwaitForDeletion | ExtraFieldState.Added:
          dto.State |= ExtraFieldState.Disabled;
          return false;
        case ExtraFieldState.AwaitForDeletion | ExtraFieldState.Disabled:
          DeleteFromDatabase(dto.Id.Value);
          return true;
        case ExtraFieldState.AwaitForAddition | ExtraFieldState.Added:
          dto.State = ExtraFieldState.Added;
          return false;
        case ExtraFieldState.Disabled:
        case ExtraFieldState.Suspecious | ExtraFieldState.Disabled:
          dto.State = ExtraFieldState.Disabled;
          return false;
        case ExtraFieldState.AwaitForDeletion | ExtraFieldState.Suspecious:
          DeleteFromDatabase(dto.Id.Value);
          return true;
        default:
          return false;
      }
    }

    /// <summary>
    /// Returns the first key flag matched in enumeration order, combined with the requested state,
    /// and drops any other flags of the current state. Example: with current Added|Disabled and
    /// requested AwaitForAddition, the Added key does not allow it but the Disabled key does, so
    /// the result is Disabled|AwaitForAddition. Throws when no key matches.
    /// </summary>
    private ExtraFieldState GetNextState(ExtraFieldState currentState, ExtraFieldState newState)
    {
      foreach (var transition in AllowedTransitions)
      {
        if (currentState.HasFlag(transition.Key) && transition.Value.Contains(newState))
        {
          return transition.Key | newState;
        }
      }
      throw new InvalidExtraFieldStateChange(currentState, newState);
    }

    public void Update(ExtraFieldDto dto)
    {
      // Validation runs before the Id check, so a duplicate name is reported even for a DTO
      // without an Id.
      Validate(dto);
      if (!dto.Id.HasValue)
      {
        // Id is null here, so the exception carries -1.
        throw new EntityNotFoundException<ExtraField>(dto.Id.GetValueOrDefault(-1));
      }
      var entity = GetEntity(dto.Id.Value);
      if (entity == null)
      {
        throw new EntityNotFoundException<ExtraField>(dto.Id.Value);
      }

      // NotAssign or an unchanged state skips the transition check and leaves Update(dto, entity)
      // to decide which properties to copy.
      if (dto.State != entity.State && dto.State != ExtraFieldState.NotAssign)
      {
        // The entity takes the combined state at once. TryApplyStateImmediately may then change
        // dto.State further, and the nested Update copies that final value back.
        dto.State = entity.State = GetNextState(entity.State, dto.State);
        if (TryApplyStateImmediately(dto))
        {
          return;
        }
      }
      Update(dto, entity);
    }

    /// <summary>
    /// A DTO with a state set only updates the state and caption. With NotAssign, the name, owner
    /// and type can still change while the record lacks the Added flag; once it is Added, only the
    /// caption is copied.
    /// </summary>
    private void Update(ExtraFieldDto dto, ExtraField entity)
    {
      if (dto.State != ExtraFieldState.NotAssign)
      {
        entity.State = dto.State;
        entity.Caption = dto.Caption;
        return;
      }
      if ((entity.State & ExtraFieldState.Added) == 0)
      {
        entity.Name = dto.Name;
        entity.OwnerType = dto.OwnerType;
        entity.Type = dto.Type;
        entity.Caption = dto.Caption;
        return;
      }
      if ((entity.State & ExtraFieldState.Added) != 0)
      {
        entity.Caption = dto.Caption;
      }
    }

    /// <summary>
    /// New definitions start Disabled and need ActivateExtraField plus CompletePendingStates before
    /// the value methods, which require exactly Added, will see them.
    /// </summary>
    public long Add(ExtraFieldDto dto)
    {
      Validate(dto);
      var entity = new ExtraField
      {
        State = ExtraFieldState.Disabled,
        Name = dto.Name,
        OwnerType = dto.OwnerType,
        Type = dto.Type
      };
      // The caption assignment runs once for each supported language.
      LocalizationManager.ExecuteForSupportedLanguages(() =>
      {
        entity.Caption = dto.Caption;
      });
      return entity.Id;
    }

    private void Validate(ExtraFieldDto dto)
    {
      validator.Validate(dto);
      AssertFieldIsNotExists(dto);
    }

    private void AssertFieldIsNotExists(ExtraFieldDto dto)
    {
      // A match is another record with the same name and owner type. The check dto.Id != x.Id
      // excludes the record being updated, while dto.Id == 0 treats any match as a conflict.
      var result = Get()
       .Where(x => x.Name == dto.Name && x.OwnerType == dto.OwnerType && (dto.Id == 0 || dto.Id != x.Id))
       .Select(x => new { owner = x.OwnerType })
       .FirstOrDefault();
      if (result != null)
      {
        throw new ExtraFieldAlreadyExistsException(dto.Name, result.owner.GetOwnerName());
      }
    }

    private void DeleteFromDatabase(long key)
    {
      DeleteFromDatabase(x => x.Id == key);
    }

    /// <summary>
    /// Lazily yields definitions whose state is exactly Added (the XOR is zero only then) and whose
    /// "AF_" field exists on the owner's model type, each paired with that field's value type.
    /// Undefined owners and owners absent from the model yield nothing.
    /// </summary>
    public IEnumerable<(ExtraFieldDto dto, Type type)> GetByOwnerFromDomain(ExtraFieldOwnerType ownerType)
    {
      if(ownerType != ExtraFieldOwnerType.Undefined)
      {
        if(!TryGetTypeFromDomain(ownerType.GetOwnerObjectType().Name, out var owner))
        {
          yield break;
        }
        foreach (var dto in Get().Where(x => x.OwnerType == ownerType && (x.State ^ ExtraFieldState.Added) == 0))
        {
          if (owner.Fields.TryGetValue("AF_" + dto.Name, out var field))
          {
            var fieldType = field.ValueType;
            yield return (dto, fieldType);
          }
        }
      }

    }

    public object GetExtraFieldValue<TOwner>(long ownerId, string extraFieldName)
      where TOwner : Entity
    {
      var owner = Query.Single<TOwner>(ownerId);
      return GetExtraFieldValue(owner, extraFieldName);
    }

    public object GetExtraFieldValue<TOwner>(TOwner owner, string extraFieldName)
      where TOwner : Entity
    {
      if (owner is not null)
      {
        // Reads through the entity indexer; a null owner gives null instead of an exception.
        return owner["AF_" + extraFieldName];
      }
      return null;
    }

    public object GetExtraFieldValue<TOwner>(TOwner owner, ExtraFieldDto extraField)
      where TOwner : Entity
    {
      return GetExtraFieldValue(owner, extraField.Name);
    }

    /// <summary>
    /// Entries are matched to active definitions by name, ignoring case. Keys with no definition
    /// are ignored, and definitions without a key keep their value. Conversion failures are logged
    /// for each field, so the remaining fields still get filled.
    /// </summary>
    public void FillExtraFields<T>(T destination, Dictionary<string, string> fields) where T : Entity
    {
      if (fields == null)
      {
        return;
      }
      foreach (var extField in GetByOwnerFromDomain(ExtraFieldOwnerTypeExtensions.GetExtraFireldOwnerType<T>()))
      {
        // Two keys that differ only in case make SingleOrDefault throw here, outside the try
        // block.
        var fieldName = fields.Keys.SingleOrDefault(f => string.Equals(f, extField.dto.Name, StringComparison.InvariantCultureIgnoreCase));
        if (!string.IsNullOrWhiteSpace(fieldName))
        {
          try
          {
            if (!TrySetExtraFieldValue(destination, extField.dto.Name, fields[fieldName], extField.type))
            {
              logger.LogWarning($"Can't set value '{fields[fieldName]}' to field '{extField.dto.Name}' of object '{extField.dto.OwnerType.GetOwnerName()}'");
            }
          }
          catch (Exception exc)
          {
            logger.LogError(exc, "Error");
          }
        }
      }

    }
    /// <summary>
    /// Uses the same matching and logging as the string overload, but passes raw objects to the
    /// converter.
    /// </summary>
    public void FillExtraFields<T>(T destination, Dictionary<string, object> fields) where T : Entity
    {
      if (fields == null)
      {
        return;
      }
      foreach (var extField in GetByOwnerFromDomain(ExtraFieldOwnerTypeExtensions.GetExtraFireldOwnerType<T>()))
      {
        var fieldName = fields.Keys.SingleOrDefault(f => string.Equals(f, extField.dto.Name, StringComparison.InvariantCultureIgnoreCase));
        if (!string.IsNullOrWhiteSpace(fieldName))
        {
          try
          {
            if (!TrySetExtraFieldValue(destination, extField.dto.Name, fields[fieldName], extField.type))
            {
              logger.LogWarning($"Can't set value '{fields[fieldName]}' to field '{extField.dto.Name}' of object '{extField.dto.OwnerType.GetOwnerName()}'");
            }
          }
          catch (Exception exc)
          {
            logger.LogError(exc, "Error");
          }
        }
      }
    }

    private void SetExtraFieldValue<TOwner>(TOwner owner, string fieldName, Type fieldType, object value)
      where TOwner : Entity
    {
      if (value == null)
      {
        // Null becomes the type's default for value types (for example, 0 for int) and stays null
        // for reference types.
        value = fieldType.IsValueType ? Activator.CreateInstance(fieldType) : value;
      }
      try
      {
        // Format and overflow failures are rethrown as InvalidOperationException with a localized
        // message naming the field, type and value; other exceptions pass through unchanged.
        owner["AF_" + fieldName] = ObjectConverter.Convert(value, fieldType);
      }
      catch (FormatException ex)
      {
        throw new InvalidOperationException(localizer.Translate("extraFieldFormatError", fieldName, fieldType, value), ex);
      }
      catch (OverflowException ex)
      {
        throw new InvalidOperationException(localizer.Translate("extraFieldFormatOverflowError", fieldName, fieldType, value), ex);
      }
    }

    public bool TrySetExtraFieldValue<TOwner>(TOwner owner, string fieldName, object value, Type valueType = null)
      where TOwner : Entity
    {
      // With no type given, the type is looked up in the model by the CLR name of TOwner. False
      // means that owner type or field is missing, and nothing is written. When a type is
      // supplied, the method either returns true or throws.
      if (valueType == null && !TryGetExtraFieldType(typeof(TOwner).Name, fieldName, out valueType))
      {
        return false;
      }
      SetExtraFieldValue(owner, fieldName, valueType, value);
      return true;
    }

    /// <summary>
    /// Every active definition is written. A value missing from dto.ExtraFields is written as null,
    /// which resets the field to its type default.
    /// </summary>
    public void FillDomainExtraFieldValues<TDomain, TDto>(TDomain owner, TDto dto)
      where TDomain : Entity
      where TDto : IExtraFieldOwner
    {
      foreach (var item in GetByOwnerFromDomain(ExtraFieldOwnerTypeExtensions.GetExtraFireldOwnerType<TDomain>()))
      {
        if (dto.ExtraFields.TryGetValue(item.dto.Name, out var value))
        {
          SetExtraFieldValue(owner, item.dto.Name, item.type, value);
        }
        else
        {
          SetExtraFieldValue(owner, item.dto.Name, item.type, null);
        }
      }
    }


    public void FillDomainExtraFieldValues<TDomain, TDto>(long ownerId, TDto dto)
      where TDomain : Entity
      where TDto : IExtraFieldOwner
    {
      var owner = Query.Single<TDomain>(ownerId);
      FillDomainExtraFieldValues(owner, dto);
    }

    public void CloneExtraFieldValues<TOwner>(TOwner destination, TOwner source)
      where TOwner : Entity
    {
      foreach (var item in GetByOwnerFromDomain(ExtraFieldOwnerTypeExtensions.GetExtraFireldOwnerType<TOwner>()))
      {
        // Each value goes through the same conversion as any other write, using the field type
        // from the model.
        TrySetExtraFieldValue(destination, item.dto.Name, GetExtraFieldValue(source, item.dto), item.type);
      }
    }

    /// <summary>
    /// Copies each active field's value from the entity into dto.ExtraFields, overwriting existing
    /// keys and leaving unrelated keys in place.
    /// </summary>
    public void FillDtoExtraFieldValues<TDto, TDomain>(TDto dto, TDomain owner)
      where TDto : IExtraFieldOwner
      where TDomain : Entity
    {
      foreach (var extraField in GetByOwnerFromDomain(ExtraFieldOwnerTypeExtensions.GetExtraFireldOwnerType<TDomain>()).Select(x => x.dto))
      {
        dto.ExtraFields[extraField.Name] = GetExtraFieldValue(owner, extraField);
      }
    }

    /// <summary>
    /// AwaitForAddition is accepted from Suspecious and Disabled. The record keeps the pending flag
    /// until CompletePendingStates runs.
    /// </summary>
    public void ActivateExtraField(long key) => ChangeState(key, ExtraFieldState.AwaitForAddition);

    /// <summary>
    /// Sends state changes through Update, so they pass validation and the transition table like
    /// any other edit.
    /// </summary>
    private void ChangeState(long key, ExtraFieldState newState)
    {
      var dto = Get(key);
      dto.State = newState;
      Update(dto);
    }

    public void DisableExtraField(long key) => ChangeState(key, ExtraFieldState.Disabled);
    /// <summary>
    /// Only records with the Disabled flag accept AwaitForDeletion, and those are removed at once;
    /// other states make GetNextState throw.
    /// </summary>
    public void Delete(long key) => ChangeState(key, ExtraFieldState.AwaitForDeletion);

    /// <summary>
    /// Pending additions become plain Added, which replaces all their other flags. Any record
    /// carrying AwaitForDeletion is then removed.
    /// </summary>
    public void CompletePendingStates()
    {
      foreach (var item in GetEntities().Where(x => (x.State & ExtraFieldState.AwaitForAddition) != 0))
      {
        item.State = ExtraFieldState.Added;
      }
      DeleteFromDatabase(x => (x.State & ExtraFieldState.AwaitForDeletion) != 0);
    }

    /// <summary>
    /// Each matching entity is removed one at a time through Remove.
    /// </summary>
    private void DeleteFromDatabase(Expression<Func<ExtraField, bool>> filter)
    {
      foreach (var entity in GetEntities().Where(filter))
      {
        entity.Remove();
      }
    }

    /// <summary>
    /// Despite the name, values flow from each domain entity into its paired DTO. The active
    /// definitions are listed once with ToArray, so the model lookup and query are not repeated for
    /// every pair.
    /// </summary>
    public void FillDomainExtraFieldValues<TDomain, TDto>(IEnumerable<(TDomain domain, TDto dto)> arg)
      where TDomain : Entity
      where TDto : IExtraFieldOwner
    {
      var extraFieldsDto = GetByOwnerFromDomain(ExtraFieldOwnerTypeExtensions.GetExtraFireldOwnerType<TDomain>()).Select(x => x.dto).ToArray();
      foreach (var entity in arg)
      {
        foreach (var extraField in extraFieldsDto)
        {
          entity.dto.ExtraFields[extraField.Name] = GetExtraFieldValue(entity.domain, extraField);
        }
      }
    }
  }
}
