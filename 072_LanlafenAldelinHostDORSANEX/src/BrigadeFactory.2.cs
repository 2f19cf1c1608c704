using System;
using System.Linq;
using Lanlafen.Aldelin.Host.Security;
using DORSANEX.Core.ImportExport;

namespace Lanlafen.Aldelin.Host.DORSANEX;

/// <summary>
/// Builds brigade reference book entries from XML; staff members are looked up by personnel number
/// in the user store.
/// </summary>
public class BrigadeFactory : BaseObjectXmlFactory<ReferenceBookOfBrigade, BrigadeXml, XmlTaskResultBrigade>
{
  private readonly IUserStore userStore;

  /// <summary>
  /// Takes the first user with an exactly equal personnel number; if none matches, the import fails
  /// with InvalidOperationException naming the number.
  /// </summary>
  private DorsanexUser GetStaff(string personnelNumber)
  {
    var staff =  userStore.GetUsersQuery<DorsanexUser>(false).FirstOrDefault(s => s.PersonnelNumber == personnelNumber);
    return staff
      ?? throw new InvalidOperationException($"Staff with personnel number '{personnelNumber}' not found");
  }

  /// <summary>
  /// The XML name is the key used to find an existing brigade for update and remove.
  /// </summary>
  protected override string GetName(BrigadeXml xml)
  {
    return xml.Name;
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
