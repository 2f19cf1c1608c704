using System;
using System.IO;
using System.Threading.Tasks;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;
using Lanlafen.Aldelin.Host.DORSANEX.Excel;
using Lanlafen.Aldelin.Host.DORSANEX.Reports;
using Xunit;

namespace Lanlafen.Aldelin.Host.DORSANEX.Tests;

/// <summary>
/// Excel report helpers: the shared string table a template brings, and the timeouts of report notifications.
/// </summary>
public sealed class ExcelMendsTests
{
    [Fact]
    public void A_new_text_gets_the_position_it_is_appended_at_in_a_templates_shared_strings()
    {
        using var document = SpreadsheetDocument.Create(new MemoryStream(), SpreadsheetDocumentType.Workbook);
        document.AddWorkbookPart().Workbook = new Workbook();
        // As a template saved by Excel may hold them: a text twice, and a text made of rich-text runs only.
        document.WorkbookPart!.AddNewPart<SharedStringTablePart>().SharedStringTable = new SharedStringTable(
            new SharedStringItem(new Text("Shift")),
            new SharedStringItem(new Text("Shift")),
            new SharedStringItem(new Run(new Text("Total")))) { Count = 3, UniqueCount = 2 };

        Assert.Equal(3, CommonHelper.GetSharedStringIndex(document, "Machine"));
        Assert.Equal(2, CommonHelper.GetSharedStringIndex(document, "Total"));
    }

    [Fact]
    public async Task A_timeout_registered_again_and_then_cancelled_never_fires()
    {
        var fired = false;
        await using var scheduler = new TimeoutScheduler();
        var target = new object();
        scheduler.RegisterTimeout(target, TimeSpan.FromMilliseconds(50), _ => fired = true);
        scheduler.RegisterTimeout(target, TimeSpan.FromMinutes(10), _ => fired = true);
        scheduler.CancelTimeout(target);

        await Task.Delay(500);
        Assert.False(fired);
    }
}
