/*
 * Attribute holding a title name, which can be applied to classes and properties.
 */
using System;

namespace Lanlafen.Aldelin.Host.Base;

[AttributeUsage(AttributeTargets.Class | AttributeTargets.Property)]
public class TitleAttribute : Attribute
{
  string name;
  public string Name => name;

  public TitleAttribute(string name)
  {
    this.name = name;
  }
}
