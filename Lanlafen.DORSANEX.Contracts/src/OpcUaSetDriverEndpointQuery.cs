/*
 * Binds a chosen endpoint to a driver. Both members are marked Required for data-annotation
 * validation.
 */
using System;
using System.ComponentModel.DataAnnotations;


namespace Lanlafen.DORSANEX.Contracts;

public class OpcUaSetDriverEndpointQuery
{
  [Required]
  public OpcUaEndpointDescriptor Endpoint { get; set; }

  [Required]
  public Guid DriverIdentifier { get; set; }
}
