/*
 * Compiles report template source into ReportProperties and caches the result per template id. The
 * bytes are read as UTF-8 C# text and compiled against a fixed set of referenced assemblies. One
 * semaphore serializes every cache lookup, compile and removal, so a template is compiled at most
 * once until RemoveAsync evicts it. After a fresh compile, subscribers receive the template id,
 * the Excel builder id and the serialized filter options.
 */
using System.Reflection;
using System.Text;
using DORSANEX.Adapter.Dto;
using DORSANEX.Core.Localization;
using DORSANEX.Messenger.Client;
using Lanlafen.DORSANEX.Common;
using Lanlafen.DORSANEX.EventManager;
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.DORSANEX.Host.Localization;
using Lanlafen.DORSANEX.LicenseManagement;
using Lanlafen.Orm;
using Lanlafen.Aldelin.Host.Base;
using Lanlafen.Aldelin.Host.Security;

namespace Lanlafen.Aldelin.Host.DORSANEX;

internal sealed class ReportCache
{
	private readonly ICompileService compileService;
	private readonly IServiceProvider services;
	private readonly Action<ReportTemplateInfoDto> notifyTemplateUpdated;

	/// <summary>
	/// There is a single slot, so compiles for different templates also run one after another.
	/// </summary>
	private readonly SemaphoreSlim precompileSyncRoot = new(1, 1);
	private readonly Dictionary<Guid, ReportProperties> precompiledReports = [];
	private readonly Assembly[] referencedAssemblies;

	public ReportCache(ICompileService compileService, IServiceProvider services, Action<ReportTemplateInfoDto> notifyTemplateUpdated)
	{
		this.compileService = compileService;
		this.services = services;
		this.notifyTemplateUpdated = notifyTemplateUpdated;

		// These are the assemblies the compiled template code can reference.
		referencedAssemblies =
		[
		typeof(AssociationAttribute).Assembly, //Lanlafen.Orm
		typeof(ActiveToolEventInfo).Assembly, //Lanlafen.DORSANEX.EventManager
		typeof(ComponentDto).Assembly, //Lanlafen.DORSANEX.Host.Contracts
		typeof(CoreLocalizer<>).Assembly, //DORSANEX.Core.Localization
		typeof(DORSANEXLocalization).Assembly, //Lanlafen.DORSANEX.Host.Localization
        typeof(AccountController).Assembly, //Assembly with permission for the server metadata
		typeof(ApplicationPermissionDescriptor).Assembly, //Lanlafen.Aldelin.Host.Base
		typeof(MachineStateRecord).Assembly,
		typeof(global::DORSANEX.Core.DependencyInjection.IInScopeExecutor<>).Assembly, //DORSANEX.Core
		typeof(global::DORSANEX.Core.Contracts.EntityReference).Assembly, //DORSANEX.Core.Contracts
		];
	}

	public async Task RemoveAsync(Guid id)
	{
		await precompileSyncRoot.WaitAsync();
		try { precompiledReports.Remove(id); }
		finally { precompileSyncRoot.Release(); }
	}

	/// <summary>
	/// The cache is keyed by ReportId, so the cached entry is returned even if the file data
	/// changed, until RemoveAsync is called.
	/// </summary>
	public Task<ReportProperties> PrecompileTemplateAsync(ExcelReportTemplate template) => PrecompileTemplateAsync(template.ReportId, template.GetActualFileData());
	public async Task<ReportProperties> PrecompileTemplateAsync(Guid templateId, byte[] data)
	{
		var reportRecompiled = false;
		await precompileSyncRoot.WaitAsync();
		ReportProperties report;
		try
		{
			if(!precompiledReports.TryGetValue(templateId, out report))
			{
				var templateCode = Encoding.UTF8.GetString(data);
				report = new ReportProperties(await compileService.CompileAsync("ReportCache", new[] { templateCode }, referencedAssemblies), services);
				precompiledReports[templateId] = report;
				reportRecompiled = true;
			}
		}
		finally { precompileSyncRoot.Release(); }
		// The notification is raised after the semaphore is released, so the callback never holds
		// up other cache users. It is skipped on cache hits.
		if(reportRecompiled)
			notifyTemplateUpdated(new() { Guid = templateId, BuilderGuid = DorsanexReportBuilderId.Excel, Filters = ReportFilterSerializer.Serialize(report.FilterOptions) });
		return report;
	}
}
