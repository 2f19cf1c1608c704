using System.Windows.Controls;

namespace Lanlafen.DORSANEX.Setup.MBALibrary.DatabaseViews
{
  /// <summary>
  /// Interaction logic for MsSqlServerProviderView.xaml
  /// </summary>
  public partial class MsSqlServerProviderView : UserControl
  {
    public MsSqlServerProviderView()
    {
      InitializeComponent();
      // The existing-database choice is the counterpart of IsNewDatabase.
      Loaded += (sender, e) => ExistingDb.IsChecked = !(DataContext as MsSqlServerProviderViewModel)?.IsNewDatabase;
    }
  }
}
