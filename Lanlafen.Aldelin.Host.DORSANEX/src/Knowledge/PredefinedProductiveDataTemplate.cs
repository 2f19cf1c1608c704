/*
 * Seeds a productive sample data set during a host upgrade. It first ensures the system user and
 * the enterprise exist, then builds a control program version from an embedded resource and an
 * active product version. Finally it builds a technology that joins the two through an NC program
 * operation on each equipment of the department. All services are resolved in the constructor from
 * HostUpgradeScope.CurrentUpgradeContext, so the template must be created while an upgrade context
 * is current.
 */
using System;
using System.Linq;
using DORSANEX.Core.Localization;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Localization;
using Lanlafen.DORSANEX.Contracts;
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.Orm;
using Lanlafen.Aldelin.Host.Base;
using Lanlafen.Aldelin.Host.DORSANEX.PredefinedData;
using Lanlafen.Aldelin.Host.Security;

namespace Lanlafen.Aldelin.Host.DORSANEX.Knowledge;

public class PredefinedProductiveDataTemplate : PredefinedDataTemplate
{
  private readonly ILocalizationService<LocalizationResources> localizer;
  private readonly IUserStore userStore;
  private readonly ISecurityService securityService;
  private readonly ILifeCycleService<TechnologyVersion> lifeCycleService;

  public override PredefinedTemplateType TemplateType => PredefinedTemplateType.ProductivePath;

  /// <summary>
  /// The order matters: CreateTechnology needs both the control program version and the product
  /// version, so those two are created first.
  /// </summary>
  public override void Execute(ServerManager serverManager)
  {
    securityService.EnsureSystemUserExist();
    EnsureEnterpriseIsBuilded(localizer);

    var cpVersion = CreateControlProgramAndVersion();
    var product = CreateProductAndVersion();
    CreateTechnology(product, cpVersion);
  }

  private void CreateTechnology(ProductVersion productVersion, VersionOfControlProgram cpVersion)
  {
    // The user is fetched by a fixed SID and passed to both the Technology and TechnologyVersion
    // constructors.
    var usr = userStore.GetUserBySid<User>("BA79F2C8-B7A3-42BB-98FE-2D134888E5AF", false);
    // The name is the translated prefix followed by the quoted product name and code. For example,
    // product "Shaft" with code "S1" gives prefix'Shaft (S1)'.
    var technologyVersion = new TechnologyVersion(new Technology($"{localizer.Translate("productTechnology")}'{productVersion.Product.Name} ({productVersion.Product.Code})'", productVersion, usr), usr);
    // Both period bounds fall at midnight and use the server's current UTC offset, not UTC.
    var from = new DateTimeOffset(2019, 1, 1, 0, 0, 0, DateTimeOffset.Now.Offset);
    var to = new DateTimeOffset(2099, 1, 1, 0, 0, 0, DateTimeOffset.Now.Offset);
    technologyVersion.SetActivityPeriod(from, to);
    // The technology has a single stage, named with the translated "stage" word plus "1".
    var stage = new TechnologyStage(technologyVersion)
                {
                  Name = localizer.Translate("stage") + "1"
                };
    // Each operation receives the stage in its constructor and then gets a type, a duration and,
    // for text operations, a translated description.
    var op = new TextTechnologyOperation(localizer.Translate("adjustingParty"), stage);
    op.Type = TechnologyOperationType.Adjustment;
    op.Description = localizer.Translate("readInstruction");
    op.Duration = TimeSpan.FromMinutes(1);
    var op2 = new TextTechnologyOperation(localizer.Translate("settingWorkpiece"), stage);
    op2.Type = TechnologyOperationType.Action;
    op2.Description = localizer.Translate("readInstructionDescription");
    op2.Duration = TimeSpan.FromMinutes(2);
    var op3 = new DataInputTechnologyOperation(localizer.Translate("identification"), stage);
    op3.Type = TechnologyOperationType.MeasuringQuantities;
    op3.Duration = TimeSpan.FromSeconds(10);

    var ncOp = new NCProgramTechnologyOperation(localizer.Translate("workOnCp"), stage);
    ncOp.Type = TechnologyOperationType.MeasuringQuantities;
    ncOp.Duration = TimeSpan.FromMinutes(10);

    // For each equipment of the department, a stage equipment is created and bound to the NC
    // operation with the control program version. If the department has no equipment, no binding
    // is made.
    foreach (var department in Department.Equipments)
    {
      var stageEquipment = new TechnologyStageEquipment(stage, department);
      new NCProgramEquipmentTechnologyOperationAssociation(ncOp,
                                                           stageEquipment,
                                                           cpVersion);
    }

    var op4 = new DataInputTechnologyOperation(localizer.Translate("controlMeasurement"), stage);
    op4.Type = TechnologyOperationType.MeasuringQuantities;
    op4.Duration = TimeSpan.FromSeconds(10);
    var op5 = new TextTechnologyOperation(localizer.Translate("selfControl"), stage);
    op5.Type = TechnologyOperationType.Inspection;
    op5.Description = localizer.Translate("makeSure");
    op5.Duration = TimeSpan.FromMinutes(1);
    var op6 = new TextTechnologyOperation(localizer.Translate("preparingBatch"), stage);
    op6.Type = TechnologyOperationType.WorkplacePreparation;
    op6.Description = localizer.Translate("prepareWorkplace");
    op6.Duration = TimeSpan.FromMinutes(1);

    // The version is moved to PendingValid first and only then to Valid, in two separate calls.
    lifeCycleService.SetLifeCycleState(technologyVersion, LifeCycleState.PendingValid, false, false);
    lifeCycleService.SetLifeCycleState(technologyVersion, LifeCycleState.Valid, false, false);
  }

