/*
 * Builds the editable property lists that a tool type component shows, drawn from the ISO and GTC
 * catalogues through the two providers. GetForComponent loads the component, its tool type and its
 * stored property rows from the repositories, then hands them to GetForProperties.
 * GetForProperties chooses a path by the type's kind: it either returns the stored rows or builds
 * the catalogue list with GetForIso or GetForGtc and merges stored Id and Value into it. Catalogue
 * entries are built lazily, so the provider lookups run each time a sequence is enumerated.
 */
using DORSANEX.Core.DO.Repository;
using DORSANEX.ISO13399.BSU;
using DORSANEX.ToolManagement.Dto;

namespace DORSANEX.ToolManagement.Core.Services;

public class EditablePropertyService
{
    private readonly IsoProvider isoProvider;
    private readonly GtcProvider gtcProvider;

    private readonly IRepositoryBase<ToolTypeComponent, ToolTypeComponent> toolTypeComponentRepository;
    private readonly IRepositoryBase<ToolType, ToolType> toolTypeRepository;
    private readonly IRepositoryBase<ToolTypeComponentProperty, ToolTypeComponentProperty> toolTypeComponentPropertyRepository;

    public EditablePropertyService(IsoProvider isoProvider, GtcProvider gtcProvider,
        IRepositoryBase<ToolTypeComponent, ToolTypeComponent> toolTypeComponentRepository,
        IRepositoryBase<ToolType, ToolType> toolTypeRepository,
        IRepositoryBase<ToolTypeComponentProperty, ToolTypeComponentProperty> toolTypeComponentPropertyRepository)
    {
        this.isoProvider = isoProvider;
        this.gtcProvider = gtcProvider;
        this.toolTypeComponentRepository = toolTypeComponentRepository;
        this.toolTypeRepository = toolTypeRepository;
        this.toolTypeComponentPropertyRepository = toolTypeComponentPropertyRepository;
    }

    /// <summary>
    /// PhotoKit kinds return the stored properties as they are. Iso and Gtc kinds return the full
    /// catalogue list with stored Id and Value filled in. Any other kind gives an empty array.
    /// </summary>
    public EditableProperty[] GetForProperties(ToolTypeComponentProperty[] properties, string componentCode, ToolTypeKind kind, string locale)
    {
        if (kind == ToolTypeKind.PhotoKit)
        {
            // GetForImportedGtc is an iterator, so ToArray is what runs it. That run writes Symbol
            // into the caller's own property objects as it goes.
            return GetForImportedGtc(properties).ToArray();
        }

        if (kind == ToolTypeKind.Iso)
        {
            // ToArray is required before the loop. GetForIso returns a lazy Select, so without it
            // each enumeration would build fresh objects and the Id and Value written below would
            // be lost. Stored rows whose BSU is not in the catalogue do not appear in the result.
            var fromBsu = GetForIso(componentCode, locale).ToArray();

            foreach (var prop in fromBsu)
            {
                // Only the first stored row with a matching BSU is used; later duplicates are
                // ignored.
                var p = properties.FirstOrDefault(x => x.BSU == prop.Property.BSU);

                if (p == null) continue;
                
                prop.Property.Id = p.Id;
                prop.Property.Value = p.Value;
            }

            return fromBsu;
        }

        if (kind == ToolTypeKind.Gtc)
        {
            var fromSymbol = GetForGtc(componentCode, locale).ToArray();

            foreach (var prop in fromSymbol)
            {
                // Here matching is by Symbol, which GetForGtc takes from the GTC PropertySymbol.
                var p = properties.FirstOrDefault(x => x.Symbol == prop.Property.Symbol);

                if (p == null) continue;
                
                prop.Property.Id = p.Id;
                prop.Property.Value = p.Value;
            }

            return fromSymbol;
        }

        return Array.Empty<EditableProperty>();
    }

    public EditableProperty[] GetForComponent(long componentId, string locale)
    {
        var component = toolTypeComponentRepository.Get(componentId);
        var type = toolTypeRepository.Get(component.ToolTypeId);

        // This loads all property rows and filters them by component id in memory.
        var properties = toolTypeComponentPropertyRepository.Get()
            .Where(x => x.ToolTypeComponentId == componentId).ToArray();

        return GetForProperties(properties, component.Code, type.Kind, locale);
    }

    public IEnumerable<EditableProperty> GetForIso(string isoClass, string locale)
    {
        var properties = isoProvider.GetProperties(isoClass);

        // An unknown class gives an empty list instead of failing. Entries start with Id and
        // ToolTypeComponentId 0 and a null Value until GetForProperties fills in stored data.
        if (properties == null) return Array.Empty<EditableProperty>();
        return properties.Select(x => new EditableProperty()
        {
            Property = new ToolTypeComponentProperty()
            {
                Id = 0,
                ToolTypeComponentId = 0,
                BSU = x.BSU,
                Symbol = x.Symbol,
                DisplayName = isoProvider.GetLocalizedString(x.Name, locale),
                Measure = x.Measure,
                Value = null,
            },

            Codes = x.Codes?.Select(code => new IsoPropertyCode()
            {
                Code = code.Code,
                Description = isoProvider.GetLocalizedString(code.Description, locale)
            }).ToArray()
        });
    }

    public IEnumerable<EditableProperty> GetForGtc(string gtcClass, string locale)
    {
        var properties = gtcProvider.GetProperties(gtcClass);
        if (properties == null) return Array.Empty<EditableProperty>();

        return properties.Select(x =>
        {
            // The GTC property is linked to ISO data through its PlibPropertyCode. When there is
            // no match, BSU, Measure and Codes stay null, and the display name falls back to the
            // unlocalized GTC PropertyName.
            var bsu = isoProvider.GetProperty(x.PlibPropertyCode);

            return new EditableProperty()
            {
                Property = new ToolTypeComponentProperty()
                {
                    Id = 0,
                    ToolTypeComponentId = 0,
                    BSU = bsu?.BSU,
                    Symbol = x.PropertySymbol,
                    DisplayName = bsu != null ? isoProvider.GetLocalizedString(bsu.Name, locale) : x.PropertyName,
                    Measure = bsu?.Measure,
                    Value = null,
                },

                Codes = bsu?.Codes?.Select(code => new IsoPropertyCode()
                {
                    Code = code.Code,
                    Description = isoProvider.GetLocalizedString(code.Description, locale)
                }).ToArray()
            };
        });
    }

    public IEnumerable<EditableProperty> GetForImportedGtc(ToolTypeComponentProperty[] properties)
    {
        foreach (var p in properties)
        {
            // Symbol is overwritten from the ISO entry for the stored BSU, and it becomes null
            // when no ISO entry is found.
            var bsu = isoProvider.GetProperty(p.BSU);
            p.Symbol = bsu?.Symbol;
            
            yield return new EditableProperty()
            {
                Property = p,
                Codes = null
            };
        }
    }
}
