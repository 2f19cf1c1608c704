using DORSANEX.Core.ImportExport;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  /// <summary>
  /// Interface for XmlFactory, basic functionality abstraction
  /// </summary>
  public interface IReferenceBookXmlFactory<TSource, TResult> 
    where TResult : XmlTaskResultBase
  {
    /// <summary>
    /// Created SourseObject
    /// </summary>
    /// <param name="source">Sourse Object</param>
    /// <returns>Created DO</returns>
    public TResult Create(TSource source);

    /// <summary>
    /// Created or updated SourseObject
    /// </summary>
    /// <param name="source">Sourse Object</param>
    /// <returns>Created or updated DO</returns>
    public TResult CreateOrUpdate(TSource source);

    /// <summary>
    /// Updates SourseObject for specified xml
    /// </summary>
    /// <param name="name">Name of DO</param>
    /// <param name="source">Source Object</param>
    /// <returns>Updated DO</returns>
    public TResult Update(string name, TSource source);

    /// <summary>
    /// Removes object
    /// </summary>
    /// <param name="name">Object identifier</param>
    public void Remove(string name);
  }
}
