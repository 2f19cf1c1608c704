namespace Lanlafen.Aldelin.Host.DORSANEX;

/// <summary>
/// шаблон снимка оси Okuma
/// </summary>
public class OkumaDriverAxisSnapshotTemplate
{
    /// <summary>
    /// идентификатор снимка
    /// </summary>
    public Guid Identifier
    {
        get;
        private set;
    }

    /// <summary>
    /// идентификатор события снимка
    /// </summary>
    public Guid EventIdentifier
    {
        get;
        private set;
    }

    /// <summary>
    /// идентификатор состояния снимка
    /// </summary>
    public Guid StateIdentifier
    {
        get;
        private set;
    }

    /// <summary>
    /// номер оси
    /// </summary>
    public int Number
    {
        get;
        private set;
    }

    /// <summary>
    /// имя оси
    /// </summary>
    public string Name
    {
        get;
        private set;
    }

    /// <summary>
    /// All three identifiers are generated new on every construction; only number and name come
    /// from the caller.
    /// </summary>
    public OkumaDriverAxisSnapshotTemplate(int number, string name)
    {
        Identifier = Guid.NewGuid();
        EventIdentifier = Guid.NewGuid();
        StateIdentifier = Guid.NewGuid();
        Number = number;
        Name = name;
    }

    
}

/// <summary>
/// шаблон снимка шпинделя Okuma
/// </summary>
public class OkumaDriverSpindleSnapshotTemplate
{
    /// <summary>
    /// номер шпинделя
    /// </summary>
    public int Number
    {
        get;
        private set;
    }

    /// <summary>
    /// имя шпинделя
    /// </summary>
    public string Name
    {
        get;
        private set;
    }
    
    /// <summary>
    /// Field initialisers run for each instance, so every spindle template gets its own set of
    /// GUIDs.
    /// </summary>
    public readonly Guid Identifier = Guid.NewGuid();
    public readonly Guid EventIdentifier = Guid.NewGuid();
    public readonly Guid StateIdentifier = Guid.NewGuid();
    public readonly Guid SpindleLoadStateID = Guid.NewGuid();
    public readonly Guid SpindleOverrideStateID = Guid.NewGuid();
    public readonly Guid SpindleSpeedStateID = Guid.NewGuid();
    /// <summary>
    /// Event ids are kept as strings while the state ids above are Guid values.
    /// </summary>
    public readonly string SpindleLoaEventID = Guid.NewGuid().ToString();
    public readonly string SpindleOverrideEventID = Guid.NewGuid().ToString();
    public readonly string SpindleSpeedEventID = Guid.NewGuid().ToString();

    public OkumaDriverSpindleSnapshotTemplate(int number, string name)
    {
        Number = number;
        Name = name;
    }

    
}
