namespace Lanlafen.DORSANEX.Host.Contracts
{
  using System.Collections.Generic;
  using Newtonsoft.Json;
  using Swashbuckle.AspNetCore.Annotations;

  /// <summary>
  /// Modal configuration item.
  /// </summary>
  /// <typeparam name="T">Modal configuration item type.</typeparam>
  [JsonExcludeTypeInfo]
  public class TreeItem<T> where T : System.Enum
  {
    /// <summary>
    /// Id.
    /// </summary>
    public long Id { get; set; }
    /// <summary>
    /// Title.
    /// </summary>
    public string Text { get; set; } = default!;
    /// <summary>
    /// Type.
    /// </summary>
    [SwaggerSchema(Nullable = false)]
    public T ItemType { get; set; } = default!;
    /// <summary>
    /// Subitems.
    /// </summary>
    public IEnumerable<TreeItem<T>> Items { get; set; } = [];
  }
}
