/*
 * Tool record parsed from one tool-table row, using the ITNC tool field keys and the ITNC
 * key-to-property mapping.
 */
using System.Collections.Generic;

namespace Lanlafen.DORSANEX.Protocols.Heidenhain.Tools
{
   public class ITNCToolInfo : ToolInfoBase
   {
      public ITNCToolInfo(Dictionary<string, ToolMagazineHeaderField> headerFields, string toolItem)
         : base(headerFields, ToolInfoResources.GetITNCToolFieldKeys(), toolItem)
      {

      }

      protected override string GetMagazineFieldName(string filedName)
      {
         return ToolInfoResources.GetITNCToolFieldName(filedName);
      }
   }
}
