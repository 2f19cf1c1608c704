using System.Linq;
using System.Threading;

namespace Lanlafen.DORSANEX.Setup.MBALibrary
{
  /// <summary>
  /// Welcome page of a fresh install, where the installation language is chosen. The choice is
  /// stored in the installation settings and switches the wizard's texts at once.
  /// </summary>
  public class WizardStartupViewModel : WizardViewModelBase
  {
    private CultureInfoForComboBox selectedLocale;

    public WizardStartupViewModel(WizardViewModel wizard)
      : base(wizard)
    {
      // A language saved by an earlier install, or passed to the bundle, is offered first.
      var language = Wizard.model.Engine.StringVariables.Contains("InstallationLanguage") ? Wizard.model.Installation.Language : null;
      selectedLocale = Locales.SupportedLocales.FirstOrDefault(x => x.CultureInfo.Name == language)
                       ?? Locales.SupportedLocales.FirstOrDefault(x => x.CultureInfo.TwoLetterISOLanguageName == Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName)
                       ?? Locales.SupportedLocales[0];
    }

    public override string ShortTitle => Strings.Str_Startup;

    public override string StepTitle => Strings.Str_Welcome_To_The_Master;

    public override string StepDescription => string.Format(Strings.Str_Master_Will_Install_Product_X, Strings.Str_ProductName);

    public CultureInfoForComboBox[] SupportedLocales => Locales.SupportedLocales;

    public CultureInfoForComboBox SelectedLocale
    {
      get => selectedLocale;
      set
      {
        if (value == null || Equals(selectedLocale, value))
          return;
        selectedLocale = value;
        Strings.Culture = value.CultureInfo;
        Thread.CurrentThread.CurrentUICulture = value.CultureInfo;
        // The step titles and this page's texts are read again; later pages load in the new language.
        foreach (var step in Wizard.WizardSteps.Values)
          step.UpdateShortTitleForLocalization();
        OnPropertyChanged(nameof(SelectedLocale));
        OnPropertyChanged(nameof(StepTitle));
        OnPropertyChanged(nameof(StepDescription));
        OnPropertyChanged(nameof(NextTitle));
        OnPropertyChanged(nameof(BackTitle));
        OnPropertyChanged(nameof(CancelTitle));
      }
    }

    public override bool Apply()
    {
      Wizard.model.Installation.Language = selectedLocale.CultureInfo.Name;
      return base.Apply();
    }
  }
}
