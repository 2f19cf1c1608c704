using System.Windows.Controls;

namespace Lanlafen.DORSANEX.Setup.MBALibrary
{
  /// <summary>
  /// Interaction logic for WizardView.xaml
  /// </summary>
  public partial class WizardView : UserControl
  {
    /// <summary>
    /// Code-behind only; all behaviour lives in the bound view models.
    /// </summary>
    public WizardView() => InitializeComponent();
  }
}
