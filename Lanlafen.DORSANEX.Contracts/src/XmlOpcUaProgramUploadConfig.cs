using System.Xml.Serialization;

namespace Lanlafen.DORSANEX.Contracts;

/// <summary>
/// Настройки загрузки программы на OPC-UA устройство для канала.
/// </summary>
[XmlType("opcUaProgramUploadPerChannel")]
public class XmlProgramUploadPerChannel
{
	/// <summary>
	/// Канал, для которого применяется конфигурация.
	/// </summary>
	[XmlElement("Channel")]
	public int? Channel { get; set; }

	/// <summary>
	/// Конфигурация загрузки для канала.
	/// </summary>
	[XmlElement("Config")]
	public XmlProgramUploadConfigExtension Config { get; set; }
}

/// <summary>
/// Настройки, определяющие способ загрузки программы на устройство.
/// </summary>
[XmlType("opcUaProgramUploadConfigExtension")]
public class XmlProgramUploadConfigExtension
{
	/// <summary>
	/// Настройки загрузки программы с применением скрипта.
	/// </summary>
	[XmlElement("ByScript")]
	public XmlProgramUploadByScriptConfig ByScript { get; set; }

	/// <summary>
	/// Настройки загрузки программы на устройство с использованием машины состояний.
	/// </summary>
	[XmlElement("ByStateMachine")]
	public XmlProgramUploadByStateMachine ByStateMachine { get; set; }
}

/// <summary>
/// Скрипт загрузки программы.
/// </summary>
[XmlType("opcUaProgramUploadByScriptConfig")]
public class XmlProgramUploadByScriptConfig
{
	/// <summary>
	/// C# скрипт.
	/// </summary>
	[XmlElement("content")]
	public XmlCSharpScript Content { get; set; }
}

/// <summary>
/// Загрузка программы на устройство с использованием машины состояний.
/// </summary>
[XmlType("opcUaProgramUploadByStateMachine")]
public class XmlProgramUploadByStateMachine
{
	/// <summary>
	/// Метод, вызываемый в начале загрузки программы.
	/// </summary>
	[XmlElement("StartingMethod")]
	public XmlStateMachineStartingMethod StartingMethod { get; set; }

	/// <summary>
	/// Источник состояний устройства при загрузке программы.
	/// </summary>
	[XmlElement("StateSource")]
	public XmlProgramUploadStateMachineStateSource StateSource { get; set; }

	/// <summary>
	/// Метод, вызываемый по завершении загрузки программы.
	/// </summary>
	[XmlElement("CompletingMethod")]
	public XmlStateMachineCompletingMethod CompletingMethod { get; set; }

	/// <summary>
	/// Источник детальной информации об ошибках загрузки программы.
	/// </summary>
	[XmlElement("ErrorDetailSource")]
	public XmlStateMachineErrorDetailSource ErrorDetailSource { get; set; }
}

/// <summary>
/// Определяет состояния для загрузки программ на устройство с использованием машины состояний.
/// </summary>
[XmlType("opcUaProgramUploadStateMachineStateSource")]
public class XmlProgramUploadStateMachineStateSource
{
	/// <summary>
	/// Узел-источник состояний.
	/// </summary>
	[XmlElement("Source")]
	public XmlNodeConfigExtension Source { get; set; }

	/// <summary>
	/// Определяет список состояний, которые указывают, что устройство готово к началу
	/// загрузки программ.
	/// </summary>
	[XmlElement("ReadyToStartUploadStates")] public string[] ReadyToStartUploadStates { get; set; } = [];

	/// <summary>
	/// Определяет список состояний, которые указывают на успешное завершение загрузки ЧПУ-программы.
	/// </summary>
	[XmlElement("UploadCompletedStates")] public string[] UploadCompletedStates { get; set; } = [];

	/// <summary>
	/// Состояния, указывающие на ошибку загрузки программы.
	/// </summary>
	[XmlElement("ErrorStates")] public string[] ErrorStates { get; set; } = [];
}

/// <summary>
/// Настраивает метод завершения загрузки программ на устройство с использованием машины состояний.
/// </summary>
[XmlType("opcUaStateMachineCompletionMethod")]
public class XmlStateMachineCompletingMethod
{
	/// <summary>
	/// Узел метода, который вызывается при завершении загрузки программы.
	/// </summary>
	[XmlElement("Target")] public XmlNodeConfigExtension Target { get; set; }
}

/// <summary>
/// Определяет источник деталей ошибок во время загрузки программ на устройство с
/// использованием машины состояний.
/// </summary>
[XmlType("opcUaStateMachineErrorDetailSource")]
public class XmlStateMachineErrorDetailSource
{
	/// <summary>
	/// Узел-источник деталей ошибки.
	/// </summary>
	[XmlElement("Source")]
	public XmlNodeConfigExtension Source { get; set; }
}

/// <summary>
/// Определяет источник файла для машины состояний.
/// </summary>
[XmlType("opcUaStateMachineFileSource")]
public class XmlStateMachineFileSource
{
	/// <summary>
	/// Узел-источник файла.
	/// </summary>
	[XmlElement("Source")]
	public XmlNodeConfigExtension Source { get; set; }
}

/// <summary>
/// Определяет метод начала загрузки программы на устройство с помощью машины состояний.
/// </summary>
[XmlType("opcUaStateMachineStartingMethod")]
public class XmlStateMachineStartingMethod
{
	/// <summary>
	/// Узел метода, который вызывается при начале загрузки программы.
	/// </summary>
	[XmlElement("Target")] public XmlNodeConfigExtension Target { get; set; }

	/// <summary>
	/// Определяет аргументы, которые передаются в метод при начале загрузки программы.
	/// </summary>
	[XmlElement("Inputs")] public XmlMethodInputArgument[] Inputs { get; set; }
}

/// <summary>
/// Определяет состояния OPC-UA устройства для процесса загрузки программы с использованием машины состояний.
/// </summary>
[XmlType("opcUaStateMachineProgramDownloadStateSource")]
public class XmlStateMachineStateSource
{
	/// <summary>
	/// Узел-источник состояний.
	/// </summary>
	[XmlElement("Source")] public XmlNodeConfigExtension Source { get; set; }

	/// <summary>
	/// Состояния, указывающие на завершение загрузки программы.
	/// </summary>
	[XmlElement("DownloadCompletedStates")]
	public string[] DownloadCompletedStates { get; set; } = [];

	/// <summary>
	/// Состояния, указывающие на готовность устройства к началу загрузки программы.
	/// </summary>
	[XmlElement("ReadyToStartDownloadStates")]
	public string[] ReadyToStartDownloadStates { get; set; } = [];

	/// <summary>
	/// Состояния, указывающие на ошибку загрузки программы.
	/// </summary>
	[XmlElement("ErrorStates")] public string[] ErrorStates { get; set; } = [];
}
