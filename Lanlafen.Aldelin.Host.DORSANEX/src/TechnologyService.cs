/*
 * Creates, updates and removes technologies, mapping each result to the caller's requested type
 * through the profile mapper. Creation builds either a simple technology with its version or an
 * empty technology. Both creation and update set the description and, when any are given, write
 * extra field values.
 */
using System.Collections.Generic;
using System.Linq;
using DORSANEX.Core.DO.Exceptions;
using Lanlafen.Orm;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class TechnologyService(ITechnologyBuilder technologyBuilder
    , IExtraFieldsService extraFieldsService
    , ICommonProfileMapper mapper) : ITechnologyService
{
    public T Create<T>(string name, long productVersionId, string description, Dictionary<string, object> extraFields, bool fillAsSimple)
    {
        ProductVersion productVersion = Query.SingleOrDefault<ProductVersion>(productVersionId);
        Technology result = null;
        if (fillAsSimple)
            result = technologyBuilder.BuildSimpleTechnologyAndTechnologyVersion(name, productVersion).Technology;
        else
            result = technologyBuilder.BuildEmptyTechnology(name, productVersion);

        if (extraFields.Any())
            UpdateExtraFields(result, extraFields);

        result.Description = description;

        return mapper.Map<T>(result);
    }

    public T Update<T>(long id, string description, Dictionary<string, object> extraFields)
    {
        var entity = GetEntity(id);
        entity.Description = description;

        if (extraFields.Any())
            UpdateExtraFields(entity, extraFields);

        return mapper.Map<T>(entity);
    }

    public void Remove(long id) => GetEntity(id).Remove();

    /// <summary>
    /// Throws EntityNotFoundException for an unknown id, so Update and Remove fail instead of
    /// acting on null.
    /// </summary>
    private Technology GetEntity(long id)
    {
        var entity = Query.SingleOrDefault<Technology>(id);
        if (entity == null)
            throw new EntityNotFoundException<Technology>(id);
        return entity;
    }

    /// <summary>
    /// Values are passed on as strings via ToString, and null values stay null.
    /// </summary>
    private void UpdateExtraFields(Technology technology, Dictionary<string, object> extraFields) =>
        extraFieldsService.FillExtraFields(technology, extraFields.ToDictionary(x => x.Key, x => x.Value?.ToString()));
}
