using System.Collections.Concurrent;
using System.Xml.Serialization;
using DORSANEX.Core.ImportExport;
using DORSANEX.Core.Localization;

namespace Common.Tests.ImportExport;

/// <summary>A small task of the host's kind: it adds a note with a text.</summary>
[XmlRoot("addNote", Namespace = "http://x-tensive.com/dorsanex/task")]
public class AddNoteTask : XmlTaskBase
{
  [XmlAttribute("text")]
  public string Text { get; set; }
}

/// <summary>Handles <see cref="AddNoteTask"/> by keeping its text.</summary>
public class AddNoteTaskHandler(XmlTaskResultSerializer serializer) : XmlTaskHandlerBase(serializer)
{
  public static readonly ConcurrentQueue<string> Notes = new();

  public override XmlTaskResultBase Process(XmlTaskBase task)
  {
    Notes.Enqueue(((AddNoteTask)task).Text);
    return new XmlTaskEmptyResult();
  }
}

/// <summary>The one handler there is, as the host's resolver picks one per task type.</summary>
public class AddNoteTaskHandlerResolver(AddNoteTaskHandler handler) : ITaskHandlerResolver
{
  public XmlTaskHandlerBase Resolve(XmlTaskBase task) => handler;
}

/// <summary>Validates tasks against TestTasks.xsd embedded in this assembly, as Lanlafen.Aldelin.Host.DORSANEX's validator does with its schema.</summary>
public class TestTaskValidator(ILocalizationService localizer) : XmlValidatorBase<TestTaskValidator>(localizer), ITaskValidator
{
  protected override string XmlNamespace => "http://x-tensive.com/dorsanex/task";
  protected override string SchemaResourceName => "Common.Tests.TestTasks.xsd";
}

public class NoTaskProfiles : IXmlTaskProfileProvider
{
  public System.Collections.Generic.IEnumerable<AutoMapper.Profile> GetProfiles() => [];
}

/// <summary>The scope's request context (the host's one completes the scope's database work; here there is none).</summary>
public class NoRequestContext : DORSANEX.Core.IRequestContext
{
  public void Complete() { }
}
