/*
 * Keeps report templates in memory, loads them once at construction, and persists user-added ones
 * to reports.json in ReportsFolder. Predefined templates come from ./Reports/reports.json relative
 * to the working directory. Custom ones are tracked in customTemplatesIds, and only those are
 * written back or can be deleted. If neither file yields a template, two built-in ones are used.
 * The dictionary and id set are read and changed only under syncLock, and every change rewrites
 * the whole custom file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;

namespace DORSANEX.Kpi.Reports;

public class ReportsRepository : IReportsRepository
{
    private readonly ApplicationFolders applicationFolders;
    private readonly ILogger<ReportsRepository> logger;
    /// <summary>
    /// Guards reports and customTemplatesIds together; SaveCustomReports relies on its callers
    /// already holding it.
    /// </summary>
    private readonly object syncLock = new object();
    
    private HashSet<Guid> customTemplatesIds = new ();
    private readonly Dictionary<Guid, PdfReportTemplate> reports = new Dictionary<Guid, PdfReportTemplate>();

    public ReportsRepository(ApplicationFolders applicationFolders, ILogger<ReportsRepository> logger)
    {
        this.applicationFolders = applicationFolders;
        this.logger = logger;
        foreach (var report in GetReports())
        {
            // Custom templates come after predefined ones, so a custom entry with a predefined
            // Guid replaces it here.
            reports[report.Guid] = report;
        }
    }

    private IEnumerable<PdfReportTemplate> GetReports()
    {
        var predefinedTemplates = TryLoadFromFile("./Reports/reports.json");
        var customTemplates = TryLoadFromFile(CustomReportsFile);

        // Set as a side effect of loading; ids from the predefined file and the built-in fallback
        // are never in this set.
        customTemplatesIds = new HashSet<Guid>(customTemplates.Select(t => t.Guid));

        if (predefinedTemplates.Any() || customTemplates.Any())
        {
            return predefinedTemplates.Concat(customTemplates);
        }

        // Built-in defaults, used only when both files are missing, unreadable or empty; their ids
        // are not custom, so Delete leaves them in place.
        return
        [
            new PdfReportTemplate(Guid.Parse("f3e3014d-3055-45ff-a7ad-741009049503"),
              new Dictionary<string, string>
              {
                  {"ru-RU", "KPI PDF"},
                  {"en-US", "KPI PDF"},
              },
              [ "KpiContext", "EquipmentIdList", "StartDate", "EndDate", "Shifts" ],
              "/#analytics/kpi_byPeriod"),
            new PdfReportTemplate(Guid.Parse("49b91735-360c-47a5-9ef0-c97f5051e56e"),
                new Dictionary<string, string>
                {
                    {"ru-RU", "Итоговое распределение PDF"},
                    {"en-US", "Complex dashboard by department PDF"},
                },
                [ "DepartmentAndEquipment", "Shifts", "EquipmentStateTypes", "StartDate", "EndDate", "ShowJobTypes", "IncludeAllStates", "GroupByDowntimeType", "DetailPeriod" ],
                "/#analytics/departmentComplexDashboard")
        ];
    }

    private string CustomReportsFile => Path.Combine(applicationFolders.ReportsFolder, "reports.json");

    /// <summary>
    /// A missing or unparsable file yields an empty array, and the parse error is only logged.
    /// </summary>
    private PdfReportTemplate[] TryLoadFromFile(string reportsFile)
    {
        if (File.Exists(reportsFile))
        {
            try
            {
                return JsonConvert.DeserializeObject<PdfReportTemplate[]>(File.ReadAllText(reportsFile));
            }
            catch (Exception e)
            {
                logger.LogError(e, "Error reading reports settings:");
                if (reportsFile == CustomReportsFile)
                {
                    // A broken custom file is copied aside with a yyyyMMddHHmmss stamp, because
                    // the next SaveCustomReports writes only the templates held in memory over it.
                    var backupFile = reportsFile + "." + DateTime.Now.ToString("yyyyMMddHHmmss") + ".bak";
                    try
                    {
                        File.Copy(reportsFile, backupFile, true);
                    }
                    catch (Exception copyError)
                    {
                        logger.LogError(copyError, "Unable to copy file {File} to {Backup}", reportsFile, backupFile);
                    }
                }
            }
        }

        return [];
    }

    public IQueryable<ReportTemplateDto> Get()
    {
        lock (syncLock)
        {
            // ToArray runs the query inside the lock, so callers get a snapshot and never
            // enumerate the dictionary while another thread changes it.
            return reports.Values
                .Where(v => v.Script is not null)
                .Select(ToDto)
                .ToArray()
                .AsQueryable();
        }
    }
    
    /// <summary>
    /// Returns null for an unknown Guid, unlike GetPdf, which logs and throws.
    /// </summary>
    public ReportTemplateDto? Get(Guid teplateGuid)
    {
        lock (syncLock)
        {
            return reports.Values.Where(v => v.Guid == teplateGuid)
                .Select(ToDto)
                .FirstOrDefault();
        }
    }
    
    public PdfReportTemplate GetPdf(Guid id)
    {
        lock (syncLock)
        {
            if (!reports.TryGetValue(id, out var result))
            {
                logger.LogError("Unknown report id {Id}", id);

                throw new InvalidOperationException($"Unknown report id {id}");
            }

            return result;
        }
    }

    /// <summary>
    /// Same snapshot as Get() but without the Script filter.
    /// </summary>
    public IQueryable<ReportTemplateDto> GetAll()
    {
        lock (syncLock)
        {
            return reports.Values
                .Select(ToDto)
                .ToArray()
                .AsQueryable();
        }
    }

    private ReportTemplateDto ToDto(PdfReportTemplate arg)
    {
        return new ReportTemplateDto
        {
            Guid = arg.Guid,
            Created = arg.Created,
            Updated = arg.Updated,
            Filters = arg.Filters,
            Names = arg.Names
        };
    }

    public void Delete(Guid id)
    {
        lock (syncLock)
        {
            // Ids not in customTemplatesIds, including predefined and built-in ones, are ignored
            // without error.
            if (customTemplatesIds.Contains(id) && reports.TryGetValue(id, out var report))
            {
                try
                {
                    // A failure to delete the zip is only logged; the template is still removed
                    // and the custom file rewritten.
                    File.Delete(report.Path);
                }
                catch (Exception e)
                {
                    logger.LogError(e, "Unable to delete file {File}", report.Path);
                }

                reports.Remove(id);
                customTemplatesIds.Remove(id);

                SaveCustomReports();
            }
        }
    }

    private void SaveCustomReports()
    {
        // Writes the custom templates as a JSON array in dictionary order, replacing the whole
        // file; it takes no lock itself.
        File.WriteAllText(CustomReportsFile, JsonConvert.SerializeObject(reports.Where(kv => customTemplatesIds.Contains(kv.Key)).Select(kv => kv.Value)));
    }

    public PdfReportTemplate Add(PdfReportTemplate entity)
    {
        lock (syncLock)
        {
            // The check uses the incoming Guid, so an entity with Guid.Empty passes here (unless a
            // stored template has that id) and gets a new Guid below.
            if (reports.ContainsKey(entity.Guid))
            {
                throw new Exception($"Report with id {entity.Guid} already exists");
            }

            entity = entity with
            {
                Guid = entity.Guid == Guid.Empty ? Guid.NewGuid() : entity.Guid,
                Created = DateTimeOffset.Now
            };

            reports[entity.Guid] = entity;
            customTemplatesIds.Add(entity.Guid);

            SaveCustomReports();

            return entity;
        }
    }

    public PdfReportTemplate Update(PdfReportTemplate entity)
    {
        lock (syncLock)
        {
            if (!reports.TryGetValue(entity.Guid, out var currentReport))
            {
                throw new Exception($"Report with id {entity.Guid} doesn't exist");
            }
                
            // Created is carried over from the stored version and Updated is set to now. Adding
            // the id to customTemplatesIds means an edited predefined template is saved to the
            // custom file and overrides the predefined one on the next load.
            entity = entity with
            {
                Created = currentReport.Created,
                Updated = DateTimeOffset.Now
            };
                
            reports[entity.Guid] = entity;
            customTemplatesIds.Add(entity.Guid);

            SaveCustomReports();

            return entity;
        }
    }
}

/// <summary>
/// Template data returned to API callers; the Path and Script of PdfReportTemplate are left out.
/// </summary>
public class ReportTemplateDto
{
    public Guid Guid { get; set; }
    public Dictionary<string, string> Names { get; set; }
    public string[] Filters { get; set; }
    public DateTimeOffset? Created { get; set; }
    public DateTimeOffset? Updated { get; set; }
}
