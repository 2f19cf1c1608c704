/*
 * Defines the result objects the protocol methods return: cutter positions, program positions,
 * axis and channel descriptions, and data entries with their properties. Every item class is built
 * through an internal constructor, so only this library creates them, and each list type is a
 * plain List<T> subclass used as a named return type. The ToString overrides produce multi-line
 * text for display or logging.
 */
using System.Collections.Generic;
using Lanlafen.DORSANEX.Protocols.Heidenhain.Extensions;

namespace Lanlafen.DORSANEX.Protocols.Heidenhain
{
  /// <summary>
  /// One axis position; bIsInch comes from the reply's unit flag and applies to dPosition.
  /// </summary>
  public class IJHCutterLocation
  {
    public string bstrCoordinateName { get; }
    public bool bIsInch { get; }
    public double dPosition { get; }

    internal IJHCutterLocation(string bstrCoordinateName, bool bIsInch, double dPosition)
    {
      this.bstrCoordinateName = bstrCoordinateName;
      this.bIsInch = bIsInch;
      this.dPosition = dPosition;
    }
    /// <summary>
    /// The position is shown with four decimals, so 12.3456789 prints as "12.3457".
    /// </summary>
    public override string ToString()
    {
      return "bstrCoordinateName: " + bstrCoordinateName + "\n" +
             string.Format("{0}: {1}\n", "bIsInch", bIsInch) +
             string.Format("{0}: {1:F4}", "dPosition", dPosition);
    }
  }

  public class IJHCutterLocationList : List<IJHCutterLocation> { }

  /// <summary>
  /// Built by GetExecutionPoint. blockContent may be a placeholder text, the block text, or the
  /// program name with the block number appended.
  /// </summary>
  public class IJHProgramPosition
  {
    public string programName { get; }
    public string blockContent { get; }
    public int blockNumber { get; }

    internal IJHProgramPosition(int blockNumber, string blockContent, string programName)
    {
      this.blockNumber = blockNumber;
      this.blockContent = blockContent;
      this.programName = programName;
    }

    public override string ToString()
    {
      return "programName: " + programName + "\n" +
             string.Format("{0}: {1}\n", "blockNumber", blockNumber) +
             "blockContent: " + blockContent;
    }
  }

  public class JHProgramPositionList : List<IJHProgramPosition> { }

  public class JHAxisInfo
  {
    public int lAxisId { get; }
    public DNC_AXISTYPE axisType { get; }
    public string bstrAxisName { get; }

    internal JHAxisInfo(int lAxisId, DNC_AXISTYPE axisType, string bstrAxisName)
    {
      this.lAxisId = lAxisId;
      this.axisType = axisType;
      this.bstrAxisName = bstrAxisName;
    }

    /// <summary>
    /// Prints type, name and id separated by spaces.
    /// </summary>
    public override string ToString()
    {
      return string.Format("{0} {1} {2}", axisType.ToString(), bstrAxisName, lAxisId);
    }
  }

  public class JHAxisInfoList : List<JHAxisInfo> { }

  /// <summary>
  /// Pairs a channel id with the axes that belong to it; the list is stored as passed, not copied.
  /// </summary>
  public class JHChannelInfo
  {
    public int lChannelId { get; }
    public JHAxisInfoList pAxisInfoList { get; }

    internal JHChannelInfo(int lChannelId, JHAxisInfoList pAxisInfoList)
    {
      this.lChannelId = lChannelId;
      this.pAxisInfoList = pAxisInfoList;
    }
  }

  public class JHChannelInfoList : List<JHChannelInfo> { }


  /// <summary>
  /// A node in a tree of data entries. It holds two child-entry lists and two property lists, each
  /// kept exactly as passed to the constructor.
  /// </summary>
  public class IJHDataEntry
  {
    internal IJHDataEntry(bool asString, bool bIsNode, string bstrFullName, string bstrName, IJHDataEntryList childList,
      IJHDataEntryList childList2, IJHDataEntryPropertyList propertyList, IJHDataEntryPropertyList propertyList2)
    {
      this.asString = asString;
      this.bIsNode = bIsNode;
      this.bstrFullName = bstrFullName;
      this.bstrName = bstrName;
      this.childList = childList;
      this.childList2 = childList2;
      this.propertyList = propertyList;
      this.propertyList2 = propertyList2;
    }

    public bool asString { get; }
    public bool bIsNode { get; }
    public string bstrFullName { get; }
    public string bstrName { get; }
    public IJHDataEntryList childList { get; }
    public IJHDataEntryList childList2 { get; }
    public IJHDataEntryPropertyList propertyList { get; }
    public IJHDataEntryPropertyList propertyList2 { get; }
  }

  /// <summary>
  /// The only constructor is internal and takes an initial capacity, so code outside this library
  /// cannot create these lists.
  /// </summary>
  public class IJHDataEntryList : List<IJHDataEntry>
  {
    internal IJHDataEntryList(int capacity) : base(capacity) { }
  }

  public class IJHDataEntryProperty
  {
    /// <summary>
    /// The entry this property belongs to. bstrFullName and bstrName are read from it on each
    /// access rather than stored.
    /// </summary>
    private IJHDataEntry owner;

    internal IJHDataEntryProperty(IJHDataEntry owner, bool asString, bool blsReadOnly, string bstrDescription,
      int kind, int unitSelect, object value, object varValue, object varValueType)
    {
      this.owner = owner;
      this.asString = asString;
      this.blsReadOnly = blsReadOnly;
      this.bstrDescription = bstrDescription;
      this.kind = kind;
      this.unitSelect = unitSelect;
      this.value = value;
      this.varValue = varValue;
      this.varValueType = varValueType;
    }

    /// <summary>
    /// Unlike the other result types, these properties have internal setters, so library code can
    /// change them after construction.
    /// </summary>
    public bool asString { get; internal set; }
    public bool blsReadOnly { get; internal set; }
    public string bstrDescription { get; internal set; }
    public string bstrFullName => owner.bstrFullName;
    public string bstrName => owner.bstrName;
    public int kind { get; internal set; }
    public int unitSelect { get; internal set; }
    public object value { get; internal set; }
    public object varValue { get; internal set; }
    public object varValueType { get; internal set; }

    /// <summary>
    /// Lists every field on its own line, with the two names taken from the owner entry.
    /// </summary>
    public override string ToString()
    {
      return "asString: " + asString + "\n" +
             "blsReadOnly: " + blsReadOnly + "\n" +
             "bstrDescription: " + bstrDescription + "\n" +
             "bstrFullName: " + bstrFullName + "\n" +
             "bstrName: " + bstrName + "\n" +
             string.Format("{0}: {1}\n", "kind", kind) +
             string.Format("{0}: {1}\n", "unitSelect", unitSelect) +
             string.Format("{0}: {1}\n", "value", value) +
             string.Format("{0}: {1}\n", "varValue", varValue) +
             string.Format("{0}: {1}", "varValueType", varValueType);
    }
  }

  public class IJHDataEntryPropertyList : List<IJHDataEntryProperty>
  {
    internal IJHDataEntryPropertyList(int capacity) : base(capacity) { }
  }
}
