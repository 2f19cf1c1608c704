/*
 * Data holder for one Excel report template: Guid, resource name, file name and widget names.
 */
using System;

using DORSANEX.Core.Settings;

namespace Lanlafen.Aldelin.Host.DORSANEX.PredefinedData
{
    internal class ExcelReportTemplateModel
    {
        internal Guid InnerGuid { get; set; }
        internal string ResourceName { get; set; }
        internal string FileName { get; set; }
        internal string[] Widgets { get; set; }
    }
}
