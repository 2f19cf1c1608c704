/*
 * Data transfer shape for a master's registration at a work center.
 */
using System;
using System.Text.Json.Serialization;
using Lanlafen.Aldelin.Host.DORSANEX;

namespace Lanlafen.DORSANEX.Host.Contracts
{
  [JsonExcludeTypeInfo]
  public class MasterRegistrationDto
  {
    public required long Id { get; set; }

    public required PersonnelWithPositionInfoDto Master { get; set; }

    public required PersonnelWithPositionInfoDto AssignedBy { get; set; }

    /// <summary>
    /// Optional, unlike the other people fields, since it is not marked required.
    /// </summary>
    public PersonnelWithPositionInfoDto UnassignedBy { get; set; }

    public required IdNameModel WorkCenter { get; set; }

    public required DateTimeOffset Start { get; set; }


    /// <summary>
    /// Required yet nullable: initializers must set it, even if only to null.
    /// </summary>
    public required DateTimeOffset? End { get; set; }
  }
}
