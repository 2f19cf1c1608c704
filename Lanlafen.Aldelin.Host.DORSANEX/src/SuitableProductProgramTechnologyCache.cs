using System.Collections.Concurrent;
using System.Linq.Expressions;
using Lanlafen.Orm;
using Lanlafen.Aldelin.Host.Base;
using Lanlafen.Aldelin.Host.DORSANEX;
using Lanlafen.Aldelin.Host.Security;

namespace Lanlafen.Aldelin.Host.DORSANEX;

/// <summary>
/// Предоставляет подходящую информацию о технологии, продукт и управляющую программу для указанного оборудования, канала и главной программы.
/// </summary>
public class SuitableProductProgramTechnologyCache : ISuitableProductProgramTechnologyCache
{
    private readonly ProductionDataService productionDataService;
    private readonly ControlProgramDataService controlProgramDataService;
    private readonly IEquipmentDataService equipmentDataService;
    private readonly ISystemSessionExecutor systemSessionExecutor;

    /// <summary>
    /// Keyed by CreateKey. The lookup methods shown here never read or write it, so only
    /// InvalidateControlProgramInfos touches it.
    /// </summary>
    private readonly ConcurrentDictionary<string, ProductProgramTechnologyInfo> controlProgramInfos = new();

    /// <summary>
    /// Инициализирует новый экземпляр класса <see cref="SuitableProductProgramTechnologyCache"/>.
    /// </summary>
    /// <param name="productionDataService">Сервис данных о производстве.</param>
    /// <param name="controlProgramDataService">Сервис данных об управляющих программах.</param>
    /// <param name="equipmentDataService">Сервис данных об оборудовании.</param>
    /// <param name="systemSessionExecutor">Сервис выполнения в системной сессии.</param>
    /// <exception cref="ArgumentNullException">Если productionDataService или controlProgramDataService равны null.</exception>
    public SuitableProductProgramTechnologyCache(
        ProductionDataService productionDataService,
        ControlProgramDataService controlProgramDataService,
        IEquipmentDataService equipmentDataService,
        ISystemSessionExecutor systemSessionExecutor)
    {
        this.productionDataService = productionDataService ?? throw new ArgumentNullException(nameof(productionDataService));
        this.controlProgramDataService = controlProgramDataService ?? throw new ArgumentNullException(nameof(controlProgramDataService));
        // Only the first two services are checked for null. The last two are used later without a
        // check.
        this.equipmentDataService = equipmentDataService;
        this.systemSessionExecutor = systemSessionExecutor;
    }

    /// <summary>
    /// Получает подходящую информацию о продукте, управляющей программе и технологии для указанного оборудования, канала и главной программы.
    /// </summary>
    /// <param name="equipmentId">ID оборудования.</param>
    /// <param name="channel">Канал.</param>
    /// <param name="mainProgram">Главная программа.</param>
    /// <returns>Информация о продукте, управляющей программе и технологии.</returns>
    public ProductProgramTechnologyInfo GetSuitableProductAndControlProgramInfos(
        long equipmentId,
        int channel,
        string mainProgram,
        DateTimeOffset? currentTime = null)
    {
        // The incoming name is normalized first so that it is compared in the same form as the
        // stored file names.
        mainProgram = controlProgramDataService.GetProgramName(mainProgram);

        ProductProgramTechnologyInfo result = null;
        // Query.All and the entity reads need an open session. The current one is reused if
        // present; otherwise the lookup runs inside a system session.
        if (Session.Current != null)
        {
            result = GetProductWithControlProgramInfo(equipmentId, channel, mainProgram, currentTime);
        }
        else
        {
            result = systemSessionExecutor.Execute(() =>
                {
                    return GetProductWithControlProgramInfo(equipmentId, channel, mainProgram, currentTime);
                }
            );
        }

        return result;
    }

    /// <summary>
    /// Получает информацию о продукте, коде продукта и названии технологии для указанного оборудования, канала и главной программы.
    /// </summary>
    /// <param name="equipmentId">ID оборудования.</param>
    /// <param name="channel">Канал.</param>
    /// <param name="mainProgram">Главная программа.</param>
    /// <returns>Кортеж из названия продукта, кода продукта и названия технологии.</returns>
    public (string ProductName, string ProductCode, string TechnologyName) GetSuitableProductInfoTuple(long equipmentId, int channel, string mainProgram)
    {
        ProductProgramTechnologyInfo info = GetSuitableProductAndControlProgramInfos(equipmentId, channel, mainProgram);
        // Product fields come from Main, so they are null whenever the candidates disagree on the
        // product.
        var mainProduct = info.Main.ProductVersion;
        if (mainProduct == null)
        {
            return (null, null, null);
        }

        // The technology name may be null even when a product is found, since Main's technology is
        // resolved separately.
        return (mainProduct.ProductName, mainProduct.Code, info.Main.TechnologyVersion?.Name);
    }

    /// <summary>
    /// Сбрасывает информацию об управляющих программах.
    /// </summary>
    public void InvalidateControlProgramInfos()
    {
        controlProgramInfos.Clear();
    }

    private string CreateKey(long equipmentId, int channel, string mainProgram)
    {
        // Example: machine 15, channel 2, program "O100" gives "15_2_O100".
        return $"{equipmentId}_{channel}_{mainProgram}";
    }

