/*
 * Describes an enum field by wrapping a LookupOptions built from the enum type. The parameterless
 * constructor leaves Lookup null.
 */
using System;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  public class EnumFieldTypeModel : FieldTypeModel
  {
    public LookupOptions Lookup { get; set; }

    public EnumFieldTypeModel(Type enumType)
      => Lookup = new LookupOptions(enumType);

    public EnumFieldTypeModel()
    {
    }
  }
}
