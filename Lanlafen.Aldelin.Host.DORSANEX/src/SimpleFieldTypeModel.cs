/*
 * Describes a plain field by its HTML5 input type, which TypedValueTypeInfoConverter derives from
 * the field type. MinValue, MaxValue, Step and CanIsertTags are left for callers to set.
 */
using System;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  public class SimpleFieldTypeModel : FieldTypeModel
  {
    public int? MinValue { get; set; }
    public int? MaxValue { get; set; }
    public int? Step { get; set; }
    public string Html5Type { get; set; }
    public bool CanIsertTags { get; set; }

    public SimpleFieldTypeModel(Type fieldType)
      => Html5Type = TypedValueTypeInfoConverter.GetHtml5Type(fieldType);

    public SimpleFieldTypeModel()
    {
    }
  }
}
