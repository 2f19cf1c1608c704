/*
 * Maps brigade XML onto a brigade reference-book entity for the shared XML factory base, which
 * calls GetName and InnerFill. Staff are looked up in the user store by personnel number. A lookup
 * that finds nobody throws, so one unknown number stops the whole fill.
 */
using System;
using System.Linq;
using Lanlafen.Aldelin.Host.Security;
using DORSANEX.Core.ImportExport;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class BrigadeFactory : BaseObjectXmlFactory<ReferenceBookOfBrigade, BrigadeXml, XmlTaskResultBrigade>
{
  private readonly IUserStore userStore;

  /// <summary>
  /// Returns the first user whose PersonnelNumber equals the given value exactly; if none matches,
  /// it throws InvalidOperationException naming the number.
  /// </summary>
  private DorsanexUser GetStaff(string personnelNumber)
  {
    var staff =  userStore.GetUsersQuery<DorsanexUser>(false).FirstOrDefault(s => s.PersonnelNumber == personnelNumber);
    return staff
      ?? throw new InvalidOperationException($"Staff with personnel number '{personnelNumber}' not found");
  }

  protected override string GetName(BrigadeXml xml)
  {
    return xml.Name;
  }

  /// <summary>
  /// The brigade takes the XML name in every culture, the brigadier (cleared when absent) and
  /// exactly the listed employees, all resolved by personnel number.
  /// </summary>
  protected override void InnerFill(ReferenceBookOfBrigade destination, BrigadeXml source)
  {
    destination.Name = source.Name;
    InitializationHelper.SetLanguageValuesToEntity(destination, nameof(destination.Name),
      new LanguageValuesModel(source.Name));

    destination.Brigadier = source.Brigadier != null ? GetStaff(source.Brigadier.PersonnelNumber) : null;

    // Every member is resolved before Clear runs, so an unknown number throws while the old member
    // list is still intact. Distinct drops users that compare equal, so a number listed twice adds
    // one member.
    var employees = (source.Employees ?? []).Select(x => GetStaff(x.PersonnelNumber)).Distinct().ToArray();
    destination.Employees.Clear();
    destination.Employees.AddRange(employees);
  }

  public BrigadeFactory(
    IXmlTaskMapper mapper,
    IExtraFieldsService extraFieldsService,
    IUserStore userStore
    ) : base(mapper, extraFieldsService)
  {
    this.userStore = userStore;
  }
}
