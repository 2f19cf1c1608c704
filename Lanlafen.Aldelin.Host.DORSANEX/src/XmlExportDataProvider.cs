/*
 * Turns domain objects (equipment, jobs, users, products, product versions, technology, stages,
 * machine messages and operations) into XML export models through overloads of Get that call one
 * another. A job mapping is built by combining the equipment, user, technology, stage and product
 * mappings, and the job creator is looked up through the injected user store. Missing equipment,
 * product, version, technology or stage gives null, while a missing user gives the empty operator.
 * XmlExportDowntimeDataProvider inherits these overloads and uses them to map message events and
 * users.
 */
using System;
using Lanlafen.Aldelin.Host.Security;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  /// <summary>
  /// Провайдер xml-представления доменных объектов
  /// </summary>
  public class XmlExportDataProvider : IXmlExportDataProvider
  {
    private readonly IUserStore userStore;
    /// <summary>
    /// Returns null for a missing equipment so optional elements are omitted. The department must
    /// be set, or reading its path throws.
    /// </summary>
    public XmlExportEquipment Get(Equipment equipment)
    {
      if (equipment == null)
        return null;
      
      return new XmlExportEquipment
      {
        Name = equipment.Name,
        InventoryNumber = equipment.InventoryNumber,
        Path = equipment.Department.Path
      };
    }

    /// <summary>
    /// Only production and maintenance jobs are mapped. Any other job type throws
    /// NotSupportedException with the runtime type name.
    /// </summary>
    public XmlExportJob Get(Job job)
    {
      // The creator is looked up before the type checks, so this lookup also runs for a job type
      // that then throws.
      var user = userStore.GetUser<DorsanexUser>(job.CreatedBy);
      // ProductionJob is matched first. CreatedOn is treated as UTC whatever its Kind and then
      // shown in local time, e.g. a stored 08:00 becomes 11:00+03:00 on a UTC+3 host.
      if (job is ProductionJob productionJob)
        return new XmlExportProductionJob
        {
          Id = productionJob.Id,
          ExternalJobIdentifier = productionJob.ExternalIdentifier,
          JobStatus = job.Status,
          SecondaryStatus = job.SecondaryStatus,
          Comment = job.Comment,
          CreatedOn = new DateTimeOffset(DateTime.SpecifyKind(job.CreatedOn, DateTimeKind.Utc), TimeSpan.Zero).ToLocalTime(),
          CreatedBy = Get(user),
          ExternalOrderReference = productionJob.Name,
          Lot = productionJob.BatchNumber,
          ProductionType = productionJob.ProductionType,
          Equipment = Get(productionJob.Equipment),
          Quantity = productionJob.PlannedCount,
          TechnologyVersion = Get(productionJob.TechnologyStage?.TechnologyVersion),
          TechnologyStage = Get(productionJob.TechnologyStage),
          ProductVersion = Get(productionJob?.ProductVersion),
          Product = Get(productionJob.ProductVersion?.Product)
        };
      // The maintenance type is mapped by name: its ToString result is parsed as a
      // MaintenanceTypeXml name, so every name used must exist in MaintenanceTypeXml or Enum.Parse
      // throws.
      if (job is MaintenanceJob maintenanceJob)
        return new XmlExportMaintenanceJob
        {
          Id = maintenanceJob.Id,
          ExternalJobIdentifier = maintenanceJob.ExternalIdentifier,
          JobStatus = job.Status,
          SecondaryStatus = job.SecondaryStatus,
          Comment = job.Comment,
          CreatedOn = new DateTimeOffset(DateTime.SpecifyKind(job.CreatedOn, DateTimeKind.Utc), TimeSpan.Zero).ToLocalTime(),
          CreatedBy = Get(user),
          Equipment = Get(maintenanceJob.Equipment),
          Reason = maintenanceJob.Cause,
          Type = (MaintenanceTypeXml) Enum.Parse(typeof(MaintenanceTypeXml),
            maintenanceJob.Type.ToString())
        };

      throw new NotSupportedException(job.GetType().Name);
    }

    /// <summary>
    /// A user that is not a DorsanexUser also yields the empty operator, never null.
    /// </summary>
    public XmlExportOperator Get(User user)
    {
      // The null check comes first because the as cast below would also give null, and both paths
      // must end in the empty operator.
      if (user == null)
        return XmlExportOperator.Empty;
      return Get(user as DorsanexUser);
    }

    public XmlExportOperator Get(DorsanexUser staff)
    {
      if (staff == null)
        return XmlExportOperator.Empty;

      return new()
        { PersonnelNumber = staff.PersonnelNumber, Name = staff.Name, Patronymic = staff.Patronymic, Surname = staff.Surname};
    }

    public XmlExportProduct Get(ReferenceBookOfProducts product)
    {
      if (product == null)
        return null;
      return new XmlExportProduct()
        { Code = product.Code, Name = product.Name};
    }
    
    public XmlExportProductVersion Get(ProductVersion productVersion)
    {
      if (productVersion == null)
        return null;
      return new XmlExportProductVersion()
        { VersionNumber = productVersion.VersionNumber };
    }

    /// <summary>
    /// Technology and its product version must be set, since both are read without null checks.
    /// </summary>
    public XmlExportTechnology Get(TechnologyVersion technologyVersion)
    {
      // The product version is mapped twice: once on its own and once through its Product.
      if (technologyVersion == null)
        return null;
      return new XmlExportTechnology()
      {
        TechnologyName = technologyVersion.Technology.Name,
        TechnologyVersionName = technologyVersion.Name,
        TechnologyVersionNumber = technologyVersion.VersionNumber,
        ProductVersion = Get(technologyVersion.Technology.ProductVersion),
        Product = Get(technologyVersion.Technology.ProductVersion.Product)
      };
    }

    public XmlExportTechnologyStage Get(TechnologyStage technologyStage)
    {
      if (technologyStage == null)
        return null;
      return new XmlExportTechnologyStage()
        { Name = technologyStage.Name };
    }

    /// <summary>
    /// An open message gets EndTime equal to StartTime, so its Duration is zero.
    /// </summary>
    public XmlExportMessageEvent Get(MessageEvent messageEvent)
    {
      var startTime = messageEvent.TimeStamp;
      // A message with no end time falls back to its start time.
      var endTime = messageEvent.EndTimeStamp ?? messageEvent.TimeStamp;
      // Unlike the maintenance type, the message type is copied by its numeric value through a
      // byte cast, so both enums must use the same numbers for the same kinds.
      return new XmlExportMessageEvent()
      {
        StartTime = startTime,
        EndTime = endTime,
        Duration = endTime - startTime,
        Type = (XmlMachineMessageType) (byte) messageEvent.Type,
        Code = messageEvent.Code,
        Text = messageEvent.Text
      };
    }

    /// <summary>
    /// The operation itself is read without a null check. Its stage goes through another Get
    /// overload.
    /// </summary>
    public XmlExportTechnologyOperation Get(TechnologyOperation technologyOperation)
    {
      return new XmlExportTechnologyOperation
      {
        StageName = Get(technologyOperation.Stage),
        Name = technologyOperation.Name,
        Duration = technologyOperation.Duration
      };
    }

    /// <summary>
    /// The store is kept for the job creator lookup. The downtime provider passes the same store
    /// here and also keeps it in its own field.
    /// </summary>
    public XmlExportDataProvider(IUserStore userStore)
    {
      this.userStore = userStore;
    }
  }
}
