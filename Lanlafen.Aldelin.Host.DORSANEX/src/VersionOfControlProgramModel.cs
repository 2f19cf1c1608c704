/*
 * Read model for a control program version, equal to another when their Ids match, that also works
 * out which equipment is compatible with the version's control program. The version constructor
 * copies version fields and queries technology operation associations to collect equipment ids.
 * The parameterless constructor starts with an empty id list.
 */
using System.ComponentModel.DataAnnotations;
using Lanlafen.Orm;
using Lanlafen.DORSANEX.Host.Contracts;
using System;
using System.Linq;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  public class VersionOfControlProgramModel : IEquatable<VersionOfControlProgramModel>
  {
    public long ControlProgramId { get; set; }
    public string? ControlProgramName { get; set; }
    public long Id { get; set; }


    public int Number { get; set; }

    /// <summary>
    /// Validation allows 1 up to int.MaxValue; the version constructor copies the value without
    /// checking it.
    /// </summary>
    [Range(1, int.MaxValue)]
    public int NumberOfProducts { get; set; }

    public Status Status { get; set; }

    public long[] CompatibilityEquipmentIds { get; set; }

    public string? FileName { get; set; }

    /// <summary>
    /// IsReadOnly and IsAccepted have no setter, so only the version constructor fills them;
    /// otherwise they stay false.
    /// </summary>
    public bool IsReadOnly { get; }

    public bool IsAccepted { get; }
    public bool Equals(VersionOfControlProgramModel? other)
    {
      if (other is null)
      {
        return false;
      }

      if (ReferenceEquals(this, other))
      {
        return true;
      }

      return Id == other.Id;
    }

    public override bool Equals(object? obj)
    {
      if (obj is null)
      {
        return false;
      }

      if (ReferenceEquals(this, obj))
      {
        return true;
      }

      // The exact runtime type is required here, so a derived instance is unequal through this
      // overload even with the same Id.
      if (obj.GetType() != this.GetType())
      {
        return false;
      }

      return this.Equals((VersionOfControlProgramModel)obj);
    }

    public override int GetHashCode() => Id.GetHashCode();

    /// <summary>
    /// Static object.Equals returns true for two nulls and false for one null, and otherwise calls
    /// the override above.
    /// </summary>
    public static bool operator ==(VersionOfControlProgramModel left, VersionOfControlProgramModel right) => Equals(left, right);

    public static bool operator !=(VersionOfControlProgramModel left, VersionOfControlProgramModel right) => !Equals(left, right);

    public VersionOfControlProgramModel(VersionOfControlProgram version)
    {
      
      {
        this.ControlProgramId = version.ControlProgram.Id;
        this.ControlProgramName = version.ControlProgram.Name;
        this.Id = version.Id;
        this.Number = version.VersionNumber;
        this.NumberOfProducts = version.NumberOfProducts;
        this.Status = version.VersionStatus;
        var controlProgram = version.ControlProgram;
        
        // Associations are matched by control program, not by this version, so every version of
        // one program gets the same equipment ids.
        var nc = Query.All<NCProgramEquipmentTechnologyOperationAssociation>()
          .Where(nc => nc.VersionOfControlProgram.ControlProgram == controlProgram)
          .Select(nc => nc.TechnologyStageEquipment);

        var singleEquipment = nc.Where(a => a.Equipment != null).Select(a => a.Equipment);

        var multipleEquipment = nc.Where(a => a.Group != null).SelectMany(a => a.Group.WorkCentres);
        // Direct equipment and group work centres are merged, and Distinct on ids collapses
        // repeats. Equipment 5 appearing both directly and through a group yields a single 5.
        this.CompatibilityEquipmentIds = singleEquipment.Union(multipleEquipment)
          .Select(ce => ce.Id).Distinct().ToArray();
      }
      this.FileName = version.FileName;
      this.IsReadOnly = version.IsReadOnly;
      this.IsAccepted = version.IsAccepted;
    }

    public VersionOfControlProgramModel()
    {
      CompatibilityEquipmentIds = [];
    }
  }
}