  private VersionOfControlProgram CreateControlProgramAndVersion()
  {
    var assemblyName = typeof(PredefinedProductiveDataTemplate).Assembly;
    var programName = "ToolTest.prog";
    // The resource name is the assembly namespace path plus the file name. If the name does not
    // match, GetManifestResourceStream returns null and the Read call below throws.
    var programFullPath = "Lanlafen.Aldelin.Host.DORSANEX.Knowledge.PredefinedDataTemplates." + programName;
    var bytes = Array.Empty<byte>();
    using (var ms = new System.IO.MemoryStream())
    {
      using (var stream = assemblyName.GetManifestResourceStream(programFullPath))
      {
        // Copies the resource in 1024-byte chunks until Read returns 0, which marks the end of the
        // stream.
        var buffer = new byte[1024];
        var count = stream.Read(buffer, 0, buffer.Length);
        while (count > 0)
        {
          ms.Write(buffer, 0, count);
          count = stream.Read(buffer, 0, buffer.Length);
        }

        bytes = ms.ToArray();
      }
    }
    var defaultProcessingType = PredefinedControlProgramProcessingTypes.DefaultProcessingType;
    var defaultProgramType = PredefinedControlProgramTypes.DefaultProgramType;
    // An existing program type with the same InnerGuid is reused. Otherwise a new one is created
    // and named in every supported language.
    var programType = Query.All<ReferenceBookOfControlProgramType>().FirstOrDefault(t => t.InnerGuid == defaultProgramType.InnerGuid);
    if (programType == null)
    {
      programType = new ReferenceBookOfControlProgramType(defaultProgramType.InnerGuid);
      LocalizationManager.ExecuteForSupportedLanguages(() =>
                                                       {
                                                         programType.Name = defaultProgramType.Name.CurrentValue;
                                                       });
    }
    var processingType = Query.All<ReferenceBookOfControlProgramProcessingType>().FirstOrDefault(t => t.InnerGuid == defaultProcessingType.InnerGuid);
    if (processingType == null)
    {
      processingType = new ReferenceBookOfControlProgramProcessingType(defaultProcessingType.InnerGuid);
      LocalizationManager.ExecuteForSupportedLanguages(() =>
                                                       {
                                                         processingType.Name = defaultProcessingType.Name.CurrentValue;
                                                       });
    }

    var cp = new ReferenceBookOfControlPrograms
             {
               Name = "P037",
               ProcessingType = processingType,
               ProgramType = programType,
               Department = Department
             };
    // Language values are written for the type and processing type whether they were found or
    // newly created.
    InitializationHelper.SetLanguageValuesToEntity(programType, "Name", defaultProgramType.Name);
    InitializationHelper.SetLanguageValuesToEntity(processingType, "Name", defaultProcessingType.Name);
    InitializationHelper.SetLanguageValuesToEntity(cp, "Name", new LanguageValuesModel(cp.Name, null));
    InitializationHelper.SetLanguageValuesToEntity(cp, "Category", new LanguageValuesModel("Пример категории для управляющей программы", "Sample category for control program"));
    InitializationHelper.SetLanguageValuesToEntity(cp, "Comment", new LanguageValuesModel("Эта программа создана автоматически", "This program created automaticly"));

    // The first version is numbered 1, carries the resource bytes as a text file, and is made
    // active with its deployment mark set.
    var version = new VersionOfControlProgram(cp)
                  {
                    VersionNumber = 1,
                    NumberOfProducts = 1,
                    FileName = programName,
                    FileFormat = FileFormat.Txt
                  };
    version.SetFile(new File(programName, bytes));
    version.SetVersionStatus(Status.Active);
    version.SetDeploymentMark(true);

    return version;
  }

  private ProductVersion CreateProductAndVersion()
  {
    // Execute has already run this; it is repeated here before the product is built.
    EnsureEnterpriseIsBuilded(localizer);

    var product = new ReferenceBookOfProducts
                  {
                    Code = "И-1-1",
                    Department = Department,
                    Name = localizer.Translate("licenseProduct")
                  };
    InitializationHelper.SetLanguageValuesToEntity(product, "Category", new LanguageValuesModel("Категория изделий", "Products category"));

    // The product gets a single version numbered 1, which is made active.
    var version = new ProductVersion(product) { VersionNumber = 1 };
    version.SetVersionStatus(Status.Active);

    return version;
  }

  public PredefinedProductiveDataTemplate()
  {
    localizer = HostUpgradeScope.CurrentUpgradeContext.ServiceProvider.GetRequiredService<ILocalizationService<LocalizationResources>>();
    // Unlike the other services, the user store is resolved with GetService, so it is null when
    // not registered instead of throwing.
    userStore = HostUpgradeScope.CurrentUpgradeContext.ServiceProvider.GetService<IUserStore>();
    securityService = HostUpgradeScope.CurrentUpgradeContext.ServiceProvider.GetRequiredService<ISecurityService>();
    lifeCycleService = HostUpgradeScope.CurrentUpgradeContext.ServiceProvider.GetRequiredService<ILifeCycleService<TechnologyVersion>>();
  }
}
