using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.CompilerServices;

namespace Lanlafen.DORSANEX.Setup.MBALibrary
{
  /// <summary>
  /// Base for objects that raise property change events for WPF binding.
  /// </summary>
  public abstract class PropertyNotifyBase : INotifyPropertyChanged
  {
    public event PropertyChangedEventHandler PropertyChanged;
    
    /// <summary>
    /// Warns the developer if this object does not have
    /// a public property with the specified name. Calls to
    /// this method are compiled only in a Debug build.
    /// </summary>
    [Conditional("DEBUG")]
    [DebuggerStepThrough]
    public void VerifyPropertyName(string propertyName)
    {
      // Verify that the property name matches a real,  
      // public, instance property on this object.
      if (TypeDescriptor.GetProperties(this)[propertyName] == null)
        Debug.Fail("Invalid property name: " + propertyName);
    }

    /// <summary>
    /// With no name given, the caller's member name is used.
    /// </summary>
    protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
    {
      // The handler is copied first so an unsubscribe on another thread between the check and the
      // call cannot leave it null.
      var temp = PropertyChanged;
      if (temp != null)
      {
        var pceventArgs = new PropertyChangedEventArgs(propertyName);
        temp(this, pceventArgs);
      }
    }
  }
}
