/*
 * Builds a table of description placeholders, each a tag name wrapped in braces such as
 * "{EquipmentName}", mapped to a function that returns that tag's localized caption. The functions
 * call the localizer only when they are invoked, so the text reflects the localizer at the time of
 * use rather than at construction.
 */
using System;
using System.Collections.Generic;
using DORSANEX.Core.Localization;
using Lanlafen.Aldelin.Host.DORSANEX;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  public class DefaultDescriptionTagCollection : IDescriptionTagCollection
  {
    public const string EquipmentName = "EquipmentName";
    public const string EquipmentNames = "EquipmentNames";
    public const string DeviceName = "DeviceName";
    public const string EquipmentId = "EquipmentId";
    public const string EquipmentDescription = "EquipmentDescription";
    public const string FireReason = "FireReason";
    public const string FireTimeStamp = "FireTimeStamp";
    public const string DepartmentName = "DepartmentName";
    public const string DepartmentNames = "DepartmentNames";
    public const string EquipmentFullName = "EquipmentFullName";
    public const string EquipmentFullNames = "EquipmentFullNames";

    public Dictionary<string, Func<string>> Items { get; set; }

    public DefaultDescriptionTagCollection(ILocalizationService localizer)
    {
      // Keys use the default string comparer, so lookups are case-sensitive and must include the
      // braces. Several resource keys differ from the constant names: EquipmentId reads
      // "equipmentIdentifier", FireTimeStamp reads "signalFireTimestamp" and DepartmentName reads
      // "departmentLabel".
      Items = new Dictionary<string, Func<string>>
      {
        { "{" + EquipmentName + "}", () => localizer.Translate("equipmentName") },
        { "{" + EquipmentNames + "}", () => localizer.Translate("equipmentNames") },
        { "{" + DeviceName + "}", () => localizer.Translate("deviceName") },
        { "{" + EquipmentId + "}", () => localizer.Translate("equipmentIdentifier") },
        { "{" + EquipmentDescription + "}", () => localizer.Translate("equipmentDescription") },
        { "{" + FireReason + "}", () => localizer.Translate("fireReason") },
        { "{" + FireTimeStamp + "}", () => localizer.Translate("signalFireTimestamp") },
        { "{" + DepartmentName + "}", () => localizer.Translate("departmentLabel") },
        { "{" + DepartmentNames + "}", () => localizer.Translate("departmentNames") },
        { "{" + EquipmentFullName + "}", () => localizer.Translate("equipmentFullName") },
        { "{" + EquipmentFullNames + "}", () => localizer.Translate("equipmentFullNames") }
      };
    }
  }
}
