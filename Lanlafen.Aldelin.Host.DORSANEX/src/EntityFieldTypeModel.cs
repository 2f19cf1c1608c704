/*
 * Describes a field that references one entity: its type name, display text and id.
 * ReferenceBookHelper looks up the text and id from the field type and value.
 */
using System;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  public class EntityFieldTypeModel : FieldTypeModel
  {
    public string Text { get; set; }
    public long? EntityId { get; set; }
    public string EntityTypeName { get; set; }

    public EntityFieldTypeModel(Type fieldType, object value, ReferenceBookHelper referenceBookHelper) 
    {
      // With no field type, every property stays null.
      if (fieldType is null)
        return;

      EntityTypeName = fieldType.Name;
      Text = referenceBookHelper.GetDisplayEntityText(fieldType, value);
      EntityId = referenceBookHelper.GetEntityId(fieldType, value);
    }
  }
}
