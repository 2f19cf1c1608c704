/*
 * Defines stored per-culture text records for reference-book, ticket and schedule entities, with
 * one class for each target type. Each class derives from DORSANEXLocalization<T>, and its
 * constructor passes a session, a CultureInfo and the target entity to that base. Properties read
 * and write their values through GetFieldValue and SetFieldValue, keyed by a string field name,
 * rather than through backing fields. Classes with a required Name implement IDisplaysText by
 * returning that Name, and most of them pair Name with CultureName in a unique index.
 */
using System;
using System.Globalization;

using System.ComponentModel.DataAnnotations;
using System.ComponentModel;
using Lanlafen.Orm;
using Lanlafen.Orm.Model;
using Lanlafen.Orm.Configuration;
using Lanlafen.Orm.Validation;
using Lanlafen.DORSANEX.Host.Localization;
using Lanlafen.Aldelin.Host.Base;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  /// <summary>
  /// Two records of this type may share a Name only when their CultureName differs. CultureName is
  /// not declared in this class, so the index uses the field inherited from the base.
  /// </summary>
  [HierarchyRoot]
  [Index("Name", "CultureName", Unique = true)]
  public class ReferenceBookOfPositionsLocalization : DORSANEXLocalization<ReferenceBookOfPositions>, ILocalizationData, IDisplaysText
  {
    /// <summary>
    /// The literal "Name" must stay in step with the property name, because the compiler does not
    /// check the string. The NotNullOrEmpty constraint rejects both null and "" when the entity is
    /// validated.
    /// </summary>
    [Field, NotNullOrEmptyConstraint] public string Name {
      get {
        return GetFieldValue<string>("Name");
      }
      set {
        SetFieldValue("Name", value);
      }
    }
    /// <summary>
    /// All three arguments go to the base unchanged, and this class does no setup of its own.
    /// </summary>
    public ReferenceBookOfPositionsLocalization(Session session, CultureInfo culture, ReferenceBookOfPositions target) : base(session, culture, target)
    {
    }

    /// <summary>
    /// Returns Name as stored. Because the constraint is checked on validation and not in the
    /// getter, a record whose Name has not been set yet can return null here.
    /// </summary>
    public string GetDisplayText()
    {
      return Name;
    }
  }
  /// <summary>
  /// This class declares no index and does not implement IDisplaysText, so nothing here stops two
  /// records from holding the same Category or Comment.
  /// </summary>
  [HierarchyRoot]
  public class ReferenceBookOfProductsLocalization : DORSANEXLocalization<ReferenceBookOfProducts>, ILocalizationData
  {
    /// <summary>
    /// Category and Comment have no constraint, so either may be null or empty.
    /// </summary>
    [Field] public string Category {
      get {
        return GetFieldValue<string>("Category");
      }
      set {
        SetFieldValue("Category", value);
      }
    }
    [Field] public string Comment {
      get {
        return GetFieldValue<string>("Comment");
      }
      set {
        SetFieldValue("Comment", value);
      }
    }
    public ReferenceBookOfProductsLocalization(Session session, CultureInfo culture, ReferenceBookOfProducts target) : base(session, culture, target)
    {
    }
  }
  /// <summary>
  /// Same Name-per-culture uniqueness as the positions record, here for product types.
  /// </summary>
  [HierarchyRoot]
  [Index("Name", "CultureName", Unique = true)]
  public class ReferenceBookOfProductTypeLocalization : DORSANEXLocalization<ReferenceBookOfProductType>, ILocalizationData, IDisplaysText
  {
    [Field, NotNullOrEmptyConstraint] public string Name {
      get {
        return GetFieldValue<string>("Name");
      }
      set {
        SetFieldValue("Name", value);
      }
    }
    public ReferenceBookOfProductTypeLocalization(Session session, CultureInfo culture, ReferenceBookOfProductType target) : base(session, culture, target)
    {
    }

    public string GetDisplayText()
    {
      return Name;
    }
  }
  /// <summary>
  /// Same optional Category and Comment pair as the products record, here bound to subprograms.
  /// </summary>
  [HierarchyRoot]
  public class ReferenceBookOfSubprogramsLocalization : DORSANEXLocalization<ReferenceBookOfSubprograms>, ILocalizationData
  {
    [Field] public string Category {
      get {
        return GetFieldValue<string>("Category");
      }
      set {
        SetFieldValue("Category", value);
      }
    }
    [Field] public string Comment {
      get {
        return GetFieldValue<string>("Comment");
      }
      set {
        SetFieldValue("Comment", value);
      }
    }
    public ReferenceBookOfSubprogramsLocalization(Session session, CultureInfo culture, ReferenceBookOfSubprograms target) : base(session, culture, target)
    {
    }
  }
  /// <summary>
  /// The index lists CultureName before Name. It still forbids the same pair twice, and only the
  /// column order inside the index differs from the other classes.
  /// </summary>
  [HierarchyRoot]
  [Index("CultureName", "Name", Unique = true)]
  public class ReferenceBookOfThreeDModelLocalization : DORSANEXLocalization<ReferenceBookOfThreeDModel>, ILocalizationData, IDisplaysText
  {
    [Field, NotNullOrEmptyConstraint] public string Name {
      get {
        return GetFieldValue<string>("Name");
      }
      set {
        SetFieldValue("Name", value);
      }
    }
    /// <summary>
    /// Unlike Name, Description has no constraint and may stay null.
    /// </summary>
    [Field] public string Description {
      get {
        return GetFieldValue<string>("Description");
      }
      set {
        SetFieldValue("Description", value);
      }
    }
    public ReferenceBookOfThreeDModelLocalization(Session session, CultureInfo culture, ReferenceBookOfThreeDModel target) : base(session, culture, target)
    {
    }

    public string GetDisplayText()
    {
      return Name;
    }
  }
  [HierarchyRoot]
  [Index("Name", "CultureName", Unique = true)]
  public class TicketGroupLocalization : DORSANEXLocalization<TicketGroup>, ILocalizationData, IDisplaysText
  {
    [Field, NotNullOrEmptyConstraint] public string Name {
      get {
        return GetFieldValue<string>("Name");
      }
      set {
        SetFieldValue("Name", value);
      }
    }
    public TicketGroupLocalization(Session session, CultureInfo culture, TicketGroup target) : base(session, culture, target)
    {
    }

    public string GetDisplayText()
    {
      return Name;
    }
  }
  /// <summary>
  /// Declares no index of its own, so within one culture nothing in this class stops two ticket
  /// types from sharing a Name.
  /// </summary>
  [HierarchyRoot]
  public class TicketTypeLocalization : DORSANEXLocalization<TicketType>, ILocalizationData, IDisplaysText
  {
    /// <summary>
    /// Name is still required, even though uniqueness is not enforced.
    /// </summary>
    [Field, NotNullOrEmptyConstraint] public string Name {
      get {
        return GetFieldValue<string>("Name");
      }
      set {
        SetFieldValue("Name", value);
      }
    }
    public TicketTypeLocalization(Session session, CultureInfo culture, TicketType target) : base(session, culture, target)
    {
    }

    public string GetDisplayText()
    {
      return Name;
    }
  }
  /// <summary>
  /// Downtime reasons are unique by Name within each culture, for example one "Repair" per culture.
  /// </summary>
  [HierarchyRoot]
  [Index("Name", "CultureName", Unique = true)]
  public class ReferenceBookReasonsOfDowntimeLocalization : DORSANEXLocalization<ReferenceBookReasonsOfDowntime>, ILocalizationData, IDisplaysText
  {
    [Field, NotNullOrEmptyConstraint] public string Name {
      get {
        return GetFieldValue<string>("Name");
      }
      set {
        SetFieldValue("Name", value);
      }
    }
    public ReferenceBookReasonsOfDowntimeLocalization(Session session, CultureInfo culture, ReferenceBookReasonsOfDowntime target) : base(session, culture, target)
    {
    }

    public string GetDisplayText()
    {
      return Name;
    }
  }
  /// <summary>
  /// Overtime reasons follow the same rule as downtime reasons, in their own separate index.
  /// </summary>
  [HierarchyRoot]
  [Index("Name", "CultureName", Unique = true)]
  public class ReferenceBookReasonsOfOvertimeLocalization : DORSANEXLocalization<ReferenceBookReasonsOfOvertime>, ILocalizationData, IDisplaysText
  {
    [Field, NotNullOrEmptyConstraint] public string Name {
      get {
        return GetFieldValue<string>("Name");
      }
      set {
        SetFieldValue("Name", value);
      }
    }
    public ReferenceBookReasonsOfOvertimeLocalization(Session session, CultureInfo culture, ReferenceBookReasonsOfOvertime target) : base(session, culture, target)
    {
    }

    public string GetDisplayText()
    {
      return Name;
    }
  }
  /// <summary>
  /// Schedule template names must be unique per culture.
  /// </summary>
  [HierarchyRoot]
  [Index("Name", "CultureName", Unique = true)]
  public class ScheduleTemplateLocalization : DORSANEXLocalization<ScheduleTemplate>, ILocalizationData, IDisplaysText
  {
    [Field, NotNullOrEmptyConstraint] public string Name {
      get {
        return GetFieldValue<string>("Name");
      }
      set {
        SetFieldValue("Name", value);
      }
    }
    public ScheduleTemplateLocalization(Session session, CultureInfo culture, ScheduleTemplate target) : base(session, culture, target)
    {
    }

    public string GetDisplayText()
    {
      return Name;
    }
  }
  /// <summary>
  /// Shift names are unique per culture. A UI that lists them through GetDisplayText therefore
  /// shows no duplicates within one culture.
  /// </summary>
  [HierarchyRoot]
  [Index("Name", "CultureName", Unique = true)]
  public class ShiftNameLocalization : DORSANEXLocalization<ShiftName>, ILocalizationData, IDisplaysText
  {
    [Field, NotNullOrEmptyConstraint] public string Name {
      get {
        return GetFieldValue<string>("Name");
      }
      set {
        SetFieldValue("Name", value);
      }
    }
    public ShiftNameLocalization(Session session, CultureInfo culture, ShiftName target) : base(session, culture, target)
    {
    }

    public string GetDisplayText()
    {
      return Name;
    }
  }
}
