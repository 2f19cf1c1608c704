/*
 * Magazine place parsed from one pocket-table row, using the ITNC field keys and mapping each key
 * to a property name through ToolInfoResources.
 */
using System.Collections.Generic;

namespace Lanlafen.DORSANEX.Protocols.Heidenhain.Tools
{
   public class ITNCMagazinePlaceInfo : MagazinePlaceBase<ITNCToolInfo>
   {
      public ITNCMagazinePlaceInfo(List<ITNCToolInfo> tools, Dictionary<string, ToolMagazineHeaderField> magazineHeaderFields, string magazineItem)
         : base(tools, magazineHeaderFields, ToolInfoResources.GetITNCMagazineFieldKeys(), magazineItem)
      {
      }

      /// <summary>
      /// Returns the property name that the base constructor's reflection looks up for a key.
      /// </summary>
      protected override string GetMagazineFieldName(string filedName)
      {
         return ToolInfoResources.GetITNCMagazineFieldName(filedName);
      }
   }
}
