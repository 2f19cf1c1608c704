/*
 * Converts task objects to result types and other targets with AutoMapper, using the profiles the
 * profile provider supplies. The constructor builds and validates one mapper configuration;
 * CanMap, Map and MapAll then look up type maps whose source type equals the runtime type exactly.
 * Map(object) converts to a single target, while MapAll lazily yields one converted object per
 * matching type map, which the result serializer tries in turn until one can be serialized.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AutoMapper;
using AutoMapper.Internal;
using DORSANEX.Core.Localization;

namespace DORSANEX.Core.ImportExport;

public class XmlTaskMapper : IXmlTaskMapper
{
    private readonly IMapper mapper;
    private readonly ILocalizationService localizer;

    public XmlTaskMapper(IXmlTaskProfileProvider profileProvider, ILocalizationService localizer)
    {
        var configuration = new MapperConfiguration(cfg =>
        {
            foreach (Profile profile in profileProvider.GetProfiles())
            {
                cfg.AddProfile(profile);
            }
        });

        // Validation happens once here, so a profile with unmapped destination members throws
        // while the mapper is being built rather than on the first mapping.
        configuration.AssertConfigurationIsValid();

        this.mapper = configuration.CreateMapper();
        this.localizer = localizer;
    }

    /// <summary>
    /// Types are compared exactly, so a map registered for a base type does not count for a derived
    /// source type.
    /// </summary>
    public bool CanMap(Type sourceType, Type destinationType)
    {
        return
             mapper.ConfigurationProvider.Internal()
                .GetAllTypeMaps()
                 .Where(m => m.SourceType == sourceType)
                 .Where(m => m.DestinationType == destinationType)
                 .Any();
    }

    public TResult Map<TResult>(object result) where TResult : XmlTaskResultBase
    {
        if (result == null)
        {
            return null;
        }

        if (result is TResult)
        {
            return (TResult)result;
        }

        return this.Map<TResult>(result.GetType(), result);
    }

    public TResult Map<TResult>(Type type, object value) where TResult : XmlTaskResultBase
    {
        return (TResult)mapper.Map(value, type, typeof(TResult));
    }

    public TResult Map<T, TResult>(T value) where TResult : XmlTaskResultBase
    {
        return mapper.Map<T, TResult>(value);
    }

    /// <summary>
    /// Null input returns null; otherwise the first type map found for the exact runtime type
    /// decides the target, and no match throws with a translated message.
    /// </summary>
    public object Map(object inputObject)
    {
        if (inputObject != null)
        {
            Type sourceType = inputObject.GetType();

            TypeMap[] typeMaps = mapper.ConfigurationProvider.Internal()
                .GetAllTypeMaps()
                .Where(m => m.SourceType == sourceType)
                .ToArray();

            if (typeMaps.Length == 0)
            {
                throw new InvalidOperationException(localizer.Translate("typeConverterNotFound"));
            }

            TypeMap typeMap = typeMaps.First();

            return mapper.Map(inputObject, typeMap.SourceType, typeMap.DestinationType);
        }

        return null;
    }

    /// <summary>
    /// This is an iterator, so nothing runs, the no-match exception included, until the caller
    /// starts enumerating; null input yields an empty sequence.
    /// </summary>
    public IEnumerable<object> MapAll(object inputObject)
    {
        if (inputObject != null)
        {
            Type sourceType = inputObject.GetType();

            TypeMap[] typeMaps = mapper.ConfigurationProvider.Internal()
                .GetAllTypeMaps()
                .Where(m => m.SourceType == sourceType)
                .ToArray();

            if (typeMaps.Length == 0)
            {
                throw new InvalidOperationException(
                    localizer.Translate("typeConverterForTypeNotFound", inputObject.GetType().Name));
            }

            foreach (TypeMap typeMap in typeMaps)
            {
                object mappedObject = mapper.Map(inputObject, typeMap.SourceType, typeMap.DestinationType);
                yield return mappedObject;
            }
        }
    }
}
