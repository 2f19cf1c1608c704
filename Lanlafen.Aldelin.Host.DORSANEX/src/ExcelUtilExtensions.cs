/*
 * Picks the next free relationship id for an Open XML part.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using DocumentFormat.OpenXml.Packaging;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  public static class ExcelUtilExtensions
  {
    public static string GetNewId(this IEnumerable<IdPartPair> parts)
    {
      var nextId = 1;
      // Walks the used rId numbers in ascending order and stops at the first gap. For example,
      // rId1, rId2, rId4 gives rId3, and no parts gives rId1.
      foreach (var rarIdMatches in parts.Select(part => Regex.Match(part.RelationshipId, "rId(\\d+)")).Where(m => m.Success).Select(m => int.Parse(m.Groups[1].Value)).OrderBy(v => v))
      {
        if (rarIdMatches != nextId)
          break;
        nextId++;
      }

      return "rId" + nextId;
    }

    public static string GetNewId(this OpenXmlPartContainer container)
    {
      return container.Parts.GetNewId();
    }
  }
}
