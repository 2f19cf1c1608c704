/*
 * Adds a Folder string to the program extra data for Heidenhain controls.
 */
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace Lanlafen.DORSANEX.Contracts
{
  [DataContract]
  public class HeidenhainProgramExtraInfo : ProgramExtraInfo
  {
    [DataMember]
    public string Folder { get; set; }
  }
}
