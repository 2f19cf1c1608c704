/*
 * Applies an XSLT stylesheet to task XML. The stylesheet is the file transformSchema.xslt in a
 * Config subfolder of the import task folder. Each time the folder setting emits, the watcher is
 * repointed, the folder is created if missing, and the stylesheet is loaded or cleared. Later
 * creation or change of the file reloads it. While the stylesheet is cleared, Transform passes its
 * input through. One static lock guards loading and every transform.
 */
using System;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Xsl;
using Microsoft.Extensions.Logging;

namespace DORSANEX.Core.ImportExport;

public class XmlTaskTransformer : IXmlTransformer
{
  /// <summary>
  /// The lock is static, so it is shared by every instance.
  /// </summary>
  private static readonly object syncRoot = new object();
  private readonly IFileSystemWatcher configFileWatcher;
  private readonly IFileSystem fileSystem;
  private readonly ILogger<XmlTaskTransformer> logger;
  private const string transformSchemaFilename = "transformSchema.xslt";

  private string mainFolder;
  private string configFolder;
  private string transformSchemaFile;

  private bool isEmptySchema;
  private XslCompiledTransform transformSchema;

  public string Transform(string xml, Encoding encoding)
  {
    if (isEmptySchema) {
      return xml;
    }

    // The encoding's preamble as characters (U+FEFF for UTF-8) is trimmed from the start of the
    // input and of the output. Encodings with no preamble trim nothing.
    var bom = encoding.GetString(encoding.GetPreamble()).ToCharArray();
    xml = xml.TrimStart(bom);

    var xmlTextReader = new XmlTextReader(new StringReader(xml));
    // With no resolver, external DTDs and entities in the input are not fetched.
    xmlTextReader.XmlResolver = null;
    var stringWriter = new StringWriter();
    var xmlTextWriter = new XmlTextWriter(stringWriter);
    lock (syncRoot) {
      // It's hard to say if XslCompiledTransform is really thread-safe.
      transformSchema.Transform(xmlTextReader, xmlTextWriter);
    }

    // Removes every literal empty default-namespace declaration from the output text.
    return stringWriter.ToString().Replace("xmlns=\"\"", "").TrimStart(bom); 
  }

  /// <summary>
  /// With no stylesheet this returns a copy, not the same instance. Otherwise the declared
  /// encoding, or Encoding.Default when none is declared, decides which preamble is trimmed.
  /// </summary>
  public XDocument Transform(XDocument document)
    => isEmptySchema
      ? new XDocument(document)
      : XDocument.Parse(Transform(document.ToString(), string.IsNullOrEmpty(document.Declaration?.Encoding) ? Encoding.Default : Encoding.GetEncoding(document.Declaration.Encoding)));

  /// <summary>
  /// After this runs, both Transform overloads return their input without touching transformSchema.
  /// </summary>
  private void ClearSchema()
  {
    lock (syncRoot) {
      isEmptySchema = true;
      transformSchema = null;
    }
  }

  /// <summary>
  /// Script blocks are enabled in the stylesheet; a malformed file throws out of this method and
  /// leaves the stylesheet loaded before in use.
  /// </summary>
  private void ReloadSchema()
  {
    lock (syncRoot) {
      XmlReader reader = XmlReader.Create(new MemoryStream(fileSystem.ReadAllBytes(transformSchemaFile)));
      var loadedSchema = new XslCompiledTransform();
      loadedSchema.Load(reader, new XsltSettings { EnableScript = true }, null);
      transformSchema = loadedSchema;
      isEmptySchema = false;
    }
  }

  private void OnConfigFileChanged(object sender, FileSystemEventArgs e)
  {
    // An exception out of the callback would stop the watcher, so a file still being written is
    // logged here and loaded on its next change.
    try {
      if (fileSystem.FileExists(transformSchemaFile))
        ReloadSchema();
      else
        ClearSchema();
    } catch (Exception ex) {
      logger.LogError(ex, "Transform schema load failed");
    }
  }

  public XmlTaskTransformer(IFileSystemWatcher fileSystemWatcher, IFileSystem fileSystem, IntegrationSettings integrationOptions, ILogger<XmlTaskTransformer> logger)
  {
    configFileWatcher = fileSystemWatcher;
    this.fileSystem = fileSystem;
    this.logger = logger;

    // Each emitted folder path repeats the whole setup below.
    integrationOptions.Import.FileSystemTaskFolder.AsObservable().Subscribe(path => {
      mainFolder = path;
      configFolder = Path.Combine(mainFolder, "Config");
      transformSchemaFile = Path.Combine(configFolder, transformSchemaFilename);
 
      // Watching stops before the path changes and restarts only once the folder exists. If
      // creating the folder fails, the stylesheet is cleared and watching stays off.
      configFileWatcher.StopWatch();
      if (!fileSystem.DirectoryExists(configFolder)) {
        try {
          fileSystem.CreateDirectory(configFolder);
        } catch (Exception ex) {
          logger.LogError(ex, "Can't create path. See error."); ;
          transformSchema = null;
          ClearSchema();
          return;
        }
      }

      configFileWatcher.Path = configFolder;
      configFileWatcher.Filter = transformSchemaFilename;
      configFileWatcher.EnableRaisingEvents = true;
      configFileWatcher.Created += OnConfigFileChanged;
      configFileWatcher.Changed += OnConfigFileChanged;
      configFileWatcher.StartWatch();

      lock (syncRoot) {
        transformSchema = null;
      }

      // This covers a file that already exists, since the watcher reports only later events.
      // ReloadSchema and ClearSchema take the same lock again, which Monitor allows on the same
      // thread.
      lock (syncRoot) {
        if (fileSystem.FileExists(transformSchemaFile))
          ReloadSchema();
        else
          ClearSchema();
      }
    });
  }
}
