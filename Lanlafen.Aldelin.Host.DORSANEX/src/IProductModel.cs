using DORSANEX.Core.Contracts;
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  /// <summary>
  /// Product model
  /// </summary>
  public interface IProductModel : IModelWithId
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
    ProductTypeBaseViewModel Type { get; set; }

    /// <summary>
    /// Product structural unit
    /// </summary>
    IdNameModel Department { get; set; }

    /// <summary>
    /// Product comment
    /// </summary>
    string Comment { get; set; }

    /// <summary>
    /// Product dimension unit
    /// </summary>
    MeasureUnitViewModel MeasureUnit { get; set; }

    /// <summary>
    /// Indicates that product is active and ready for use
    /// </summary>
    bool Active { get; set; }
  }
}
