using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.Orm;
using Lanlafen.Aldelin.Host.Base;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  /// <summary>
  /// Interface for any entity which are able to carry MediaFile entity objects with them.
  /// </summary>
  public interface IMediaFileOwner : IDPADomainObject
  {
    /// <summary>
    /// Gets a collection of MediaFile owned by this object.
    /// </summary>
    [Title("title_mediaFiles"), Field]
    public DORSANEXEntitySet<MediaFile> MediaFiles { get; }
  }
}
