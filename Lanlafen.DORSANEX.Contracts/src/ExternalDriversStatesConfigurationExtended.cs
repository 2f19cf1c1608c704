/*
 * Builds display-ready views of external driver state links. DriverShortDescription and
 * DriverStateShortDescription carry an identifier and a name, and both default to Guid.Empty and
 * "NOT FOUND". ExternalDriverStateExtended pairs an ExternalDriverState with such a description,
 * and ExternalDriversStatesConfigurationExtended holds the array together with the skip flag. The
 * DriverNotFound and StateNotFound factories build placeholder descriptions for links whose driver
 * or state could not be resolved.
 */
namespace Lanlafen.DORSANEX.Contracts;

public record DriverShortDescription
{
  /// <summary>
  /// Shared placeholder with an empty Guid and "NOT FOUND". Because this is a record, any instance
  /// with the same two values compares equal to it.
  /// </summary>
  public static readonly DriverShortDescription NotFound = new ();
  
  public Guid Identifier { get; } = Guid.Empty;

  public string Name { get; } = "NOT FOUND";

  private DriverShortDescription()
  {
  }

  public DriverShortDescription(DriverDescription driver) : this()
  {
    ArgumentNullException.ThrowIfNull(driver);
    Identifier = driver.Identifier;
    // Combines the name and the type, so a driver named Lathe whose Type prints as T gives "Lathe
    // (T)".
    Name = $"{driver.Name} ({driver.Type})";
  }
}

public record DriverStateShortDescription
{
  public static readonly DriverStateShortDescription DriverNotFound = new();

  /// <summary>
  /// Keeps the resolved driver and leaves the name and identifier as placeholders. A null driver
  /// throws through the Driver init accessor.
  /// </summary>
  public static DriverStateShortDescription StateNotFound(DriverShortDescription driver) =>
    new() { Driver = driver };

  /// <summary>
  /// Backing fields let the init accessors validate their input, and the defaults give a new
  /// instance the placeholder state.
  /// </summary>
  private DriverShortDescription driver = DriverShortDescription.NotFound;

  private string name = "NOT FOUND";
  
  public Guid Identifier { get; init; } = Guid.Empty;

  public DriverShortDescription Driver
  {
    get => driver;
    init
    {
      ArgumentNullException.ThrowIfNull(value, nameof(Driver));
      driver = value;
    }
  }

  public string Name
  {
    get => name;
    init
    {
      // A null name throws ArgumentNullException, while an empty or whitespace-only name such as "
      // " throws ArgumentException.
      ArgumentException.ThrowIfNullOrWhiteSpace(value, nameof(Name));
      name = value;
    }
  }
}

public class ExternalDriverStateExtended
{
  public ExternalDriverState ExternalConfiguration { get; }
  
  public DriverStateShortDescription Description { get; }

  public ExternalDriverStateExtended(ExternalDriverState externalConfiguration, DriverStateShortDescription @description)
  {
    ArgumentNullException.ThrowIfNull(externalConfiguration);
    ArgumentNullException.ThrowIfNull(description);
    ExternalConfiguration = externalConfiguration;
    Description = description;
  }

  public static ExternalDriverStateExtended StateNotFound(ExternalDriverState externalConfiguration,
    DriverShortDescription description) => new (externalConfiguration, DriverStateShortDescription.StateNotFound(description));

  public static ExternalDriverStateExtended DriverNotFound(ExternalDriverState externalConfiguration) =>
    new(externalConfiguration, DriverStateShortDescription.DriverNotFound);
}

public class ExternalDriversStatesConfigurationExtended
{
  public ExternalDriverStateExtended[] States { get; }
  
  public bool SkipRepeatedStates { get; }

  /// <summary>
  /// Only the array itself is checked for null; its elements are not checked, and the array is
  /// stored by reference.
  /// </summary>
  public ExternalDriversStatesConfigurationExtended(ExternalDriverStateExtended[] states, bool skipRepeatedStates)
  {
    ArgumentNullException.ThrowIfNull(states);
    SkipRepeatedStates = skipRepeatedStates;
    States = states;
  }
}
