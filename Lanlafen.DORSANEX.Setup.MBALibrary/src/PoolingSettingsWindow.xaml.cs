using System.Windows;

namespace Lanlafen.DORSANEX.Setup.MBALibrary
{
  /// <summary>
  /// Connection pooling dialog; its data context is a <see cref="PoolingSettingsViewModel"/>.
  /// </summary>
  public partial class PoolingSettingsWindow : Window
  {
    public PoolingSettingsWindow()
    {
      InitializeComponent();
    }
  }
}
