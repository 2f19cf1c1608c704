/*
 * Holds every tool-table field shared by the controls and fills it from one fixed-width row. For
 * each key the subclass supplies, the constructor finds the column in the header map and cuts out
 * its text. It resolves the target property through GetMagazineFieldName and reflection, and
 * stores ParseAndCast's result for that property's type code. Columns that are missing are
 * skipped, and columns that fail to parse leave their property at its default.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

namespace Lanlafen.DORSANEX.Protocols.Heidenhain.Tools
{
   /// <summary>
   /// Property names are the contract with the name mapping: renaming one breaks its field
   /// silently, because lookup failures are swallowed.
   /// </summary>
   public abstract class ToolInfoBase : IToolInfoBase
   {
      public string CLParameter { get; protected set; }
      public string CRParameter { get; protected set; }
      public string ToolNoseAngle { get; protected set; }
      public string ThreadPitch { get; protected set; }
      public string ManagementAFCStrategy { get; protected set; }
      public string R2WearTolerance { get; protected set; }
      public bool IsACCActivated { get; protected set; }
      public uint OvertimeMinutes { get; protected set; }
      public string Number { get; protected set; }
      public string Name { get; protected set; }
      public double LengthCompensation { get; protected set; }
      public double RadiusCompensation { get; protected set; }
      public double Radius2Compensation { get; protected set; }
      public double LengthDelta { get; protected set; }
      public double RadiusDelta { get; protected set; }
      public double Radius2Delta { get; protected set; }
      public ushort DurabilityTime { get; protected set; }
      public ushort ReplacementTime { get; protected set; }
      public string ReplacementTool { get; protected set; }
      public double ToolTime { get; protected set; }
      public bool IsToolLocked { get; protected set; }
      public string Comment { get; protected set; }
      public ushort CuttingEdgeCount { get; protected set; }
      public double MaxLengthDurabilityToLock { get; protected set; }
      public double MaxRadiusDurabilityToLock { get; protected set; }
      public string CuttingDirection { get; protected set; }
      public string LengthOffset { get; protected set; }
      public string RadiusOffset { get; protected set; }
      public string InfoToTransmitToPlc { get; protected set; }
      public string ValueToTransmitToPlc { get; protected set; }
      public double LengthBreak { get; protected set; }
      public double RadiusBreak { get; protected set; }
      public double CutsLength { get; protected set; }
      public double MaxAngle { get; protected set; }
      public ToolType ToolType { get; protected set; }
      public string CuttingDataTable { get; protected set; }
      public string CalibrateMainAxisOffset { get; protected set; }
      public string CalibrateSecondaryAxisOffset { get; protected set; }
      public string CalibrateSpindleAngleOffset { get; protected set; }
      public string PlaceTableType { get; protected set; }
      public string MaxSpindleSpeed { get; protected set; }
      public DateTime LastToolCallTime { get; protected set; }
      public bool IsLiftOffOnNcStop { get; protected set; }
      public string P1Function { get; protected set; }
      public string P2Function { get; protected set; }
      public string P3Function { get; protected set; }
      public string P4Function { get; protected set; }
      public string KinematicFunction { get; protected set; }

      protected abstract string GetMagazineFieldName(string filedName);


      protected ToolInfoBase(Dictionary<string, ToolMagazineHeaderField> headerFields, string[] toolFieldKeys, string toolItem)
      {
         // Keys are processed in the order the subclass returns them. Only keys present in
         // headerFields are read, so an unknown column costs nothing.
         foreach (string key in toolFieldKeys)
         {
            ToolMagazineHeaderField magazineHeaderField;
            if (headerFields.TryGetValue(key, out magazineHeaderField))
            {
               // A name with no matching public property yields null here. The failure that
               // follows when its type is read inside the try is caught and ignored.
               PropertyInfo propertyInfo = GetType().GetProperty(GetMagazineFieldName(key));
               // The raw text is not trimmed here; ParseAndCast trims only for strings, unsigned
               // numbers and booleans. A field running past the row end throws outside the try.
               var rawItemData = toolItem.Substring(magazineHeaderField.Idx, magazineHeaderField.Length);
               try
               {
                  // The property's TypeCode picks how the text is parsed. For example, a ushort
                  // property asks ParseAndCast for a UInt16, and a double property for a Double.
                  propertyInfo.SetValue(
                     this,
                     ToolInfoResources.ParseAndCast(rawItemData, Type.GetTypeCode(propertyInfo.PropertyType)));
               }
               catch { }
            }
         }
      }
   }
}
