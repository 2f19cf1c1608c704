/*
 * Converts a settings tree into DTOs for transport. MapToSettingsGroup walks the group tree
 * recursively, and MapToSettingDto maps each setting's value, metadata and kind. The kind comes
 * from a fixed table of five setting classes. A generic setting whose value is an enum gets the
 * enum kind plus its member list, and anything else throws NotImplementedException.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Lanlafen.Aldelin.Host.Base;
using DORSANEX.Core.Settings;
using DORSANEX.Core.Settings.Model;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class EnumItemDto
{
    public int Id { get; set; }

    public string Text { get; set; }
}

public class EnumDto
{
    public Type Type { get; set; }

    public EnumItemDto[] Items { get; set; }
}
public class SettingDto
{
    public Guid SID { get; set; }

    public string Name { get; set; }

    public string Description { get; set; }

    public object Value { get; set; }

    public string ValidationRule;

    public SettingType Type { get; set; }

    public EnumDto EnumInfo { get; set; }

    public Guid? DependsOnSID { get; set; }
}

public class SettingGroupDto
{
    public string Name { get; set; }

    public SettingGroupDto[] Groups { get; set; }

    public SettingDto[] Settings { get; set; }
}

public class SettingsMapper
{
    /// <summary>
    /// Looked up by exact runtime type, so a subclass of one of these classes does not match here.
    /// </summary>
    private static readonly Dictionary<Type, SettingType> settingTypeMappings = new()
    {
        {typeof(NumberSetting), SettingType.Number},
        {typeof(StringSetting), SettingType.String},
        {typeof(BooleanSetting), SettingType.Boolean},
        {typeof(PasswordSetting), SettingType.Password},
        {typeof(TimeSpanSetting), SettingType.TimeSpan}
    };

    /// <summary>
    /// Recursion depth equals the depth of the group tree. The initializer runs in order, so child
    /// groups are mapped before the group's own settings.
    /// </summary>
    public SettingGroupDto MapToSettingsGroup(ISettingsGroup settingsGroup)
    {
        return new SettingGroupDto
        {
            Name = settingsGroup.Name,
            Groups = settingsGroup.Groups.Select(MapToSettingsGroup).ToArray(),
            Settings = settingsGroup.Settings.Select(MapToSettingDto).ToArray()
        };
    }

    public SettingDto MapToSettingDto(ISetting setting)
    {
        var dto = new SettingDto
        {
            Value = setting.GetValue(),
            Name = setting.Name,
            Description = setting.Description,
            SID = setting.SID,
            DependsOnSID = setting.DependsOn?.SID,
            ValidationRule = setting.Validation?.ToString(),
        };

        // The order of checks matters: the fixed table wins first, then the enum case, then the
        // throw.
        if (settingTypeMappings.TryGetValue(setting.GetType(), out var settingType))
            dto.Type = settingType;
        else if (setting.GetType().IsGenericType && setting.GetValue().GetType().IsEnum)
        {
            var enumType = dto.Value.GetType(); 
            dto.Type = SettingType.Enum;
            dto.EnumInfo = new EnumDto
            {
                Type = enumType,
                Items = Enum.GetValues(enumType).Cast<int>().Select(x => new EnumItemDto
                {
                    Id = x,
                    Text = ((Enum)Enum.Parse(enumType, Enum.GetName(enumType, x))).GetName()
                }).ToArray()
            };
        }
        else
            throw new NotImplementedException($"Setting with type {setting.GetType()} is not supported.");
        return dto;
    }
}
