/*
 * Models a department as a node in a structural tree under a site. It holds child departments,
 * equipment and storage zones through paired associations whose OwnerDepartment or Department
 * fields point back to it. ParentUnit, ChildUnits and IsChildOf let callers walk the tree through
 * IStructuralUnit. Path and ShortPath render a department's position as a backslash-separated
 * chain of names. The static GetDorsanexDepartmentByPath does the reverse: it matches names level
 * by level to resolve a full Path string back to an entity, so names must be unique among
 * siblings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Lanlafen.Orm;
using Lanlafen.Orm.Validation;
using Lanlafen.Aldelin.Host.Base;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  [HierarchyRoot]
  [Title("title_department")]
  public class DORSANEXDepartment : AvailableToTheGroup, IDisplaysText
  {
    /// <summary>
    /// Предприятие
    /// </summary>
    [Field, NotNullConstraint]
    public Site Site
    {
      get { return GetFieldValue<Site>(nameof(Site)); }
      private set { SetFieldValue(nameof(Site), value); }
    }

    /// <summary>
    /// Подразделение
    /// </summary>
    [Field]
    public DORSANEXDepartment OwnerDepartment
    {
      get { return GetFieldValue<DORSANEXDepartment>(nameof(OwnerDepartment)); }
      private set { SetFieldValue(nameof(OwnerDepartment), value); }
    }

    /// <summary>
    /// 3D модель
    /// </summary>
    [Field]
    [Association(OnOwnerRemove = OnRemoveAction.Clear, OnTargetRemove = OnRemoveAction.Clear)]
    public ReferenceBookOfThreeDModel ThreeDModel
    {
      get { return GetFieldValue<ReferenceBookOfThreeDModel>(nameof(ThreeDModel)); }
      set { SetFieldValue(nameof(ThreeDModel), value); }
    }

    /// <summary>
    /// Дочерние подразделения
    /// </summary>
    [Field]
    [Association(OnOwnerRemove = OnRemoveAction.Deny, OnTargetRemove = OnRemoveAction.Clear, PairTo = nameof(OwnerDepartment))]
    public EntitySet<DORSANEXDepartment> Departments
    {
      get { return GetFieldValue<EntitySet<DORSANEXDepartment>>(nameof(Departments)); }
      private set { SetFieldValue(nameof(Departments), value); }
    }

    /// <summary>
    ///  Дочернее оборудование
    /// </summary>
    [Field]
    [Association(OnOwnerRemove = OnRemoveAction.Deny, OnTargetRemove = OnRemoveAction.Clear, PairTo = nameof(Equipment.Department))]
    public EntitySet<Equipment> Equipments
    {
      get { return GetFieldValue<EntitySet<Equipment>>(nameof(Equipments)); }
      private set { SetFieldValue(nameof(Equipments), value); }
    }

    /// <summary>
    /// Склад
    /// </summary>
    [Field]
    [Association(OnOwnerRemove = OnRemoveAction.Deny, OnTargetRemove = OnRemoveAction.Clear, PairTo = nameof(StorageZone.Department))]
    public EntitySet<StorageZone> StorageZones
    {
      get { return GetFieldValue<EntitySet<StorageZone>>(nameof(StorageZones)); }
      private set { SetFieldValue(nameof(StorageZones), value); }
    }


    /// <summary>
    /// A top-level department, with no OwnerDepartment, reports its Site as parent; otherwise its
    /// owning department is the parent.
    /// </summary>
    public override IStructuralUnit ParentUnit => OwnerDepartment == null ? Site : (IStructuralUnit)OwnerDepartment;

    /// <summary>
    /// Union drops duplicates, and storage zones are not part of the child set.
    /// </summary>
    public override IEnumerable<IStructuralUnit> ChildUnits => Departments.Cast<IStructuralUnit>().Union(Equipments.Cast<IStructuralUnit>()).AsEnumerable();

    public override bool IsChildOf(IStructuralUnit owner)
    {
      IStructuralUnit structuralUnit = this;

      // Climbs parent links, comparing by reference, until a unit has no parent; the department
      // itself is never counted, so IsChildOf(this) returns false.
      while (structuralUnit.ParentUnit != null) {
        if (structuralUnit.ParentUnit == owner) return true;
        structuralUnit = structuralUnit.ParentUnit;
      }

      return false;
    }

    public string Path
    {
      get
      {
        // Example: department C under A then B, at site S of enterprise E, gets A\B\C from the
        // recursion and then E\S\A\B\C here.
        string path = Name;
        path = GetOwnerDepartmentsPath(OwnerDepartment, path);

        if (Site != null)
          path = Site.Enterprise.Name + "\\" + Site.Name + "\\" + path;

        return path;
      }
    }

    public string ShortPath
    {
      get
      {
        string path = Name;
        path = GetOwnerDepartmentsPath(OwnerDepartment, path);

        // Builds the same chain as Path without the enterprise name, e.g. S\A\B\C.
        if (Site != null)
          path = Site.Name + "\\" + path;

        return path;
      }
    }

    private string GetOwnerDepartmentsPath(DORSANEXDepartment department, string path)
    {
      // The recursion prepends each ancestor's name until it reaches a department with no owner,
      // so the outermost ancestor ends up first.
      if (department == null)
        return path;
      else {
        path = department.Name + "\\" + path;
        return GetOwnerDepartmentsPath(department.OwnerDepartment, path);
      }
    }

    public string GetDisplayText()
    {
      return Name;
    }

    public static DORSANEXDepartment GetDorsanexDepartmentByPath(string path)
    {
      // Empty segments are dropped, so doubled or trailing separators are ignored; with fewer than
      // three segments left, enterprise, site and department cannot all be named, and
      // NullReferenceException is thrown.
      string[] result = path.Split(new string[] { "\\" }, StringSplitOptions.RemoveEmptyEntries);
      if (result.Length < 3)
        throw new NullReferenceException("GetDorsanexDepartmentByPath " + path);
      // Single throws if a name matches no entity, or more than one, at any level; the third
      // segment is looked up in the site's Departments collection.
      DORSANEXDepartment dorsanexDepartment = Query.All<Enterprise>().Single(e => e.Name == result[0])
        .Sites.Single(e => e.Name == result[1]).Departments.Single(e => e.Name == result[2]);
      // Each further segment descends one level: for E\S\A\B\C, A is found above, and the loop
      // then resolves B and then C from each parent's Departments.
      for (int i = 3; i < result.Length; i++) {
        dorsanexDepartment = GetDorsanexDepartmentByPath(dorsanexDepartment, result[i]);
      }

      return dorsanexDepartment;
    }

    private static DORSANEXDepartment GetDorsanexDepartmentByPath(DORSANEXDepartment ownerDepartment, string departmentName)
    {
      return ownerDepartment.Departments.Single(d => d.Name == departmentName);
    }

    public DORSANEXDepartment(Site site, DORSANEXDepartment ownerDepartment, string name)
    {
      Site = site;
      OwnerDepartment = ownerDepartment;
      Name = name;
      Inherit = true;
    }
  }
}
