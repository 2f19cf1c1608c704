/*
 * Supplies the NCK specifics to the generic factory: the tool and pocket table files in the
 * control's table folder, and the NCK field keys for each.
 */
using System.Collections.Generic;

namespace Lanlafen.DORSANEX.Protocols.Heidenhain.Tools
{
   public class NCKToolMagazineFactory : ToolMagazineFactory<NCKToolInfo>
   {
      /// <summary>
      /// Both paths point into the table folder on the TNC drive, not the drive root.
      /// </summary>
      protected override string toolTablePath
      {
         get { return @"TNC:\table\TOOL.T"; }
      }

      protected override string magazineTablePath
      {
         get { return @"TNC:\table\TOOL_P.TCH"; }
      }

      protected override IEnumerable<string> GetToolFieldKeys()
      {
         return ToolInfoResources.GetNCKToolFieldKeys();
      }

      protected override IEnumerable<string> GetMagazineFieldKeys()
      {
         return ToolInfoResources.GetNCKMagazineFieldKeys();
      }

      public NCKToolMagazineFactory(JHMachineInProcess machine)
         : base(machine)
      {
      }
   }
}
