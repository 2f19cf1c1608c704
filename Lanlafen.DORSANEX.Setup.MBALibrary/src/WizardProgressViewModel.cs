namespace Lanlafen.DORSANEX.Setup.MBALibrary
{
  /// <summary>
  /// Page shown while the engine applies the plan; the model feeds it the overall progress and the
  /// package being processed, and moves on when the apply completes.
  /// </summary>
  public class WizardProgressViewModel : WizardViewModelBase
  {
    private int progress;
    private string message;

    public WizardProgressViewModel(WizardViewModel wizard)
      : base(wizard) { }

    public override string ShortTitle => Strings.Str_Installing;

    public override string StepTitle => string.Format(Strings.Str_Installing_X, Strings.Str_ProductName);

    public int Progress
    {
      get => progress;
      set
      {
        if (progress == value)
          return;
        progress = value;
        OnPropertyChanged(nameof(Progress));
      }
    }

    public string Message
    {
      get => message;
      set
      {
        if (message == value)
          return;
        message = value;
        OnPropertyChanged(nameof(Message));
      }
    }

    public override bool CanBack() => false;

    public override bool IsValid() => false;
  }
}
