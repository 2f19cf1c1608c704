/*
 * Builds magazine places from pocket-table rows, linking each to the tool list given at
 * construction. The concrete place class is chosen by the runtime type of that list.
 */
using System;
using System.Collections.Generic;

namespace Lanlafen.DORSANEX.Protocols.Heidenhain.Tools
{
   public class ToolInMagazineFactory<T> where T : ToolInfoBase
   {
      private readonly List<T> allTools;
      private readonly Dictionary<string, ToolMagazineHeaderField> magazineHeaderFields;

      public ToolInMagazineFactory(List<T> allTools, Dictionary<string, ToolMagazineHeaderField> magazineHeaderFields)
      {
         this.allTools = allTools;
         this.magazineHeaderFields = magazineHeaderFields;
      }

      internal MagazinePlaceBase<T> CreateToolMagazineInfo(string magazineItem)
      {
         // Because List<T> is invariant, each cast succeeds only when T is exactly that tool
         // class; a subclass of either falls through to the exception.
         var itnc = allTools as List<ITNCToolInfo>;
         var nck = allTools as List<NCKToolInfo>;
         if (itnc != null)
         {
            return new ITNCMagazinePlaceInfo(itnc, magazineHeaderFields, magazineItem) as MagazinePlaceBase<T>;
         }
         if (nck != null)
         {
            return new NCKMagazinePlaceInfo(nck, magazineHeaderFields, magazineItem) as MagazinePlaceBase<T>;
         }
         // Reached for any T whose list is neither a List<ITNCToolInfo> nor a List<NCKToolInfo>.
         throw new InvalidOperationException("CreateToolMagazineInfo. Unknown CncType");
      }
   }
}
