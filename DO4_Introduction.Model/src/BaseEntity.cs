/*
 * Entity subclass marked as hierarchy root, with an integer key and one length-capped string.
 */
using Lanlafen.Core;
using Lanlafen.Orm;

namespace DO4_Introduction.Model
{
  [HierarchyRoot]
  public class BaseEntity : Entity
  {
    /// <summary>
    /// The private setter keeps code outside this class from assigning the key.
    /// </summary>
    [Field, Key]
    public int Id { get; private set; }

    [Field(Length = 100)]
    public string BaseEntityData { get; set; }
  }
}
