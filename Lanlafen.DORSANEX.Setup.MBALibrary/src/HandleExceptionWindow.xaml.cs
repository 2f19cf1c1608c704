using System.Windows;

namespace Lanlafen.DORSANEX.Setup.MBALibrary
{
  /// <summary>
  /// Error dialog for a <see cref="HandleExceptionViewModel"/>: Continue closes it with true, Abort
  /// (shown for engine errors) with false.
  /// </summary>
  public partial class HandleExceptionWindow : Window
  {
    public HandleExceptionWindow()
    {
      InitializeComponent();
    }

    private void Abort_OnClick(object sender, RoutedEventArgs e) => DialogResult = false;

    private void Continue_OnClick(object sender, RoutedEventArgs e) => DialogResult = true;
  }
}
