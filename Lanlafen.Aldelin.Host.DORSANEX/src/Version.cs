/*
 * Abstract persistent base for versions of a versioned owner; subclasses supply the owner and
 * cloning. Status changes go through SetVersionStatus, which skips no-op changes and calls an
 * overridable validation hook before assigning. A version marked Active reports itself read-only,
 * and an extension method picks an owner's active version.
 */
using System;
using System.Linq;
using System.Text;
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.Orm;
using Lanlafen.Core;
using Lanlafen.Orm.Model;
using Lanlafen.Orm.Configuration;
using System.Runtime.Serialization;
using Lanlafen.Orm.Weaving;
using Lanlafen.Aldelin.Host.Base;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  [Lanlafen.Orm.Weaving.EntityType]
  public abstract class Version: DORSANEXDomainObject, IVersion
  {
    protected abstract IVersionedObject GetOwner();

    /// <summary>
    /// The interface's Owner is answered by the subclass through GetOwner.
    /// </summary>
    IVersionedObject IVersion.Owner => GetOwner();

    [Field, Title ("title_status"), IgnoreReadOnly]
    public Status VersionStatus {get; private set;}
    [Field, Title ("title_versionNumber"), HistoryField]
    public int VersionNumber {get; set;}

    [Field, Title ("title_description"), IgnoreReadOnly]
    public string VersionDescription {get; set;}

    /// <inheritdoc/>
    public bool IsReadOnly => VersionStatus == Status.Active;

    public abstract IVersion GetVersionClone();

    public virtual void SetVersionStatus(Status newVersionStatus)
    {
      var oldStatus = VersionStatus;
      // Setting the current status again returns before validation runs.
      if (oldStatus == newVersionStatus) {
        return;
      }

      // An exception thrown by an override escapes before the assignment and leaves the status
      // unchanged; the base hook accepts every change.
      ValidateVersionStatusChange(oldStatus, newVersionStatus);

      VersionStatus = newVersionStatus;
    }

    /// <summary>
    /// Validate version status change.
    /// </summary>
    /// <param name="oldVersionStatus">Old Version status.</param>
    /// <param name="newVersionStatus">New Version status.</param>
    protected virtual void ValidateVersionStatusChange(Status oldVersionStatus, Status newVersionStatus)
    {
    }

    /// <summary>
    /// Initialize a new instance of <see cref="Version"/>
    /// </summary>
    /// <param name="versionNumber">Version number. </param>
    protected Version(int versionNumber)
    {
      try {
          // A new version starts NotActive, so IsReadOnly is false until it is activated.
          VersionStatus = Status.NotActive;
          VersionNumber = versionNumber;
        Initialize (typeof(Version));
      }
      catch (Exception e) {
        InitializationError(typeof(Version), e);
        throw;
      }
    }

    /// <summary>
    /// Sets no version fields; only the session goes to the base.
    /// </summary>
    protected Version(Session session) : base(session)
    {
      try {
          Initialize(typeof(Version));
      }
      catch(Exception e) {
        InitializationError(typeof(Version), e);
        throw;
      }
    }

    /// <summary>
    /// Chaining to the number constructor first sets NotActive status and the new number, and only
    /// then is the description built.
    /// </summary>
    protected Version(Version source, int versionNumber) : this(versionNumber)
    {
      try
      {
        // Copy label plus the source's description, or "#" and its number when that is null; a
        // source numbered 3 with no description gives the copyNoun resource text followed by "
        // #3".
        this.VersionDescription = $"{ResourceManager.GetString("copyNoun")} {source.VersionDescription ?? $"#{source.VersionNumber}"}";
        Initialize(typeof(Version));
      }
      catch (Exception e)
      {
        InitializationError(typeof(Version), e);
        throw;
      }
    }

#pragma warning disable 162

    protected Version(SerializationInfo info, StreamingContext context)
    : base (info, context)
    {
    }

    protected Version(Session session, EntityState state)
    : base (session, state)
    {
    }

#pragma warning restore 162
  }

  public static class VersionedObjectExtensions
  {
    /// <summary>
    /// Collects the Active versions. None returns null, one is cast and returned, and with several
    /// the first in the owner's order is returned. The returned version must be a TVersion or the
    /// cast throws InvalidCastException.
    /// </summary>
    public static TVersion GetActiveVersion<TObject, TVersion>(this TObject owner)
      where TObject: DORSANEXDomainObject, IVersionedObject
      where TVersion : DORSANEXDomainObject, IVersion
    {
      var versions = owner.Versions.Where(x=>x.VersionStatus == Status.Active).ToArray();
      if (!versions.Any()) {
        return null;
      }

      if (versions.Length == 1) {
        return (TVersion)versions[0];
      }

      return versions.Cast<TVersion>().First();
    }
  }
}
