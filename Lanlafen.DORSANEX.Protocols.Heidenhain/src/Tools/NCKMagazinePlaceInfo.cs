/*
 * Magazine place for the NCK control. The key list passed to the base comes from
 * GetITNCMagazineFieldKeys, while key-to-property names use the NCK mapping.
 */
using System.Collections.Generic;

namespace Lanlafen.DORSANEX.Protocols.Heidenhain.Tools
{
   public class NCKMagazinePlaceInfo : MagazinePlaceBase<NCKToolInfo>
   {
      public NCKMagazinePlaceInfo(List<NCKToolInfo> tools, Dictionary<string, ToolMagazineHeaderField> magazineHeaderFields, string magazineItem)
         : base(tools, magazineHeaderFields, ToolInfoResources.GetITNCMagazineFieldKeys(), magazineItem)
      {

      }

      protected override string GetMagazineFieldName(string filedName)
      {
         return ToolInfoResources.GetNCKMagazineFieldName(filedName);
      }
   }
}
