/*
 * Builds tool identifiers from generator templates whose placeholders {0}, {1}, … are filled from
 * a tool type's component properties or from constants, plus a per-generator counter for {ident}.
 * GenerateToolId loads the tool type and generator, counts placeholders, then tries the composite
 * rule, the class item rules, the root item rules and the default rule in that order. The first
 * rule that yields exactly as many values as there are placeholders is used. Class lookups rely on
 * a code-to-class dictionary over the four ISO 13399 class families, built in the constructor
 * before any lookup runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DORSANEX.Core.DO.Repository;
using DORSANEX.ISO13399;
using DORSANEX.ISO13399.BSU;
using DORSANEX.ToolManagement.Common;
using DORSANEX.ToolManagement.Core.Models;
using DORSANEX.ToolManagement.Dto;

namespace DORSANEX.ToolManagement.Core.Services;

public class GeneratorService
{
    /// <summary>
    /// Supplies the generator with its format and rules; the repository below holds the same
    /// generators for counter updates and listing.
    /// </summary>
    private readonly ToolIdGeneratorFullService toolIdGeneratorService;
    private readonly ToolTypeFullService toolTypeService;
    private readonly IRepositoryBase<ToolIdGeneratorDto, ToolIdGeneratorDto> toolIdGeneratorRepository;
    /// <summary>
    /// Keyed by BSU class code, so a component code can be resolved to its class and then walked up
    /// through BaseClass.
    /// </summary>
    private Dictionary<string, BSU_Class> bsuClassDictionary;

    /// <summary>
    /// Counts consecutive placeholders starting at {0}, checking at most ten. For "{0}-{1}-{ident}"
    /// the result is 2; for "{0}-{2}" it is 1, because the search stops at the first missing index.
    /// </summary>
    private int GetFormatParametersCount(string format)
    {
        var i = 0;
        for (; i < 10; i++)
        {
            if (format.IndexOf($"{{{i}}}", StringComparison.Ordinal) == -1)
            {
                break;
            }
        }
        return i;
    }
    
    /// <summary>
    /// Each ordered parameter holds alternative items. The first item whose class and property
    /// codes yield a non-empty component value fills that slot. If one parameter has no such item,
    /// the whole rule fails, as it does when the parameter count differs from the placeholder
    /// count.
    /// </summary>
    private bool TryGetParametersFromCompositeRule(ToolTypeFull toolType, FullToolIdGeneratorCompositeRule rule, int parameterCount, out string[] result)
    {
        result = new string[parameterCount];
        if (rule.Parameters.Count() != parameterCount)
        {
            return false;
        }
        var i = 0;
        foreach (var parameter in rule.Parameters.OrderBy(p => p.Order))
        {
            var ok = false;
            foreach (var parameterItem in parameter.Items)
            {
                if (string.IsNullOrEmpty(parameterItem.BSUClassCode) || string.IsNullOrEmpty(parameterItem.BSUPropertyCode))
                {
                    continue;
                }
                var componentPropertyValue = GetAppropriateComponentPropertyValue(toolType, parameterItem.BSUClassCode, parameterItem.BSUPropertyCode);
                if (componentPropertyValue is null)
                {
                    continue;
                }
                ok = true;
                result[i] = componentPropertyValue;
                break;
            }
            if (!ok)
            {
                return false;
            }
            i++;
        }

        return true;
    }
    
    /// <summary>
    /// Parameters are either constants or properties read from components of the rule's single
    /// class, or of a class derived from it. One property that cannot be resolved makes the rule
    /// fail, so a later rule gets a chance.
    /// </summary>
    private bool TryGetParametersFromClassItemRule(ToolTypeFull toolType, FullToolIdGeneratorClassItemRule rule, int parameterCount, out string[] result)
    {
        result = new string[parameterCount];
        if (rule.Parameters.Count() != parameterCount)
        {
            return false;
        }
        var i = 0;
        foreach (var parameter in rule.Parameters.OrderBy(p => p.Order))
        {
            switch (parameter.ParameterType)
            {
                case ConstOrPropertyParameterType.Const:
                    result[i] = parameter.ConstValue;
                    break;
                case ConstOrPropertyParameterType.Property:
                    var propertyValue = GetAppropriateComponentPropertyValue(toolType, rule.BSUClassCode, parameter.BSUPropertyCode);
                    if (propertyValue is null)
                    {
                        return false;
                    }
                    result[i] = propertyValue;
                    break;
                default:
                    // Any parameter type other than Const or Property is treated as a broken
                    // generator definition rather than a non-matching rule.
                    throw new InvalidOperationException($"Неверный тип параметра {i} для правила генератора ConstItemRule");
            }
            i++;
        }
        return true;
    }
    
    /// <summary>
    /// Only checks that the tool type has a component of the requested root item kind; the
    /// placeholder values themselves are all constants.
    /// </summary>
    private bool TryGetParametersFromRootItemRule(ToolTypeFull toolType, FullToolIdGeneratorRootItemRule rule, int parameterCount, out string[] result)
    {
        result = new string[parameterCount];
        if (rule.Parameters.Count() != parameterCount)
        {
            return false;
        }
        // Without a matching component this rule does not apply, and GenerateToolId moves on to
        // the next root item rule.
        if (GetToolTypeComponentByClassType(toolType, rule.RootItemClassType) is null)
        {
            return false;
        }
        var i = 0;
        foreach (var parameter in rule.Parameters.OrderBy(p => p.Order))
        {
            result[i++] = parameter.ConstValue;
        }
        return true;
    }
    
    /// <summary>
    /// Serves as the last resort and depends only on the parameter count, not on the tool type.
    /// </summary>
    private bool TryGetParametersFromDefaultRule(FullToolIdGeneratorDefaultRule rule, int parameterCount, out string[] result)
    {
        result = new string[parameterCount];
        if (rule.Parameters.Count() != parameterCount)
        {
            return false;
        }
        var i = 0;
        foreach (var parameter in rule.Parameters.OrderBy(p => p.Order))
        {
            result[i++] = parameter.ConstValue;
        }
        return true;
    }
    
    /// <summary>
    /// Maps the four family kinds straight to their class collections; specific tool kinds go
    /// through RootItemClassCodes. An unmapped kind throws instead of returning null.
    /// </summary>
    private ToolTypeComponentFull? GetToolTypeComponentByClassType(ToolTypeFull toolType, IsoClassType rootItemClassType)
    {
        switch (rootItemClassType)
        {
            case IsoClassType.CuttingItemClass:
                return GetToolTypeComponentByClassType(toolType, CuttingItems.Classes);
            case IsoClassType.ToolItemClass:
                return GetToolTypeComponentByClassType(toolType, ToolItems.Classes);
            case IsoClassType.AdaptiveItemClass:
                return GetToolTypeComponentByClassType(toolType, AdaptiveItems.Classes);
            case IsoClassType.AssemblyClass:
                return GetToolTypeComponentByClassType(toolType, AssemblyItems.Classes);
        }
        // A tool kind names one class of the dictionary: a component of that class or of a class
        // derived from it is the root item.
        if (RootItemClassCodes.TryGetValue(rootItemClassType, out var classCode))
        {
            return GetToolTypeComponentByClassType(toolType, bsuClassDictionary.Values
                .Where(c => IsClassOrDescendantOf(c, classCode))
                .ToArray());
        }
        throw new InvalidOperationException("Неизвестный тип класса BSU");
    }

    private static readonly Dictionary<IsoClassType, string> RootItemClassCodes = new()
    {
        [IsoClassType.Mill] = "TI_MILL",
        [IsoClassType.DrillingMill] = "TI_DRML",
        [IsoClassType.DrillingMillingChamferCutter] = "TI_DRMLCH",
        [IsoClassType.Drill] = "TI_DRL",
        [IsoClassType.CountersinkingCutter] = "TI_CSNK",
        [IsoClassType.Reamer] = "TI_RMR",
        [IsoClassType.Thread] = "TI_THRD",
        [IsoClassType.CenterDrill] = "TI_CDRL",
        [IsoClassType.TurningInsert] = "71D1AA6C8FC75",
        [IsoClassType.ToolHolder] = "TI_TRNH",
    };

    /// <summary>
    /// Walks the BaseClass chain from the class itself upward, so a class counts as its own
    /// descendant.
    /// </summary>
    private static bool IsClassOrDescendantOf(BSU_Class bsuClass, string ancestorBSUClassCode)
    {
        for (var @class = bsuClass; @class is not null; @class = @class.BaseClass)
        {
            if (@class.BSU == ancestorBSUClassCode)
            {
                return true;
            }
        }
        return false;
    }
    
    /// <summary>
    /// Returns the first component, in the tool type's component order, whose code equals the BSU
    /// code of any given class.
    /// </summary>
    private ToolTypeComponentFull? GetToolTypeComponentByClassType(ToolTypeFull toolType, IReadOnlyCollection<BSU_Class> rootItemClassType)
    {
        var rootClassCodes = rootItemClassType.Select(c => c.BSU);
        return toolType.Components.FirstOrDefault(p => rootClassCodes.Contains(p.Code));
    }

    /// <summary>
    /// Scans components in order and returns the first non-empty value of the property among those
    /// of the requested class or a subclass. Returns null if none has it, and callers treat that as
    /// a rule miss.
    /// </summary>
    private string? GetAppropriateComponentPropertyValue(ToolTypeFull toolType, string ancestorBSUClassCode, string bsuPropertyCode)
    {
        foreach (var component in toolType.Components)
        {
            if (!IsComponentSuccessorOf(component, ancestorBSUClassCode))
            {
                continue;
            }
            var property = component.Properties.Select(p => p.Property).FirstOrDefault(p => p.BSU == bsuPropertyCode);
            if (property is null || string.IsNullOrEmpty(property.Value))
            {
                continue;
            }
            return property.Value;
        }
        return null;
    }
    
    private bool IsComponentSuccessorOf(ToolTypeComponentFull toolTypeComponent, string ancestorBSUClassCode)
    {
        if (toolTypeComponent.Code == ancestorBSUClassCode)
        {
            return true;
        }
        // A component code not present in any of the four class families only matches by exact
        // equality above.
        if (!bsuClassDictionary.TryGetValue(toolTypeComponent.Code, out var componentClass))
        {
            return false;
        }
        for (var @class = componentClass; @class is not null; @class = @class.BaseClass)
        {
            if (@class.BSU == ancestorBSUClassCode)
            {
                return true;
            }
        }
        return false;
    }
    
    private void InitializeBSUClassDictionary()
    {
        // ToDictionary throws on a repeated BSU code, so class codes must be unique across the
        // four families after Union.
        bsuClassDictionary = CuttingItems.Classes
                                         .Union(ToolItems.Classes)
                                         .Union(AdaptiveItems.Classes)
                                         .Union(AssemblyItems.Classes)
                                         .ToDictionary(c => c.BSU, c => c);
    }
    
    /// <summary>
    /// The counter is taken and saved before substitution. For format "{0}-{1}-{ident}", parameters
    /// ["A","B"] and a counter of 7, the result is "A-B-7".
    /// </summary>
    private string GenerateNextId(long toolIdGeneratorId, string format, string[] formatParameters)
    {
        var ident = GetNextId(toolIdGeneratorId);
        for (var i = 0; i < formatParameters.Length; i++)
        {
            format = format.Replace($"{{{i}}}", formatParameters[i], StringComparison.Ordinal);
        }
        format = format.Replace("{ident}", ident.ToString(), StringComparison.Ordinal);
        return format;
    }
    
    private int GetNextId(long toolIdGeneratorId)
    {
        var toolIdGenerator = toolIdGeneratorRepository.Get(toolIdGeneratorId);
        // Post-increment: the caller gets the stored value, and the value plus one is written
        // back. A counter of 41 yields 41 and stores 42.
        var ident = toolIdGenerator.Ident++;
        toolIdGeneratorRepository.Update(toolIdGenerator);
        return ident;
    }
    
    /// <summary>
    /// Each successful call advances the generator's counter once, through GenerateNextId. A call
    /// that matches no rule throws without touching the counter.
    /// </summary>
    public string GenerateToolId(long toolTypeId, long toolIdGeneratorId, string locale)
    {
        var toolType = toolTypeService.Get(toolTypeId, locale);
        var toolIdGenerator = toolIdGeneratorService.Get(toolIdGeneratorId);
        var parametersCount = GetFormatParametersCount(toolIdGenerator.Format);
        // The composite rule has the highest priority; if it is absent or fails, the rule lists
        // below are tried.
        if (toolIdGenerator.CompositeRule is not null 
            && TryGetParametersFromCompositeRule(toolType, toolIdGenerator.CompositeRule, parametersCount, out var parameters))
        {
            return GenerateNextId(toolIdGeneratorId, toolIdGenerator.Format, parameters);
        }
        foreach (var classItemRule in toolIdGenerator.ClassItemRules)
        {
            if (TryGetParametersFromClassItemRule(toolType, classItemRule, parametersCount, out parameters))
            {
                return GenerateNextId(toolIdGeneratorId, toolIdGenerator.Format, parameters);
            }
        }
        foreach (var rootItemRule in toolIdGenerator.RootItemRules)
        {
            if (TryGetParametersFromRootItemRule(toolType, rootItemRule, parametersCount, out parameters))
            {
                return GenerateNextId(toolIdGeneratorId, toolIdGenerator.Format, parameters);
            }
        }
        if (toolIdGenerator.DefaultRule is not null 
            && TryGetParametersFromDefaultRule(toolIdGenerator.DefaultRule, parametersCount, out parameters))
        {
            return GenerateNextId(toolIdGeneratorId, toolIdGenerator.Format, parameters);
        }
        // Reached only when every rule fails, including a missing default rule or a default rule
        // whose parameter count does not match the format.
        throw new InvalidOperationException("Не удалось сгенерировать идентификатор инструмента: ни одно правило не подходит");
    }

    /// <summary>
    /// Produces one identifier per stored generator, advancing each generator's counter. If any
    /// generator has no matching rule, the exception ends the whole call.
    /// </summary>
    public GeneratedToolIdDto[] GenerateToolIds(long toolTypeId, string locale)
    {
        return toolIdGeneratorRepository
            .Get()
            .Select(i => new GeneratedToolIdDto(i, GenerateToolId(toolTypeId, i.Id, locale)))
            .ToArray();
    }

    public GeneratorService(ToolIdGeneratorFullService toolIdGeneratorService, ToolTypeFullService toolTypeService,
        IRepositoryBase<ToolIdGeneratorDto, ToolIdGeneratorDto> toolIdGeneratorRepository)
    {
        this.toolIdGeneratorService = toolIdGeneratorService;
        this.toolTypeService = toolTypeService;
        this.toolIdGeneratorRepository = toolIdGeneratorRepository;
        // Must run in the constructor, because the lookup methods read bsuClassDictionary without
        // checking it for null.
        InitializeBSUClassDictionary();
    }
}
