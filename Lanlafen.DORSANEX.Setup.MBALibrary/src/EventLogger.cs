using System;
using System.Collections.Generic;
using System.Reflection;

using BurnBootstrapperApplication = Microsoft.Tools.WindowsInstallerXml.Bootstrapper.BootstrapperApplication;
using BurnBalApi = Microsoft.Tools.WindowsInstallerXml.Bootstrapper;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;

namespace Lanlafen.DORSANEX.Setup.MBALibrary
{
  /// <summary>
  /// A class makes it easy to log some event handler call.
  /// </summary>
  public class EventLogger
  {
    private readonly string eventName;

    private readonly IEngineProxy engine;

    /// <summary>
    /// Initializes a new instance of the <see cref="EventLogger"/> class.
    /// </summary>
    /// <param name="eventName">Name of the event.</param>
    /// <param name="engine">The engine.</param>
    public EventLogger (string eventName, IEngineProxy engine)
    {
      this.eventName = eventName;
      this.engine = engine;
    }

    /// <summary>
    /// Logs the event details.
    /// </summary>
    /// <param name="sender">The sender.</param>
    /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
    public void Trace (object sender, System.EventArgs e)
    {
      // Lists the public instance properties of the runtime type of e, not of EventArgs. A null e
      // makes GetType throw.
      string strParams = string.Empty;
      List<string> param = new List<string>();
      foreach (PropertyInfo pi in e.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance | BindingFlags.GetProperty))
      {
        param.Add(String.Format("{0}={1}", pi.Name, pi.GetValue(e)));
      }
      // Parentheses are added only when there is at least one property, giving "EVENT: X (P=1,
      // Q=2)" versus plain "EVENT: X".
      if (param.Count > 0)
        strParams = " (" + String.Join(", ", param) + ")";
      engine.Log(LogLevel.Standard, "EVENT: " + eventName + strParams);
    }
  }
}
