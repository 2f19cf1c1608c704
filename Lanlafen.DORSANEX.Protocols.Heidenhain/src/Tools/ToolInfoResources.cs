/*
 * Maps the column names of tool and magazine tables to property names for two controller families,
 * and turns a cell's raw text into a boxed value of a requested type. A tool column is looked up
 * first in the family's own map and then in the shared base map. Magazine columns have one map per
 * family with no fallback. Key arrays for each family are built on first request and cached in
 * static fields, so later calls return the same array instance.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Lanlafen.DORSANEX.Protocols.Heidenhain.Tools
{
   /// <summary>
   /// Maps table column names to property names for both controller families, and turns raw column
   /// text into typed values.
   /// </summary>
   internal static class ToolInfoResources
   {
      /// <summary>
      /// Shared by both controller families and consulted after the family map. "CUT" and "CUT."
      /// both resolve to CuttingEdgeCount, so either header spelling maps to the same property.
      /// </summary>
      private static readonly Dictionary<string, string> ToolInfoFieldNamesBase = new Dictionary<string, string>
         {
            {"T", "Number"},
            {"NAME", "Name"},
            {"L", "LengthCompensation"},
            {"R", "RadiusCompensation"},
            {"R2", "Radius2Compensation"},
            {"DL", "LengthDelta"},
            {"DR", "RadiusDelta"},
            {"DR2", "Radius2Delta"},
            {"TL", "IsToolLocked"},
            {"RT", "ReplacementTool"},
            {"TIME1", "DurabilityTime"},
            {"TIME2", "ReplacementTime"},
            {"TYP", "ToolType"},
            {"DOC", "Comment"},
            {"CUT", "CuttingEdgeCount"},
            {"CUT.","CuttingEdgeCount"},
            {"LTOL", "MaxLengthDurabilityToLock"},
            {"RTOL", "MaxRadiusDurabilityToLock"},
            {"DIRECT", "CuttingDirection"},
            {"PLC", "InfoToTransmitToPlc"},
            {"LBREAK", "LengthBreak"},
            {"RBREAK", "RadiusBreak"},
            {"LCUTS", "CutsLength"},
            {"ANGLE", "MaxAngle"},
            {"R2TOL", "R2WearTolerance"},
            {"AFC", "ManagementAFCStrategy"},
            {"LAST_USE", "LastToolCallTime"},
            {"ACC", "IsACCActivated"},
            {"OVRTIME", "OvertimeMinutes"},
            {"PTYP", "PlaceTableType"},
            {"KINEMATIC", "KinematicFunction"},
            {"T-ANGLE", "ToolNoseAngle"},
            {"PITCH", "ThreadPitch"},
            {"NMAX", "MaxSpindleSpeed"},
            {"LIFTOFF", "IsLiftOffOnNcStop"}
         };

      /// <summary>
      /// Columns known only to the first family; these entries are checked before the base map.
      /// </summary>
      private static readonly Dictionary<string, string> ITNCToolInfoAdditionalFieldNames = new Dictionary<string, string>
         {
            {"CUR.TIME", "ToolTime"},
            {"TT:L-OFFS", "LengthOffset"},
            {"TT:R-OFFS", "RadiusOffset"},
            {"CDT", "CuttingDataTable"},
            {"CL", "CLParameter"},
            {"CR", "CRParameter"},
            {"P1", "P1Function"},
            {"P2", "P2Function"},
            {"P3", "P3Function"},
            {"P4", "P4Function"},
            {"PLC-VAL", "ValueToTransmitToPlc"},
            {"CAL-OF1", "CalibrateMainAxisOffset"},
            {"CAL-OF2", "CalibrateSecondaryAxisOffset"},
            {"CAL-ANG", "CalibrateSpindleAngleOffset"}
         };

      /// <summary>
      /// The second family spells the tool-time column "CUR_TIME" where the first uses "CUR.TIME";
      /// both resolve to ToolTime.
      /// </summary>
      private static readonly Dictionary<string, string> NCKToolInfoAdditionalFieldNames = new Dictionary<string, string>
         {
            {"CUR_TIME", "ToolTime"},
            {"TMAT", "ToolCuttingEdgeMaterial"},
            {"CUTDATA", "CuttingDataTable"},
            {"TP_NO", "MeasuringProbeNumber"},
            {"R-OFFS", "RadiusOffset"},
            {"L-OFFS", "LengthOffset"},
            {"AFC-LOAD", "AfcLoad"},
            {"AFC-OVLD1", "AfcOverLoad1"},
            {"AFC-OVLD2", "AfcOverLoad2"},
            {"DR2TABLE", "Dr2Table"}
         };

      /// <summary>
      /// Magazine maps are used alone, with no base fallback, so each family lists every column it
      /// accepts.
      /// </summary>
      private static Dictionary<string, string> ITNCMagazineInfoFieldNames = new Dictionary<string, string>
         {
            {"P", "RawPosition"},
            {"T", "ToolInfo"},
            {"ST", "IsSpecialTool"},
            {"F", "IsFixed"},
            {"L", "IsLocked"},
            {"RSV", "IsReserved"},
            {"LOCKED_ABOVE", "IsLockedAbove"},
            {"LOCKED_BELOW", "IsLockedBelow"},
            {"LOCKED_LEFT", "IsLockedLeft"},
            {"LOCKED_RIGHT", "IsLockedRight"},
            {"S1", "S1Function"},
            {"S2", "S2Function"},
         };

      private static Dictionary<string, string> NCKMagazineInfoFieldNames = new Dictionary<string, string>
         {
            {"P", "RawPosition"},
            {"T", "ToolInfo"},
            {"ST", "IsSpecialTool"},
            {"F", "IsFixed"},
            {"L", "IsLocked"},
            {"RSV", "IsReserved"},
            {"LOCKED_ABOVE", "IsLockedAbove"},
            {"LOCKED_BELOW", "IsLockedBelow"},
            {"LOCKED_LEFT", "IsLockedLeft"},
            {"LOCKED_RIGHT", "IsLockedRight"},
            {"LAST_USE", "IsLockedRight"},
            {"S1", "S1Function"},
            {"S2", "S2Function"}
         };

      /// <summary>
      /// The cached key arrays stay null until the matching getter first runs.
      /// </summary>
      private static string[] NCKToolFieldKeys;
      private static string[] ITNCToolFieldKeys;
      /// <summary>
      /// For example, "L" is not in the family map, so the base map gives "LengthCompensation".
      /// </summary>
      public static string GetITNCToolFieldName(string tableParameterName)
      {
         var filedName = GetToolFiledName(tableParameterName, ITNCToolInfoAdditionalFieldNames);
         return filedName;
      }

      public static string GetNCKToolFieldName(string tableParameterName)
      {
         var filedName = GetToolFiledName(tableParameterName, NCKToolInfoAdditionalFieldNames);
         return filedName;
      }

      /// <summary>
      /// The key array is built lazily and cached without locking. Concurrent first calls may each
      /// build it, and they produce the same content.
      /// </summary>
      public static string[] GetITNCToolFieldKeys()
      {
         return ITNCToolFieldKeys ??
                (ITNCToolFieldKeys = GetToolFieldKeys(ITNCToolInfoAdditionalFieldNames));
      }

      /// <summary>
      /// This family's array holds the base keys followed by its own ten keys.
      /// </summary>
      public static string[] GetNCKToolFieldKeys()
      {
         return NCKToolFieldKeys ??
                (NCKToolFieldKeys = GetToolFieldKeys(NCKToolInfoAdditionalFieldNames));
      }

      /// <summary>
      /// Base keys come first, then the family-specific keys, in dictionary enumeration order.
      /// </summary>
      private static string[] GetToolFieldKeys(Dictionary<string, string> additionalFields)
      {
         var keys = ToolInfoFieldNamesBase.Keys.Concat(additionalFields.Keys).ToArray();
         return keys;
      }

      /// <summary>
      /// Family-specific names win over base names; a name found in neither throws
      /// KeyNotFoundException.
      /// </summary>
      private static string GetToolFiledName(string tableParameterName, Dictionary<string, string> additionalFields)
      {
         // Lookups use the dictionary's default comparer, which is ordinal and case-sensitive, so
         // "name" does not match "NAME".
         string keyValue;

         if (additionalFields.TryGetValue(tableParameterName, out keyValue))
         {
            return keyValue;
         }

         if (ToolInfoFieldNamesBase.TryGetValue(tableParameterName, out keyValue))
         {
            return keyValue;
         }

         // For example, "CUR_TIME" passed for the first family is in neither of its maps and ends
         // here.
         throw new KeyNotFoundException(tableParameterName);
      }

      /// <summary>
      /// Returns a boxed value matching the property type. Unsigned numbers that fail to parse
      /// become 0, and a Double that fails to parse throws.
      /// </summary>
      internal static object ParseAndCast(string rawItemData, TypeCode typeCode)
      {
         // Type codes not listed below, such as Int32, fall to the default branch and are parsed
         // as ToolType. The String, unsigned and Boolean branches call Trim, so rawItemData must
         // not be null there.
         switch (typeCode)
         {
            case TypeCode.String:
               return rawItemData.Trim();
            case TypeCode.UInt32:
               uint uIntResult;
               // The ternary mixes uint with int, so the int literal 0 converts to uint and the
               // boxed type is always uint.
               return (uint.TryParse(rawItemData.Trim(), out uIntResult)) ? uIntResult : 0;
            case TypeCode.UInt16:
               ushort uShortResult;
               // The cast makes both arms ushort, so the boxed result is ushort, matching a UInt16
               // target.
               return (ushort.TryParse(rawItemData.Trim(), out uShortResult)) ? uShortResult : (ushort)0;
            case TypeCode.DateTime:
               DateTime dResult;
               // DateTime.TryParse here uses the current culture, unlike the invariant Double
               // parse. A failure returns null, which the caller's SetValue cannot store into
               // DateTime.
               return DateTime.TryParse(rawItemData, out dResult) ? dResult : (DateTime?) null;
            case TypeCode.Double:
               // The default number style accepts leading and trailing white space and uses '.' as
               // the decimal point. A blank or null cell throws rather than yielding 0.
               return double.Parse(rawItemData, CultureInfo.InvariantCulture);
            case TypeCode.Boolean:
               // Only "1", "Y" or "ENT", ignoring case, count as true; anything else, including
               // blank, is false.
               return (string.Equals(rawItemData.Trim(), "1", StringComparison.InvariantCultureIgnoreCase) || string.Equals(rawItemData.Trim(), "Y", StringComparison.InvariantCultureIgnoreCase) || string.Equals(rawItemData.Trim(), "ENT", StringComparison.InvariantCultureIgnoreCase));
            default:
               //enum
               if (string.IsNullOrWhiteSpace(rawItemData))
                  return ToolType.UNDEFINED;
               ToolType result;
               // The match ignores case, so "mill" matches a MILL member if one exists.
               // Enum.TryParse also accepts numeric text such as "3", even when no member has that
               // value. Any other text yields a null boxed result.
               return Enum.TryParse(rawItemData, true, out result) ? result : (ToolType?) null;
         }
      }

      /// <summary>
      /// The indexer throws KeyNotFoundException for names not in the map.
      /// </summary>
      public static string GetITNCMagazineFieldName(string tableParameterName)
      {
         // The lookup is exact and case-sensitive, like the tool maps.
         return ITNCMagazineInfoFieldNames[tableParameterName];
      }

      public static string GetNCKMagazineFieldName(string tableParameterName)
      {
         return NCKMagazineInfoFieldNames[tableParameterName];
      }

      private static string[] ITNCMagazineFieldKeys;
      public static string[] GetITNCMagazineFieldKeys()
      {
         // The array follows the map's key enumeration order and is built without locking.
         return ITNCMagazineFieldKeys ??
                (ITNCMagazineFieldKeys = ITNCMagazineInfoFieldNames.Keys.ToArray());
      }

      private static string[] NCKMagazineFieldKeys;
      public static IEnumerable<string> GetNCKMagazineFieldKeys()
      {
         // Unlike the first family's getter, this one returns IEnumerable<string>, though the
         // cached object is still a string array.
         return NCKMagazineFieldKeys ??
                (NCKMagazineFieldKeys = NCKMagazineInfoFieldNames.Keys.ToArray());
      }
   }
}
