/*
 * One device attribute whose value is stored as text alongside a TypeCode.
 */
using System;

namespace Lanlafen.DORSANEX.Contracts;

public class OpcUaDeviceAttributeInfo
{
  public string Name { get; set; }

  public string Value { get; set; }

  public TypeCode ValueType { get; set; }
}
