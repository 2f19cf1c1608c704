using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.Orm;

namespace Lanlafen.Aldelin.Host.DORSANEX;

/// <summary>
/// Manages definitions of user-defined extra fields and the values those fields hold on domain
/// entities.
/// </summary>
public interface IExtraFieldsService
{
    void Update(ExtraFieldDto entity);

    long Add(ExtraFieldDto entity);

    ExtraFieldDto Get(long key);

    IQueryable<ExtraFieldDto> Get();

    /// <summary>
    /// Batch form: each tuple pairs a domain entity with the DTO whose extra field values are
    /// copied into it.
    /// </summary>
    void FillDomainExtraFieldValues<TDomain, TDto>(IEnumerable<(TDomain domain, TDto dto)> arg)
        where TDomain : Entity
        where TDto : IExtraFieldOwner;

    void Delete(long key);

    /// <summary>
    /// Each definition is returned with its value Type, so callers can convert values before they
    /// are stored.
    /// </summary>
    IEnumerable<(ExtraFieldDto dto, Type type)> GetByOwnerFromDomain(ExtraFieldOwnerType owner);

    /// <summary>
    /// Returns false rather than throwing when the value cannot be set; valueType defaults to null
    /// when it is not given.
    /// </summary>
    bool TrySetExtraFieldValue<TOwner>(TOwner owner, string fieldName, object value, Type valueType = default)
        where TOwner : Entity;

    /// <summary>
    /// Flushes value changes that were recorded but not yet written; call it after a batch of set
    /// operations.
    /// </summary>
    void CompletePendingStates();

    object GetExtraFieldValue<TOwner>(long ownerId, string extraFieldName)
        where TOwner : Entity;

    object GetExtraFieldValue<TOwner>(TOwner owner, ExtraFieldDto extraField)
        where TOwner : Entity;

    object GetExtraFieldValue<TOwner>(TOwner owner, string extraFieldName)
        where TOwner : Entity;

    /// <summary>
    /// Direction is the opposite of FillDomainExtraFieldValues: values are copied from the entity
    /// into the DTO.
    /// </summary>
    void FillDtoExtraFieldValues<TDto, TDomain>(TDto dto, TDomain owner)
        where TDto : IExtraFieldOwner
        where TDomain : Entity;

    /// <summary>
    /// Both entities must have the same type, so their extra field definitions line up.
    /// </summary>
    void CloneExtraFieldValues<TOwner>(TOwner destination, TOwner source)
        where TOwner : Entity;

    /// <summary>
    /// Заполняет ExtraField значения сущности домена, используя данные из объекта дто.
    /// </summary>
    /// <typeparam name="TDomain">Тип сущности домена.</typeparam>
    /// <typeparam name="TDto">Тип дто.</typeparam>
    /// <param name="ownerId">Идентификатор сущности домена.</param>
    /// <param name="dto">Объект передачи данных.</param>
    void FillDomainExtraFieldValues<TDomain, TDto>(long ownerId, TDto dto)
        where TDomain : Entity
        where TDto : IExtraFieldOwner;

    /// <summary>
    /// Заполняет ExtraField значения сущности домена, используя данные из объекта дто.
    /// </summary>
    /// <typeparam name="TDomain">Тип сущности домена.</typeparam>
    /// <typeparam name="TDto">Тип дто.</typeparam>
    /// <param name="owner">Сущность домена.</param>
    /// <param name="dto">Объект передачи данных.</param>
    void FillDomainExtraFieldValues<TDomain, TDto>(TDomain owner, TDto dto)
        where TDomain : Entity
        where TDto : IExtraFieldOwner;

    /// <summary>
    /// The string overload takes raw text values; the object overload takes values that are already
    /// typed.
    /// </summary>
    void FillExtraFields<T>(T destination, Dictionary<string, string> fields)
        where T : Entity;

    void FillExtraFields<T>(T destination, Dictionary<string, object> fields)
        where T : Entity;

    /// <summary>
    /// Activate and disable toggle whether a definition is in use.
    /// </summary>
    void ActivateExtraField(long key);

    void DisableExtraField(long key);
}
