/*
 * Builds one magazine place from a fixed-width pocket-table row, with no separators between
 * fields. Each known key is looked up in the header map, and the column text at that key's index
 * and length is cut out. Key T links the place to the first tool in the supplied list with the
 * same number. Key P is kept raw and is also split into magazine and place numbers. Every other
 * key is written by reflection to the property that the subclass maps it to. A column that fails
 * to parse is skipped, so its property keeps its default.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Lanlafen.DORSANEX.Protocols.Heidenhain.Tools
{
   public abstract class MagazinePlaceBase<T> : IMagazinePlaceBase<T> where T : class, IToolInfoBase
   {
      private readonly T _toolInfo;

      public T ToolInfo
      {
         get { return _toolInfo; }
      }

      public ushort PositionInMagazine { get; protected set; }
      public ushort MagazineNumber { get; protected set; }
      public string RawPosition { get; protected set; }
      public bool IsSpecialTool { get; protected set; }
      public bool IsFixed { get; protected set; }
      public bool IsLocked { get; protected set; }
      public bool IsReserved { get; protected set; }
      public bool IsLockedAbove { get; protected set; }
      public bool IsLockedBelow { get; protected set; }
      public bool IsLockedLeft { get; protected set; }
      public bool IsLockedRight { get; protected set; }
      public string S1Function { get; protected set; }
      public string S2Function { get; protected set; }


      /// <summary>
      /// Compares the tool's Number with the parsed text, ignoring case, and skips tools with no
      /// number. Only the first match is returned.
      /// </summary>
      private bool TryGetToolInfo(List<T> tools, string rawItemData, out T toolInfo)
      {
         toolInfo = null;
         var info =
            tools.Find(x => x.Number != null && x.Number.Equals((string)ToolInfoResources.ParseAndCast(rawItemData, Type.GetTypeCode(typeof(string))),
               comparisonType: StringComparison.InvariantCultureIgnoreCase));
         if (info != null)
         {
            toolInfo = info;
            return true;
         }
         return false;
      }

      protected abstract string GetMagazineFieldName(string filedName);

      /// <summary>
      /// The constructor runs its keys in the given order. Keys missing from the header are
      /// ignored, so a table without a column simply leaves that property unset.
      /// </summary>
      protected MagazinePlaceBase(List<T> tools, Dictionary<string, ToolMagazineHeaderField> magazineHeaderFields, string[] magazineFieldKeys, string magazineItem)
      {
         foreach (var key in magazineFieldKeys)
         {
            ToolMagazineHeaderField magazineHeaderField;
            if (magazineHeaderFields.TryGetValue(key, out magazineHeaderField))
            {
               // Substring runs before the try, so a column reaching past the end of the row
               // throws out of the constructor. The trim removes the fixed-width padding.
               var rawItemData = magazineItem.Substring(magazineHeaderField.Idx, magazineHeaderField.Length).Trim();
               try
               {
                  if (key == "T")
                  {
                     T toolInfo;
                     // If no tool matches, or the pocket is empty, ToolInfo stays null.
                     if (TryGetToolInfo(tools, rawItemData, out toolInfo))
                     {
                        _toolInfo = toolInfo;
                     }
                     else
                     {
                        _toolInfo = null;
                     }
                  }
                  else
                  {
                     // If the mapped name has no public property, propertyInfo is null, and the
                     // failure on the next line is swallowed by the catch below.
                     var propertyInfo = GetType().GetProperty(GetMagazineFieldName(key));
                     object parsedValue = ToolInfoResources.ParseAndCast(rawItemData, Type.GetTypeCode(propertyInfo.PropertyType));
                     if (key == "P")
                     {
                        RawPosition = (string)parsedValue;
                        // "2.15" gives MagazineNumber 2 and PositionInMagazine 15. A value like
                        // "1.2.3", or one with a non-numeric part, leaves both at 0 while
                        // RawPosition still holds the text.
                        if (RawPosition.Contains('.'))
                        {
                           var position = RawPosition.Split(new[] { '.' }, StringSplitOptions.RemoveEmptyEntries);
                           ushort magazineNumber, placeNumberInMagazine;
                           if (position.Length == 2 && ushort.TryParse(position[0], out magazineNumber) &&
                               ushort.TryParse(position[1], out placeNumberInMagazine))
                           {
                              MagazineNumber = magazineNumber;
                              PositionInMagazine = placeNumberInMagazine;
                           }
                        }
                        else
                        {
                           ushort placeNumberInMagazine;
                           // A plain "15" means place 15 in magazine 0. Text that is not a valid
                           // ushort leaves both numbers at their defaults.
                           if (ushort.TryParse(RawPosition, out placeNumberInMagazine))
                           {
                              MagazineNumber = 0;
                              PositionInMagazine = placeNumberInMagazine;
                           }
                        }
                     }
                     else
                     {
                        propertyInfo.SetValue(this, parsedValue);
                     }
                  }
               }
               catch { }
            }
         }
      }
   }
}
