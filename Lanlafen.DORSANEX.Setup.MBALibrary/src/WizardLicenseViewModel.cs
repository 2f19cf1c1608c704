using System.IO;

namespace Lanlafen.DORSANEX.Setup.MBALibrary
{
  /// <summary>
  /// Licence agreement page; the wizard goes on only once the agreement is accepted. The text is the
  /// License.txt that the bundle ships beside this assembly.
  /// </summary>
  public class WizardLicenseViewModel : WizardViewModelBase
  {
    private bool isAccepted;

    public WizardLicenseViewModel(WizardViewModel wizard)
      : base(wizard)
    {
      var licenseFile = Path.Combine(Path.GetDirectoryName(typeof(WizardLicenseViewModel).Assembly.Location) ?? string.Empty, "License.txt");
      LicenseText = File.Exists(licenseFile) ? File.ReadAllText(licenseFile) : string.Empty;
    }

    public override string ShortTitle => Strings.Str_License_Title;

    public override string StepDescription => Strings.Str_License_Title_Description;

    public string LicenseText { get; }

    public bool IsAccepted
    {
      get => isAccepted;
      set
      {
        if (isAccepted == value)
          return;
        isAccepted = value;
        OnPropertyChanged(nameof(IsAccepted));
      }
    }

    public override bool IsValid() => IsAccepted;
  }
}