    /// <summary>
    /// Finds candidate product/program/technology rows for one machine and channel. If the machine
    /// is not available, the result is built from an empty array, so every field of Main is null.
    /// </summary>
    private ProductProgramTechnologyInfo GetProductWithControlProgramInfo(long equipmentId, int channel, string mainProgram, DateTimeOffset? currentTime = null)
    {
        var productWithControlPrograms = Array.Empty<ProductAndControlProgram>();
        if (equipmentDataService.TryGetAvailableEquipment<EquipmentIdent>(equipmentId, out var equipment))
        {
            // A candidate is kept only if its program is not bound to a channel or is bound to
            // this one, and its version file name matches the main program.
            productWithControlPrograms = productionDataService.GetPossibleProductAndControlProgram(equipment.Id, currentTime)
                .Where(x => x.ControlProgram != null && (x.ControlProgram.Channel == null || x.ControlProgram.Channel == channel))
                .Where(x => x.ControlProgramVersion != null && FileNameHelper.Equals(x.ControlProgramVersion.FileName, mainProgram))
                .ToArray();

            if (productWithControlPrograms.Length == 0)
            {
                // Fallback when no planned production matches: take the active control program
                // versions bound to this machine. Such candidates carry no product, technology or
                // operation, so Main gives only the program.
                productWithControlPrograms = Query.All<ReferenceBookOfControlPrograms>().FilterByEquipmentIds(new[] { equipmentId })
                    .Where(cp => cp.Channel == null || cp.Channel == channel)
                    .SelectMany(cp => cp.Versions)
                    .Where(v => v.VersionStatus == Status.Active)
                    .Where(x => x.ControlProgram.Channel == null || x.ControlProgram.Channel == channel)
                    .ToArray()
                    .Where(x => FileNameHelper.Equals(x.FileName, mainProgram))
                    .Select(x => new ProductAndControlProgram(null, null, x))
                    .ToArray();
            }
        }

        return new ProductProgramTechnologyInfo(productWithControlPrograms);
    }
}

/// <summary>
/// Представляет информацию о продукте, управляющей программе и технологии.
/// </summary>
public class ProductProgramTechnologyInfo
{
    /// <summary>
    /// Возвращает основную информацию.
    /// </summary>
    public ProductWithControlProgramInfo Main { get; }

    /// <summary>
    /// Возвращает всю информацию.
    /// </summary>
    public ProductWithControlProgramInfo[] All { get; }

    /// <summary>
    /// Инициализирует новый экземпляр класса <see cref="ProductProgramTechnologyInfo"/>.
    /// </summary>
    /// <param name="candidates">Кандидаты.</param>
    public ProductProgramTechnologyInfo(ProductAndControlProgram[] candidates)
    {
        // Main is filled only where all candidates agree. Each of these four sets is reduced to
        // one distinct value or else left null, so two candidates with different products give
        // Main.ProductVersion == null even when they share a control program.
        var techs = candidates.Select(x => x.TechnologyVersion).Distinct().ToArray();
        var operations = candidates.Select(x => x.TechnologyOperation).Distinct().ToArray();
        var programs = candidates.Select(x => x.ControlProgramVersion).Distinct().ToArray();
        var products = candidates.Select(x => x.ProductVersion).Distinct().ToArray();

        // With zero candidates every array is empty and every Main field is null. A single
        // distinct null value also gives null.
        var tech = techs.Length == 1 ? techs.Single() : null;
        var program = programs.Length == 1 ? programs.Single() : null;
        var product = products.Length == 1 ? products.Single() : null;
        var operation = operations.Length == 1 ? operations.Single() : null;


        Main = new ProductWithControlProgramInfo(program, product, tech, operation);
        All = candidates.Select(x => new ProductWithControlProgramInfo(
            x.ControlProgramVersion,
            x.ProductVersion,
            x.TechnologyVersion,
            x.TechnologyOperation)).ToArray();
    }
}

/// <summary>
/// Представляет информацию о продукте и управляющей программе.
/// </summary>
public class ProductWithControlProgramInfo
{
    /// <summary>
    /// Возвращает управляющую программу.
    /// </summary>
    public VesrionOfControlProgramSimple VersionOfControlProgram { get; }

    /// <summary>
    /// Возвращает версию продукта.
    /// </summary>
    public SimpleProductVersion ProductVersion { get; }

    /// <summary>
    /// Возвращает версию технологии.
    /// </summary>
    public TechnologyVersionItem TechnologyVersion { get; }

    /// <summary>
    /// Возвращает операцию.
    /// </summary>
    public SimpleTechnologyOperation Operation { get; }

    /// <summary>
    /// Инициализирует новый экземпляр класса <see cref="ProductWithControlProgramInfo"/>.
    /// </summary>
    /// <param name="versionOfControlProgram">Версия управляющей программы.</param>
    /// <param name="productVersion">Версия продукта.</param>
    /// <param name="technologyVersion">Версия технологии.</param>
    public ProductWithControlProgramInfo(
        VersionOfControlProgram versionOfControlProgram,
        ProductVersion productVersion,
        TechnologyVersion technologyVersion,
        TechnologyOperation operation)
    {
        // Each entity is copied into a simple object here, so the result does not hold the
        // entities themselves. Null inputs leave the matching property null.
        if (versionOfControlProgram != null)
        {
            VersionOfControlProgram = new VesrionOfControlProgramSimple(versionOfControlProgram);
        }

        if (productVersion != null)
        {
            ProductVersion = new SimpleProductVersion
            {
                Id = productVersion.Id,
                VersionNumber = productVersion.VersionNumber,
                ProductId = productVersion.Product.Id,
                ProductName = productVersion.Product.Name,
                Code = productVersion.Product.Code,
                MeasureUnit = productVersion.Product.MeasureUnit == null ? null : new()
                {
                    Name = productVersion.Product.MeasureUnit.Name,
                    Symbol = productVersion.Product.MeasureUnit.Symbol,
                },
            };
        }

        if (technologyVersion != null)
        {
            TechnologyVersion = new TechnologyVersionItem(technologyVersion);
        }

        if (operation != null)
        {
            Operation = new SimpleTechnologyOperation(operation);
        }
    }
}
