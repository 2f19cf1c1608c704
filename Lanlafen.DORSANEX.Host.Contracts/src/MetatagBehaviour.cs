/*
 * Declares four data-contract metatag behaviours, 0 to 3, with None as the zero default.
 */
#pragma warning disable 1591

using System.Runtime.Serialization;

namespace Lanlafen.DORSANEX.Host.Contracts;

[DataContract]
public enum MetatagBehaviour
{
    [EnumMember]
    None = 0,

    [EnumMember]
    NcProgram = 1,

    [EnumMember]
    Technology = 2,

    [EnumMember]
    Product = 3,
}
