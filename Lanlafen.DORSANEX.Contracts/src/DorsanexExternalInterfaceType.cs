/*
 * Short-backed data contract enum naming external interface kinds; zero means none.
 */
namespace Lanlafen.DORSANEX.Contracts
{
    using System.Runtime.Serialization;


    [DataContract]
    public enum DorsanexExternalInterfaceType : short
    {
        [EnumMember]
        Undefined = 0,
        [EnumMember]
        OPCUA = 1
    }
}
