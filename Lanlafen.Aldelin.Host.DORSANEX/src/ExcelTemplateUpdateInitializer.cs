/*
 * Registered under its own initializer key, it re-runs an injected ExcelTemplateInitializer by
 * forwarding OnInitialize to it. OnStart does nothing.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX
{
    [DataInitializer("ExcelTemplateUpdate")]
    public class ExcelTemplateUpdateInitializer : IDataInitializer
    {
        private readonly ExcelTemplateInitializer excelTemplateInitializer;

        public ExcelTemplateUpdateInitializer(ExcelTemplateInitializer excelTemplateInitializer)
        {
            this.excelTemplateInitializer = excelTemplateInitializer;
        }

        public void OnInitialize()
        {
            excelTemplateInitializer.OnInitialize();
        }

        public void OnStart()
        {
        }
    }
}
