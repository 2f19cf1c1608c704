/*
 * Exposes the shared localized Strings instance and two system icons as WPF image sources for XAML
 * bindings.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Res = System.Drawing;

namespace Lanlafen.DORSANEX.Setup.MBALibrary
{
  internal sealed class ResourceProvider : INotifyPropertyChanged
  {
    /// <summary>
    /// Static, so every ResourceProvider hands out the same Strings object.
    /// </summary>
    private static readonly Strings resources = new Strings();

    public Strings Resources
    {
      get
      {
        return resources;
      }
      // The assigned value is ignored; assigning anything only raises PropertyChanged, so bindings
      // re-read the same shared instance.
      set
      {
        RaisePropertyChanged("Resources");
      }
    }

    public ImageSource ErrorIcon
    {
      // Each read builds a new BitmapSource from the system icon handle; Int32Rect.Empty takes the
      // whole icon.
      get { return Imaging.CreateBitmapSourceFromHIcon(Res.SystemIcons.Error.Handle, Int32Rect.Empty, BitmapSizeOptions.FromEmptyOptions()); }
    }

    public ImageSource ShieldIcon
    {
      get
      {
        return Imaging.CreateBitmapSourceFromHIcon(Res.SystemIcons.Shield.Handle, Int32Rect.Empty, BitmapSizeOptions.FromEmptyOptions());
      }
    }

    public event PropertyChangedEventHandler PropertyChanged;

    private void RaisePropertyChanged(string propertyName)
    {
      // With no subscribers, nothing is raised.
      if (PropertyChanged != null)
        PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
    }
  }
}
