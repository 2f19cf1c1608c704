/*
 * Manages Excel report templates: lookups, filter discovery, report generation, and a registry of
 * ReportTemplateInfoDto records kept in step with template changes. ReportCache compiles templates
 * into ReportProperties, which creates a generator inside its own DI scope with a database session
 * impersonating the requesting user. RunReportAsync hands the props and filters to a generator and
 * returns the package bytes. Create, update, reset and remove each change the template store, then
 * add, upsert or delete the matching registry entry through an in-scope repository executor.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Threading.Tasks;
using DORSANEX.Core.DependencyInjection;
using DORSANEX.Core.DO.Context;
using DORSANEX.Core.DO.Exceptions;
using DORSANEX.Core.Grid;
using DORSANEX.Core.Localization;
using DORSANEX.Core.Repository;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Lanlafen.DORSANEX.Common;
using Lanlafen.DORSANEX.Contracts;
using Lanlafen.Orm;
using Lanlafen.Aldelin.Host.Security;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  public class ExcelReportService
  {
    private readonly ILogger<ExcelReportService> logger;
    private readonly IServiceProvider serviceProvider;
    private readonly ReportCache reportCache;
    private readonly IExcelReportTemplateService excelReportTemplateService;
    private readonly IInScopeExecutor<IRepository<ReportTemplateInfoDto>> reportTemplateInfoExecutor;
    private readonly ILocalizationService<global::DORSANEX.Core.Localization.LocalizationResources> localizer;

    #region GetReportTemplates

    /// <summary>
    /// Throws EntityNotFoundException instead of returning null when no template has this id.
    /// </summary>
    private ExcelReportTemplate Get(long templateId)
    {
      return Query.SingleOrDefault<ExcelReportTemplate>(templateId)
        ?? throw new EntityNotFoundException<ExcelReportTemplate>(templateId);
    }

    /// <summary>
    /// Returns false rather than throwing when the id is unknown.
    /// </summary>
    private bool TryGet(long templateId, [NotNullWhen(true)] out ExcelReportTemplate? template)
    {
      template = Query.SingleOrDefault<ExcelReportTemplate>(templateId);
      return template != null;
    }

    private ExcelReportTemplate Get(Guid templateGuid)
    {
      return Query.All<ExcelReportTemplate>().SingleOrDefault(x => x.ReportId == templateGuid)
        ?? throw new EntityNotFoundException<ExcelReportTemplate>(templateGuid);
    }

    private IQueryable<ExcelReportTemplate> Get() => Query.All<ExcelReportTemplate>();
    #endregion
    
    /// <summary>
    /// The template is loaded by id on each call. The types come from ReportProperties, whose first
    /// access builds a generator as the system user.
    /// </summary>
    public async Task<IEnumerable<Type>> GetFilterTypesAsync(long templateId)
    {
      var template = Get(templateId);
      var properties = await reportCache.PrecompileTemplateAsync(template);
      return properties.FilterTypes;
    }
    
    public async Task<IEnumerable<string>> GetFilterOptionsAsync(long templateId)
    {
      var template = Get(templateId);
      var properties = await reportCache.PrecompileTemplateAsync(template);
      return properties.FilterOptions;
    }

    public async Task<IEnumerable<string>> GetFilterOptionsAsync(Guid templateGuid)
    {
      var template = Get(templateGuid);
      var properties = await reportCache.PrecompileTemplateAsync(template);
      return properties.FilterOptions;
    }


    /// <summary>
    /// Rejects a null template before any lookup, then reloads it by Id to get its filter types and
    /// reads jsonFilter once per type.
    /// </summary>
    public async Task<List<EventLogBaseFilter>> BuildFiltersAsync(ExcelReportTemplate template, string jsonFilter)
    {
      if (template is null)
      {
        throw new ArgumentNullException(nameof(template));
      }

      var types = await GetFilterTypesAsync(template.Id);
      var eventFilters = ExcelReportFilterFormat.DeserializeReportFilters(jsonFilter, types);

      return eventFilters;
    }


    /// <summary>
    /// The template is precompiled from templateId and data, and a scoped generator runs as
    /// props.Initiator. The scope is disposed once the package is built, and any error is logged
    /// and rethrown with its stack kept.
    /// </summary>
    public async Task<byte[]> GetReportAsync(Guid templateId, byte[] data, ExcelReportProps props)
    {
      ArgumentNullException.ThrowIfNull(props, nameof(props));
      
      try
      {
        var template = await reportCache.PrecompileTemplateAsync(templateId, data);
        using (template.CreateScopedInstance(props.Initiator.SID, out BaseExcelReportGenerator report))
        {
          return await RunReportAsync(report, props);
        }

      }
      catch (Exception e)
      {
        logger.LogError(e, "Error");
        throw;
      }
    }

    /// <summary>
    /// The generator is created directly, not through CreateScopedInstance, so no DI scope or
    /// impersonation is set up, and the run has no filters.
    /// </summary>
    public async Task<byte[]> GetExceptionReportAsync(string message, Exception e)
    {
      try
      {
        var exceptionReporInstance = new ExceptionExcelReportGenerator(message, e, serviceProvider, localizer);
        var props = new ExcelReportProps(Array.Empty<EventLogBaseFilter>());
        return await RunReportAsync(exceptionReporInstance, props);
      }
      catch (Exception ex)
      {
        logger.LogError(ex, "Error");
        throw;
      }
    }

    /// <summary>
    /// Runs synchronously. With the overrides removed, the registry names come straight from the
    /// template localizations.
    /// </summary>
    public Task ResetToDefaultAsync(long excelReportTemplateId)
    {
      var report = Get(excelReportTemplateId);

      // delete overrides
      report.OverrideData?.Remove();

      // for runtime update (e.g. names)
      NotifyTemplateUpdated(new ReportTemplateInfoDto {
        Guid = report.ReportId,
        BuilderGuid = DorsanexReportBuilderId.Excel,
        Names = report.Localizations.ToDictionary(
          l => l.CultureName,
          l => l.Name
        )
      });

      return Task.CompletedTask;
    }
    
    /// <summary>
    /// The cache entry is evicted after the update so the next precompile uses the new file, and
    /// then the registry is upserted with empty Filters. Every culture gets the override name when
    /// one exists.
    /// </summary>
    public async Task UpdateTemplateAsync(ExcelReportTemplate template, string name, string description, string fileName, byte[] file, bool reInitialize)
    {
      excelReportTemplateService.Update(template, name, description, fileName, file, reInitialize);
      await reportCache.RemoveAsync(template.ReportId);

      var guid = template.ReportId;

      NotifyTemplateUpdated(new ReportTemplateInfoDto {
        Guid = guid,                      
        Filters = string.Empty,           
        BuilderGuid = DorsanexReportBuilderId.Excel,
        Names = template                  
          .Localizations
          .ToDictionary(
            l => l.CultureName,           
            l => template.OverrideData?.Name ?? l.Name
          )
      });
    }

    /// <summary>
    /// Unlike the file overload, this leaves the cached compiled report in place and does not set
    /// Filters.
    /// </summary>
    public Task UpdateTemplateAsync(ExcelReportTemplate template, string name, string description)
    {
      excelReportTemplateService.Update(template, name, description);

      var guid = template.ReportId;
      NotifyTemplateUpdated(new ReportTemplateInfoDto {
        Guid = guid,                      
        BuilderGuid = DorsanexReportBuilderId.Excel,
        Names = template                  
          .Localizations
          .ToDictionary(
            l => l.CultureName,           
            l => template.OverrideData?.Name ?? l.Name
          )
      });
      return Task.CompletedTask;
    }

    /// <summary>
    /// Removes the template with this InnerGuid if there is one, and touches neither the registry
    /// nor the cache.
    /// </summary>
    internal void DeleteTemplate(Guid innerGuid)
    {
      Get().SingleOrDefault(e => e.InnerGuid == innerGuid)?.Remove();
    }

    private async Task<byte[]> RunReportAsync(
      BaseExcelReportGenerator generatorInstance,
      ExcelReportProps props)
    {
      // Filters are keyed by their runtime type.
      generatorInstance.ReportProps = props;
      foreach (var p in props.Filters)
      {
        generatorInstance.Filters.Add(p.GetType(), p);
      }
      var reportData = await generatorInstance.CreatePackageAsBytesAsync();
      return reportData;
    }

    /// <summary>
    /// An unknown id does nothing. Otherwise the registry entry goes first, then the cache entry,
    /// then the template.
    /// </summary>
    public async Task RemoveReportTemplateAsync(long excelReportTemplateId)
    {
      if (TryGet(excelReportTemplateId, out var template))
      {
        var reportId = template.ReportId;
        NotifyTemplateDeleted(reportId);

        await reportCache.RemoveAsync(template.ReportId);
        template.Remove();
      }
    }

    /// <summary>
    /// Creation is synchronous and the result is wrapped in a completed task. The registry add is
    /// skipped with a warning if the Guid is already registered.
    /// </summary>
    public Task<ExcelReportTemplate> CreateExcelTemplateAsync(LanguageValuesModel templateNames, string description, string fileName, byte[] file)
    {
      var template = excelReportTemplateService.CreateExcelTemplate(templateNames, description, fileName, file);

      var names = template.Localizations.ToDictionary(
        l => l.CultureName,
        l => l.Name
      );

      NotifyTemplateAdded(new ReportTemplateInfoDto {
        Guid = template.ReportId,
        Names = names,
        BuilderGuid = DorsanexReportBuilderId.Excel,
        Filters = string.Empty
      });

      return Task.FromResult(template);
    }

    /// <summary>
    /// Upserts by Guid: an existing entry is merged through UpdateWith and saved, and otherwise the
    /// DTO is added as it is. ReportCache also receives this method as its update callback.
    /// </summary>
    private void NotifyTemplateUpdated(ReportTemplateInfoDto report)
    {
      reportTemplateInfoExecutor.Execute(repository => {
        var reportInfo = repository.Get().FirstOrDefault(r => r.Guid == report.Guid);

        if (reportInfo != null) {
          reportInfo.UpdateWith(report);
          repository.Update(reportInfo);
        }
        else {
          repository.Add(report);
        }
      });
    }

    /// <summary>
    /// Unlike NotifyTemplateUpdated, an existing entry is left unchanged.
    /// </summary>
    private void NotifyTemplateAdded(ReportTemplateInfoDto report)
    {
      reportTemplateInfoExecutor.Execute(repository => {
        if (repository.Get().Any(t => t.Guid == report.Guid)) {
          logger.LogWarning("Report {Guid} is already registered", report.Guid);
          return;
        }

        repository.Add(report);
      });
    }

    /// <summary>
    /// A Guid with no registry entry is ignored.
    /// </summary>
    private void NotifyTemplateDeleted(Guid reportId)
    {
      reportTemplateInfoExecutor.Execute(repository => {
        var reportInfo = repository.Get().FirstOrDefault(r => r.Guid == reportId);

        if (reportInfo != null) {
          repository.Delete(reportInfo.Id);
        }
      });
    }

    public ExcelReportService(
      ILogger<ExcelReportService> logger,
      IServiceProvider serviceProvider,
      ICompileService compileService,
      IExcelReportTemplateService excelReportTemplateService,
      IInScopeExecutor<IRepository<ReportTemplateInfoDto>> reportTemplateInfoExecutor,
      ILocalizationService<global::DORSANEX.Core.Localization.LocalizationResources> localizer)
    {
      this.logger = logger;
      this.serviceProvider = serviceProvider;
      // The cache is built here rather than injected, from compileService and
      // NotifyTemplateUpdated, so compileService is not kept in a field.
      reportCache = new ReportCache(compileService, serviceProvider, NotifyTemplateUpdated);
      this.excelReportTemplateService = excelReportTemplateService;
      this.reportTemplateInfoExecutor = reportTemplateInfoExecutor;
      this.localizer = localizer;
    }
  }

  /// <summary>
  /// Holds one compiled report assembly and creates generators from it. Filter types and options
  /// are read lazily from a generator that runs as the system user.
  /// </summary>
  internal sealed class ReportProperties
  {
    private readonly Lazy<IEnumerable<Type>> filterTypes;
    private readonly Lazy<IEnumerable<string>> filterOptions;
    private readonly IServiceProvider serviceProvider;
    private readonly System.Reflection.Assembly? assembly;
    public IEnumerable<Type> FilterTypes => filterTypes.Value;

    public IEnumerable<string> FilterOptions => filterOptions.Value;

    /// <summary>
    /// Each call opens a new DI scope. The caller owns the returned IDisposable and must dispose it
    /// once it is done with report.
    /// </summary>
    public IDisposable CreateScopedInstance(string initiatorSid, out BaseExcelReportGenerator report)
    {
      var scope = serviceProvider.CreateScope();
      var dorsanexSettings = scope.ServiceProvider.GetRequiredService<DorsanexSettings>();
      int commandTimeout = (int) dorsanexSettings.ReportCommandTimeout.Value;
      // Clamps the timeout to 0..65535, so 100000 becomes 65535 and -5 becomes 0.
      commandTimeout = Math.Max(Math.Min(commandTimeout, ushort.MaxValue), 0);
      scope.ServiceProvider.GetRequiredService<DatabaseSessionPolicy>().CommandTimeout = commandTimeout;
      var databaseContext = scope.ServiceProvider.GetRequiredService<IDatabaseContext>();
      var userInfo = scope.ServiceProvider.GetRequiredService<IUserStore>().GetUserInfoBySid(initiatorSid, false, databaseContext.Session);
      var impersonationContext = new ImpersonationContext(databaseContext.Session, userInfo, null);
      // The impersonation is attached to the session, and the session is activated before the
      // generator is created, so the generator is created while that session is active.
      databaseContext.Session.Extensions.Set<ImpersonationContext>(impersonationContext);
      var sessionScope = databaseContext.Session.Activate();

      report = InstanceCreator.CreateInstance<BaseExcelReportGenerator>(assembly, scope.ServiceProvider);

      return new ReportScope(scope, impersonationContext, sessionScope);
    }

    public ReportProperties(System.Reflection.Assembly assembly, IServiceProvider services)
    {
      this.assembly = assembly;
      this.serviceProvider = services;

      // The default Lazy mode runs each factory at most once even with concurrent callers, and it
      // caches an exception if the factory throws. Each factory's scope is disposed as the factory
      // returns.
      filterTypes = new Lazy<IEnumerable<Type>>(() =>
      {
        using var reportscope = CreateScopedInstance(User.SystemUser, out var report);
        return report.GetFilterTypes();
      });

      filterOptions = new Lazy<IEnumerable<string>>(() =>
      {
        using var reportscope = CreateScopedInstance(User.SystemUser, out var report);
        return report.GetFilterOptions();
      });
    }

    private class ReportScope : IDisposable
    {
      private IServiceScope serviceScope;
      private ImpersonationContext impersonationContext;
      private SessionScope sessionScope;

      public ReportScope(IServiceScope serviceScope, ImpersonationContext impersonationContext, SessionScope sessionScope)
      {
        this.serviceScope = serviceScope;
        this.impersonationContext = impersonationContext;
        this.sessionScope = sessionScope;
      }

      /// <summary>
      /// Disposes in the reverse order of creation: the session activation, then the impersonation,
      /// then the DI scope.
      /// </summary>
      public void Dispose()
      {
        sessionScope?.Dispose();
        impersonationContext.Dispose();
        serviceScope.Dispose();
      }
    }
  }
}
