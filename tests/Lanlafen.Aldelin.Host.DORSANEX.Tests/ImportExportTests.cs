using DORSANEX.Core.ImportExport;
using DORSANEX.Core.Localization;
using Lanlafen.Aldelin.Host.DORSANEX;
using Xunit;

namespace Lanlafen.Aldelin.Host.DORSANEX.Tests;

/// <summary>
/// Import tasks and job export documents against the schemas embedded in the host library.
/// </summary>
public class ImportExportTests
{
    private const string TaskDocument =
        """
        <Lanlafen.DORSANEX.Task xmlns="http://x-tensive.com/dorsanex/task">
          <createCycleType identifier="t-1">
            <cycleType name="Roughing" />
          </createCycleType>
        </Lanlafen.DORSANEX.Task>
        """;

    [Fact]
    public void Task_document_passes_the_task_schema_and_is_read_as_its_task()
    {
        var validation = new DORSANEXTaskValidator(new NullLocalizationService()).Validate(TaskDocument);
        Assert.True(validation.Result, string.Join("; ", validation.Errors));

        var factory = new XmlTaskFactory(null);
        factory.Register<CreateCycleTypeTaskXml>();
        var task = Assert.IsType<CreateCycleTypeTaskXml>(factory.CreateTask(TaskDocument));
        Assert.Equal("t-1", task.Identifier);
        Assert.Equal("Roughing", task.CycleType.Name);
    }

    [Fact]
    public void Task_document_in_another_namespace_is_refused()
    {
        var foreign = TaskDocument.Replace("http://x-tensive.com/dorsanex/task", "http://example.org/other");

        var validation = new DORSANEXTaskValidator(new NullLocalizationService()).Validate(foreign);

        Assert.False(validation.Result);
    }

    [Fact]
    public void Job_export_document_is_valid_against_the_job_export_schema()
    {
        var xml = new XmlSerializer<XmlExportJobRoot>().Serialize(
            new XmlExportJobRoot { JobExport = new XmlExportJobOvertime() });

        var validation = new XmlExportJobValidator(new NullLocalizationService()).Validate(xml);

        Assert.True(validation.Result, string.Join("; ", validation.Errors));
        Assert.Contains(JobExportConstants.Xmlns, xml);
    }
}
