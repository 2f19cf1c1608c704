/*
 * Delivers an already serialized export string to the file system, to a RabbitMQ publisher, to
 * both or to neither, as derived classes decide through ExportPath and IsExportToRabbit. The two
 * sender dependencies are required, while the settings are stored without a check.
 */
namespace DORSANEX.Core.ImportExport;

using System;

public abstract class CommonExportSender<T> : IExportSender<T> where T : class, new()
{
    private readonly IFileSystemSender fileSystemSender;
    private readonly IRabbitSender rabbitSender;

    protected CommonExportSender(IFileSystemSender fileSystemSender, IRabbitSender rabbitSender, IntegrationSettings settings)
    {
        this.fileSystemSender = fileSystemSender ?? throw new ArgumentNullException(nameof(fileSystemSender));
        this.rabbitSender = rabbitSender ?? throw new ArgumentNullException(nameof(rabbitSender));
        Settings = settings;
    }

    protected IntegrationSettings Settings { get; }

    public abstract string ExportPath { get; }
    protected bool IsExportToFile => !string.IsNullOrEmpty(ExportPath);

    protected abstract bool IsExportToRabbit { get; }

    public abstract IRabbitMQPublishSettings RabbitSettings { get; }

    public void Send(string data)
    {
        // A fresh GUID name on every call keeps repeated exports from overwriting each other; the
        // name is built even when no file is written.
        var fileName = $"{Guid.NewGuid()}.xml";
        if (IsExportToFile)
        {
            fileSystemSender.Send(ExportPath, fileName, data);
        }

        if (IsExportToRabbit)
        {
            rabbitSender.Send(RabbitSettings, data);
        }
    }
}
