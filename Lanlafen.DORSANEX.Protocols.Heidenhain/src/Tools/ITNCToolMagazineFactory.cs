/*
 * Supplies the ITNC specifics to the generic factory: the tool and pocket table files on the
 * control, and the field keys expected in each.
 */
using System.Collections.Generic;

namespace Lanlafen.DORSANEX.Protocols.Heidenhain.Tools
{
   public class ITNCToolMagazineFactory : ToolMagazineFactory<ITNCToolInfo>
   {
      /// <summary>
      /// Both tables sit in the root of the TNC drive, unlike the NCK factory, which reads them
      /// from a table folder.
      /// </summary>
      protected override string toolTablePath
      {
         get { return @"TNC:\TOOL.T"; }
      }

      protected override string magazineTablePath
      {
         get { return @"TNC:\TOOL_P.TCH"; }
      }

      protected override IEnumerable<string> GetToolFieldKeys()
      {
         return ToolInfoResources.GetITNCToolFieldKeys();
      }

      protected override IEnumerable<string> GetMagazineFieldKeys()
      {
         return ToolInfoResources.GetITNCMagazineFieldKeys();
      }

      public ITNCToolMagazineFactory(JHMachineInProcess machine)
         : base(machine)
      {
      }
   }
}
