/*
 * Declares two named modes, Custom and Numerical, valued zero and one.
 */
using System.Windows.Controls;

namespace Lanlafen.DORSANEX.Setup.MBALibrary.Controls
{
  public enum RegexTextBoxType
  {
    Custom,
    Numerical
  }
}
