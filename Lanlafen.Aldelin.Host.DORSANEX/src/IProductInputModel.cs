using DORSANEX.Core.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  /// <summary>
  /// Product input model
  /// </summary>
  public interface IProductInputModel : IIdContainer, IExtraFieldsModel
  {
    /// <summary>
    /// Product name
    /// </summary>
    string Name { get; set; }

    /// <summary>
    /// Product code
    /// </summary>
    string Code { get; set; }

    /// <summary>
    /// Product category
    /// </summary>
    string Category { get; set; }

    /// <summary>
    /// Product type
    /// </summary>
    public long? TypeId { get; set; }

    /// <summary>
    /// Product structural unit id
    /// </summary>
    public long? DepartmentId { get; set; }

    /// <summary>
    /// Product comment
    /// </summary>
    string Comment { get; set; }

    /// <summary>
    /// Product dimension unit
    /// </summary>
    public long? MeasureUnitId { get; set; }
  }
}
