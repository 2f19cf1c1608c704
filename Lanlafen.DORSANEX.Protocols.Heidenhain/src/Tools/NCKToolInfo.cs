/*
 * Tool record for the NCK control. It adds six text properties on top of the shared ones and uses
 * the NCK tool field keys and name mapping.
 */
using System.Collections.Generic;

namespace Lanlafen.DORSANEX.Protocols.Heidenhain.Tools
{
   public class NCKToolInfo : ToolInfoBase
   {
      /// <summary>
      /// These properties are set only by the base constructor's reflection, when the NCK name
      /// mapping returns their names.
      /// </summary>
      public string ToolCuttingEdgeMaterial { get; private set; }
      public string MeasuringProbeNumber { get; private set; }
      public string AfcLoad { get; private set; }
      public string AfcOverLoad1 { get; private set; }
      public string AfcOverLoad2 { get; private set; }
      public string Dr2Table { get; private set; }

      public NCKToolInfo(Dictionary<string, ToolMagazineHeaderField> headerFields, string toolItem)
         : base(headerFields, ToolInfoResources.GetNCKToolFieldKeys(), toolItem)
      {

      }

      protected override string GetMagazineFieldName(string filedName)
      {
         return ToolInfoResources.GetNCKToolFieldName(filedName);
      }
   }
}
