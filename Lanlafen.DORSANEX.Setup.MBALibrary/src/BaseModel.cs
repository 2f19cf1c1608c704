/*
 * Holds the per-component state that a setup screen binds to. Most persisted values live in bundle
 * engine variables, reached through the injected engine proxy, rather than in fields of the model.
 * Subclasses supply the variable keys, the short name and the package type. From these, the base
 * class turns the detected package state, an action mask and the chosen action into display
 * strings, permission flags and the install flag. Setting Action recomputes NeedToBeInstalled,
 * which writes the engine variable and raises a change notice for IsConfigurable.
 * GetInstallationParameters builds the summary rows, and derived models append their own rows
 * after the ones built here.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;
using Lanlafen.DORSANEX.Setup.MBALibrary.Common;

namespace Lanlafen.DORSANEX.Setup.MBALibrary
{
  /// <summary>
  /// Сущность возвращающая параметры для установки.
  /// </summary>
  public abstract class BaseModel : IModel
  {
    /// <summary>
    /// Shared by all derived models: every engine-backed property reads and writes through this
    /// proxy, so two models using the same key see the same value.
    /// </summary>
    protected readonly IEngineProxy engine;

    /// <summary>
    /// Деиствие установщика.
    /// </summary>
    private long setupAction;

    /// <summary>
    /// The abstract keys and names below are supplied per component; the base class never
    /// hard-codes a variable name.
    /// </summary>
    public abstract string ShortName { get; }
    public abstract string[] VariableNames { get; }
    public abstract string ModuleId { get; }

    public abstract PackageType ModuleType { get; }
    protected abstract string NeedToBeInstalledKey { get; }
    protected abstract string InstallFolderKey { get; }
    
    /// <inheritdoc />
    public PackageState State { get; set; }

    /// <inheritdoc />
    public virtual Version InstalledVersion { get; set; }

    /// <inheritdoc />
    public bool IsInstalled
    {
      // Superseded is not counted as installed here, although NameFontStyle still shows it in
      // bold.
      get => State == PackageState.Present || State == PackageState.Obsolete;
    }

    /// <summary>
    /// Bit mask tested by the Is* permission properties below; each property is true only when
    /// every bit of its flag is set in this mask.
    /// </summary>
    public long ActionsMaskByLaunchMode { get; set; }

    /// <summary>
    /// Получает или задает флаг, указывающий, требуется ли установка компонента. 
    /// Когда продукт должен быть установлен.
    /// </summary>
    public bool NeedToBeInstalled
    {
      // Stored as a number rather than a bool: a missing variable falls back to 0, and only values
      // above 1 read as true, so the 10 written by the setter reads back true while 0 or 1 reads
      // false.
      get => engine.ReadNumberSafe(NeedToBeInstalledKey, 0) > 1;
      set
      {
        engine.NumericVariables[NeedToBeInstalledKey] = value ? 10 : 0;
        // Only IsConfigurable is announced; binders of NeedToBeInstalled itself get no notice from
        // this setter.
        OnPropertyChanged(nameof(IsConfigurable));
      }
    }

    /// <inheritdoc />
    public long Action
    {
      get => setupAction;
      set
      {
        setupAction = value;
        // Value 1 always clears the flag, value 2 sets it only for an installed package, and any
        // other value sets it. For example, Action = 2 on a package whose State is Absent stores
        // 0.
        NeedToBeInstalled = value != 1 && (value != 2 || IsInstalled);
      }
    }

    /// <inheritdoc />
    public string PackageStateDescription
    {
      get
      {
        // For example, State Present with InstalledVersion 1.2.3 yields Str_Installed followed by
        // " (1.2.3)"; an absent package ignores the version entirely.
        var installedVersion = InstalledVersion != null ? $" ({InstalledVersion})" : string.Empty;
        switch (State)
        {
        case PackageState.Superseded:
          return Strings.Str_Obsolete + installedVersion;
        case PackageState.Obsolete:
        case PackageState.Present:
          return Strings.Str_Installed + installedVersion;
        default:
          return Strings.Str_Absent;
        }
      }
    }

    /// <inheritdoc />
    public bool IsRemovable => (ActionsMaskByLaunchMode & (int) SetupAction.Remove) ==
                               (int) SetupAction.Remove;

    /// <inheritdoc />
    public bool IsSkippable => (ActionsMaskByLaunchMode & (int) SetupAction.Skip) ==
                               (int) SetupAction.Skip;

    /// <inheritdoc />
    public bool IsInstallable => (ActionsMaskByLaunchMode & (int) SetupAction.Install) ==
                                 (int) SetupAction.Install;

    /// <inheritdoc />
    public bool IsUpdatable => (ActionsMaskByLaunchMode & (int) SetupAction.Update) ==
                               (int) SetupAction.Update;

    /// <inheritdoc />
    public bool IsModifiable => (ActionsMaskByLaunchMode & (int) SetupAction.Reinstall) ==
                                (int) SetupAction.Reinstall;

    /// <inheritdoc />
    public string NameFontStyle
    {
      // Returns the member names "Bold" or "Normal" as strings, not the WPF values themselves, so
      // the binding side must convert them.
      get => (State == PackageState.Present || State == PackageState.Superseded ||
              State == PackageState.Obsolete)
        ? nameof(FontWeights.Bold)
        : nameof(FontStyles.Normal);
    }

    /// <inheritdoc />
    public bool IsConfigurable =>
      Action == (int) SetupAction.Update ||
      Action == (int) SetupAction.Reinstall ||
      Action == (int) SetupAction.Install;

    /// <inheritdoc />
    public string InstallFolder
    {
      // Uses the raw indexer, unlike the ReadSafe helpers used elsewhere, so there is no fallback
      // value here.
      get => engine.StringVariables[InstallFolderKey];
      set => engine.StringVariables[InstallFolderKey] = value;
    }

    public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

    protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
    {
      PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
    }

    /// <summary>
    /// Get model action display value.
    /// </summary>
    /// <param name="model">Model instance.</param>
    /// <returns>Model action display value.</returns>
    protected static string GetActionDescription(IModel model)
    {
      // Any Action outside these five values throws, which also makes enumerating
      // GetInstallationParameters throw.
      switch (model.Action)
      {
      case (long) SetupAction.Install:
        return Strings.Str_Install;
      case (long) SetupAction.Remove:
        return Strings.Str_Delete;
      case (long) SetupAction.Update:
        return Strings.Str_Update;
      case (long) SetupAction.Reinstall:
        return Strings.Str_Reinstall;
      case (long) SetupAction.Skip:
        return model.IsInstalled ? Strings.Str_Skip_Installed : Strings.Str_Skip;
      default:
        throw new Exception("Unknown SetupAction value found");
      }
    }

    /// <summary>
    /// Get module model parameter enumeration for installation task.
    /// </summary>
    /// <returns>Module model parameter enumeration.</returns>
    public virtual IEnumerable<InstallationParameter> GetInstallationParameters()
    {
      // The iterator is lazy: nothing is read from the engine until a caller enumerates the
      // result, and derived overrides force this with ToList.
      yield return new InstallationParameter(0, ShortName, GetActionDescription(this));
      if (!IsConfigurable)
      {
        yield return new InstallationParameter(1, Strings.Str_Directory_Name, InstallFolder);
      }
    }
    
    /// <summary>
    /// Empty hook for derived models; the base class does nothing here.
    /// </summary>
    public virtual void RaiseConfigurationUploaded()
    {
      
    }
    public BaseModel(IEngineProxy engine)
    {
      this.engine = engine;
    }
  }
}
