/*
 * Builds ITNC or NCK tool records from table rows, picking the concrete class by comparing T with
 * each type. Every record shares the header map given at construction.
 */
using System;
using System.Collections.Generic;

namespace Lanlafen.DORSANEX.Protocols.Heidenhain.Tools
{
   internal class ToolFactory<T> where T : ToolInfoBase, IToolInfoBase
   {
      private readonly Dictionary<string, ToolMagazineHeaderField> headerFields;

      public ToolFactory(Dictionary<string, ToolMagazineHeaderField> headerFields)
      {
         this.headerFields = headerFields;
      }

      internal T CreateToolInfo(string toolItem)
      {
         if (typeof (T) == typeof (ITNCToolInfo))
         {
            return new ITNCToolInfo(headerFields, toolItem) as T;
         }
         if (typeof (T) == typeof (NCKToolInfo))
         {
            return new NCKToolInfo(headerFields, toolItem) as T;
         }
         // Any T other than the two tool classes is rejected with a bare ArgumentException.
         throw new ArgumentException();
      }
   }
}
