/*
 * Describes one column of a fixed-width table header: its name, its start index in each row, and
 * its width in characters.
 */
namespace Lanlafen.DORSANEX.Protocols.Heidenhain.Tools
{
   public class ToolMagazineHeaderField
   {
      public readonly string Name;
      public readonly int Length;
      public readonly int Idx;

      public ToolMagazineHeaderField(string name, int idx, int length)
      {
         Name = name;
         Idx = idx;
         Length = length;
      }

      public override string ToString()
      {
         // Produces text such as "Name: T; Idx: 0; Length: 5;" for diagnostics.
         return string.Format("{0}: {1}; {2}: {3}; {4}: {5};", "Name", Name, "Idx", Idx, "Length", Length);
      }
   }
}
