using System.Runtime.Serialization;

namespace Lanlafen.DORSANEX.Contracts
{
  /// <summary>
  /// Describes one function the controller offers, with its inputs and outputs.
  /// </summary>
  [DataContract]
  public class HeidenhainFunctionDescriptionInfo
  {
    /// <summary>The name of a function</summary>
    [DataMember]
    public string Name { get; set; }
    /// <summary>Function description</summary>
    [DataMember]
    public string Description { get; set; }
    /// <summary>Input arguments of the function</summary>
    [DataMember]
    public HeidenhainTypedItemInfo[] Arguments { get; set; }
    /// <summary>Output values of the function</summary>
    [DataMember]
    public HeidenhainTypedItemInfo[] Results { get; set; }
  }
}
