namespace Lanlafen.Aldelin.Host.DORSANEX;

/// <summary>
/// снимок драйвера OPC
/// </summary>
public class OpcDiverSnapshotTemplateItem
{
    /// <summary>
    /// Имя
    /// </summary>
    public readonly string Name;
    /// <summary>
    /// Элементы
    /// </summary>
    public readonly List<string> Items;
    /// <summary>
    /// ид снимка
    /// </summary>
    public readonly string Id;
    /// <summary>
    /// ид состояния
    /// </summary>
    public readonly string StateId;
    /// <summary>
    /// ид события
    /// </summary>
    public readonly string EventId;
    /// <summary>
    /// связанное состояние
    /// </summary>
    public readonly OpcDriverStateTemplate State;
    
    /// <summary>
    /// Конструктор
    /// </summary>
    /// <param name="name"></param>
    /// <param name="state"></param>
    /// <param name="snaps"></param>
    public OpcDiverSnapshotTemplateItem(string name, OpcDriverStateTemplate state, params string[] snaps)
    {
        // State is held by reference; several snapshots may share one state template.
        Name = name;
        State = state;
        Id = Guid.NewGuid().ToString();
        StateId = Guid.NewGuid().ToString();
        EventId = Guid.NewGuid().ToString();
        // Items are copied into a new list, so the caller's array can change freely afterwards.
        Items = snaps.ToList();
    }
}

/// <summary>
/// состояние драйвера OPC
/// </summary>
public class OpcDriverStateTemplate
{
    /// <summary>
    /// Элементы состояния
    /// </summary>
    public readonly List<string> Items;
    /// <summary>
    /// ИД состояния
    /// </summary>
    public readonly string Id;
    /// <summary>
    /// Имя
    /// </summary>
    public string Name { get; private set; }
    
    /// <summary>
    /// конструктор
    /// </summary>
    /// <param name="name"></param>
    /// <param name="fiels"></param>
    public OpcDriverStateTemplate(string name, params string[] fiels)
    {
        Name = name;
        Id = Guid.NewGuid().ToString();
        // Copied into a new list; passing no fields yields an empty list.
        Items = new List<string>(fiels);
    }
}
