/*
 * Reconciles a set of equipment links with the equipment and equipment-group items of an import
 * XML. Each item is checked for duplicates, matched to an existing link by name, and resolved to a
 * work center or group. An unmatched item triggers the matching create callback, and a matched
 * link is struck from a working list. With the Put update method, links still left in that list
 * after the loop are removed. Other methods keep them.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX;

using System;
using System.Collections.Generic;
using System.Linq;
using Lanlafen.Orm;
using Lanlafen.Aldelin.Host.DORSANEX;

internal static class EquipmentBaseCollectionHelper
{
  public static void CreateOrUpdateLinkedEquipment<TLink>(EquipmentBaseCollectionImportXml equipmentCollectionXml,
    EntitySet<TLink> links, Func<TLink, string> extractorEquipmentName,
    Func<TLink, string> extractorEquipmentGroupName, Action<Equipment> createEquipment, Action<ReferenceBookOfGroupOfWorkingCenters> createEquipmentGroup
  ) where TLink : DORSANEXDomainObject
  {
    // A null collection is treated as an empty one, so the loop does nothing.
    equipmentCollectionXml = equipmentCollectionXml ?? new EquipmentBaseCollectionImportXml();
    // A separate copy: handled links are removed from it, leaving only links the XML did not
    // mention.
    var originalLinks = links.ToList();
    var handledEquipmentItems = new HashSet<string>();

    foreach (var item in equipmentCollectionXml.InnerList)
    {
      switch (item)
      {
        case EquipmentImportXml equipmentXml:
          // The key is prefixed with the kind, so "Equipment: M1" and "Equipment group: M1" do not
          // collide.
          CheckItem(equipmentXml.Name, "Equipment", handledEquipmentItems);
          var equipmentLink = GetEntityByValue(equipmentXml.Name, originalLinks, extractorEquipmentName);
          // The lookup runs even when a link already exists; its result is used only by the create
          // callback.
          var equipment = XmlTaskHelper.GetWorkCenterOrThrow(equipmentXml.Name);

          HandleItem(equipmentLink, equipment, originalLinks, createEquipment);

          break;
        case EquipmentGroupImportXml equipmentGroupXml:
          CheckItem(equipmentGroupXml.Name, "Equipment group", handledEquipmentItems);
          var equipmentGroupLink = GetEntityByValue(equipmentGroupXml.Name, originalLinks, extractorEquipmentGroupName);
          var equipmentGroup = XmlTaskHelper.GetWorkCentersGroupOrThrow(equipmentGroupXml.Name);

          HandleItem(equipmentGroupLink, equipmentGroup, originalLinks, createEquipmentGroup);

          break;
      }
    }

    // Example: existing links M1 and M2, XML lists M2 and M3. M3 is created, M2 is kept and M1 is
    // removed.
    if (equipmentCollectionXml.UpdateMethod == ObjectUpdateMethod.Put)
    {
      originalLinks.ForEach(item => item.Remove());
    }
  }

  private static void CheckItem(string name, string key, HashSet<string> handledEquipmentItems)
  {
    if (!handledEquipmentItems.Add(key + ": " + name))
    {
      throw new InvalidOperationException(key + " '" + name + "' is duplicated.");
    }
  }

  private static void HandleItem<TLink, TEntity>(TLink originalEquipmentLink, TEntity equipment,
    List<TLink> originalLinks, Action<TEntity> create)
  {
    if (originalEquipmentLink == null)
    {
      create(equipment);
    }
    else
    {
      // List.Remove removes only the first occurrence.
      originalLinks.Remove(originalEquipmentLink);
    }
  }

  private static T GetEntityByValue<T>(string value, List<T> entities, Func<T, string> extractor)
  {
    // An empty or null name yields no match, so HandleItem calls the create callback.
    if (string.IsNullOrEmpty(value))
    {
      return default;
    }
    if (entities == null)
    {
      return default;
    }
    // Ordinal comparison makes matching case-sensitive.
    return entities.FirstOrDefault(x => value.Equals(extractor(x), StringComparison.Ordinal));
  }
}
