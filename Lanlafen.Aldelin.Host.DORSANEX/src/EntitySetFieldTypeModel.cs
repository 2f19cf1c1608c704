/*
 * Describes a field that holds a set of entities: the element type name, the entity ids and a
 * joined display text, all taken from ReferenceBookHelper.
 */
using System;
using System.Collections.Generic;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  public class EntitySetFieldTypeModel : FieldTypeModel
  {
    public string Text { get; set; }
    public List<long> EntityIds { get; set; }
    public string EntityTypeName { get; set; }

    public EntitySetFieldTypeModel(Type fieldType, object values, ReferenceBookHelper referenceBookHelper)
    {
      if (fieldType is null)
        return;

      // fieldType must be a constructed generic type whose first type argument is the element
      // type. A non-generic type has no type arguments, so this index throws.
      var genericTypeArgument = fieldType.GenericTypeArguments[0];
      EntityTypeName = genericTypeArgument.Name;
      // The ids are copied into a new List.
      EntityIds = new(referenceBookHelper.GetEntityIds(genericTypeArgument, values));
      Text = referenceBookHelper.GetJoinedDiplayEntityTexts(genericTypeArgument, values);
    }
  }
}
