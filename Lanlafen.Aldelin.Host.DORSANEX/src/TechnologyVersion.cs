/*
 * Defines a stored version of a Technology, kept unique per technology and version number by the
 * index, which holds its stages, media files and a template string that loads lazily. The public
 * constructor asks the technology for its next version number and passes it to the protected
 * constructor, which sets the fields and runs initialization. The remaining two constructors
 * rebuild the entity from serialized data or from a session state.
 */
using System;
using Lanlafen.Orm;
using Lanlafen.Orm.Weaving;
using Lanlafen.Aldelin.Host.Security;
using System.Runtime.Serialization;
using Lanlafen.Aldelin.Host.Base;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  [Title("title_technologyVersion")]
  [HierarchyRoot]
  [Index(nameof(VersionNumber), nameof(Technology), Unique = true)]
  [EntityType]
  public class TechnologyVersion : HasLifeCycleBase, IMediaFileOwner, IHistoryOwner
  {
    [Title("title_technology")]
    [Field]
    public Technology Technology { get; private set; }

    [Title("title_versionNumber")]
    [HistoryField]
    [Field]
    public int VersionNumber { get; set; }

    [IgnoreReadOnly]
    [Title("title_description")]
    [Field]
    public string VersionDescription { get; set; }

    [Title("title_stages")]
    [Field]
    [Association(PairTo = nameof(TechnologyStage.TechnologyVersion), OnTargetRemove = OnRemoveAction.Cascade, OnOwnerRemove = OnRemoveAction.Clear)]
    public DORSANEXEntitySet<TechnologyStage> Stages { get; private set; }

    /// <summary>
    /// Stored with unbounded length and read only when first accessed; the setter is private, so
    /// SetTemplate is the only way to change it from outside.
    /// </summary>
    [Title("title_template")]
    [Field(LazyLoad = true, Length = int.MaxValue)]
    public string Template { get; private set; }

    public void SetTemplate(string xml)
    {
      this.Template = xml;
    }

    [Title("title_mediaFiles")]
    [Field]
    public DORSANEXEntitySet<MediaFile> MediaFiles { get; private set; }

    /// <summary>
    /// For a technology named "Press" at version 3 this yields "Press #3"; with no technology it is
    /// null, and so is ToString.
    /// </summary>
    public string Name => Technology is null ? null : $"{Technology.Name} #{this.VersionNumber}";

    public override string ToString()
    {
      return this.Name;
    }

    /// <summary>
    /// The technology is dereferenced to get the version number before the chained constructor
    /// runs, so it must be non-null here.
    /// </summary>
    public TechnologyVersion(Technology technology, User author)
      : this(technology, technology.GetNextVersionNumber(), author)
    {
      try {
        this.Initialize(typeof(TechnologyVersion));
      } catch (Exception exception) {
        this.InitializationError(typeof(TechnologyVersion), exception);
        throw;
      }
    }

    protected TechnologyVersion(Technology technology, int versionNumber, User author)
      : base(author)
    {
      try {
        // Rejects a null technology before any field is set.
        this.Technology = technology ?? throw new ArgumentNullException(nameof(technology));
        this.VersionNumber = versionNumber;
        this.Initialize(typeof(TechnologyVersion));
      } catch (Exception exception) {
        this.InitializationError(typeof(TechnologyVersion), exception);
        throw;
      }
    }

    protected TechnologyVersion(SerializationInfo info, StreamingContext context)
      : base(info, context)
    {
    }

    protected TechnologyVersion(Session session, EntityState state)
      : base(session, state)
    {
    }
  }
}
