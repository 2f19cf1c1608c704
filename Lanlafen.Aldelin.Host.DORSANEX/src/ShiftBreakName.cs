/*
 * Defines a break-name reference entry with a stable Guid, a unique name and a hex colour. Unique
 * indexes on Guid and Name reject duplicates of either. One constructor takes all three values as
 * given. The parameterless one creates a fresh Guid and a random colour and leaves Name for the
 * caller to set.
 */
using System;
using System.Runtime.Serialization;
using Lanlafen.Orm;
using Lanlafen.Orm.Validation;
using Lanlafen.Aldelin.Host.Base;

namespace Lanlafen.Aldelin.Host.DORSANEX;

[HierarchyRoot, Index(nameof(Guid), Unique = true), Index(nameof(Name), Unique = true)]
[Title("title_shiftBreakName")]
public class ShiftBreakName : ReferenceBookBase
{
    [Field]
    [IgnoreInGrid]
    [IgnoreInEdit]
    public Guid Guid
    {
        // The Guid is kept out of the grid and the edit form and can only be set inside the class,
        // through either constructor.
        get => GetFieldValue<Guid>();
        private set => SetFieldValue(value);
    }
    
    [Field]
    [NotNullOrEmptyConstraint]
    [Title("title_name")]
    public string Name
    {
        get => GetFieldValue<string>();
        set => SetFieldValue(value);
    }
    
    [Title("title_color")]
    [Field]
    [NotNullOrEmptyConstraint]
    [ColorField]
    [ColorColumnGrid]
    public string Color
    {
        get => GetFieldValue<string>();
        set => SetFieldValue(value);
    }
    
    public override string GetDisplayText()
    {
        return Name;
    }
    
    /// <summary>
    /// Stores the given values unchanged; a repeated guid or name clashes with the unique indexes.
    /// </summary>
    public ShiftBreakName(Guid guid, string color, string name)
    {
        try
        {
            Guid = guid;
            Color = color;
            Name = name;
            
            Initialize(typeof(ShiftBreakName));
        }
        catch (Exception exception)
        {
            InitializationError(typeof(ShiftBreakName), exception);
            throw;
        }
    }
    
    public ShiftBreakName()
    {
        try
        {
            // Each entry made this way gets a new Guid, so it cannot clash with the Guid index.
            Guid = Guid.NewGuid();
            
            // Randomize color during adding
            var random = new Random();
            // Each Next(256) call yields 0 to 255, written as two uppercase hex digits; for
            // example, 255, 0 and 16 give "#FF0010".
            Color = $"#{random.Next(256):X2}{random.Next(256):X2}{random.Next(256):X2}";
                
            // Name is still unset here, so it must be filled before the NotNullOrEmpty constraint
            // on Name is satisfied.
            Initialize(typeof(ShiftBreakName));
        }
        catch (Exception exception)
        {
            InitializationError(typeof(ShiftBreakName), exception);
            throw;
        }
    }
    
    protected ShiftBreakName(SerializationInfo info, StreamingContext context) : base(info, context)
    {}

    protected ShiftBreakName(Session session, EntityState state) : base(session, state)
    {}
}
