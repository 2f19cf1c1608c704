/*
 * Describes enterprise create, change and remove events as action objects carrying the enterprise
 * id and, for create and change, its name; the enterprise service registers them with a
 * structural-unit notifier.
 */
using System;

using DORSANEX.Core.Localization;


namespace Lanlafen.Aldelin.Host.DORSANEX
{
  public abstract class EnterpriseBaseActionDto : IStructuralUnitActionDto
  {
    public long Id { get; private set; }


    public string Name { get; private set; }


    /// <summary>
    /// Reading this property always throws NotSupportedException, so enterprise actions carry no
    /// driver identifier.
    /// </summary>
    public Guid DriverIdentifier => throw new NotSupportedException();


    public EnterpriseBaseActionDto(long id, string name) : this(id)
    {
      Name = name;
    }


    public EnterpriseBaseActionDto(long id)
    {
      Id = id;
    }
  }


  public class EnterpriseCreatedActionDto : EnterpriseBaseActionDto
  {
    public EnterpriseCreatedActionDto(long id, string name) : base(id, name)
    {
    }
  }


  public class EnterpriseChangedActionDto : EnterpriseBaseActionDto
  {
    public EnterpriseChangedActionDto(long id, string name) : base(id, name)
    {
    }
  }


  public class EnterpriseRemovedActionDto : EnterpriseBaseActionDto
  {
    public EnterpriseRemovedActionDto(long id) : base(id)
    {
    }
  }
}
