/*
 * The base class of every wizard step. It supplies default titles and flags, Apply and Reverse
 * hooks that return true, and IDataErrorInfo validation. The indexer calls ValidateProperty and
 * turns a thrown exception's message into Error. Any other property change clears Error.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Security.Principal;

namespace Lanlafen.DORSANEX.Setup.MBALibrary
{
  public abstract class WizardViewModelBase : PropertyNotifyBase, IDataErrorInfo
  {
    private string error;

    protected readonly WizardViewModel Wizard;
    public abstract string ShortTitle { get; }
    public virtual string StepTitle => ShortTitle;
    public virtual string StepDescription => string.Empty;
    public virtual bool IsFinalStep => false;
    public virtual bool ShowShield => false;
    public virtual bool IsDisabled => false;
    public virtual string BackTitle => Strings.Str_Back;
    public virtual string CancelTitle => Strings.Str_Cancel;
    public virtual string FinishTitle => Strings.Str_Finish;

    protected WizardViewModelBase(WizardViewModel wizard)
    {
      Wizard = wizard;
    }

    /// <summary>
    /// Example: if ValidateProperty throws with the message "Required", the indexer returns
    /// "Required" and sets Error to it. If it does not throw, Error and the return value are null.
    /// </summary>
    public string this[string columnName]
    {
      get
      {
        try
        {
          ValidateProperty(columnName);
          Error = null;
        }
        catch (Exception ex)
        {
          Error = ex.Message;
        }

        return Error;
      }
    }

    public string Error
    {
      get => error;
      protected set
      {
        error = value;
        OnPropertyChanged(nameof(Error));
      }
    }

    protected bool IsAdmin()
    {
      var windowsIdentity = WindowsIdentity.GetCurrent();
      var windowsPrincipal = new WindowsPrincipal(windowsIdentity);
      return windowsPrincipal.IsInRole(WindowsBuiltInRole.Administrator);
    }

    protected virtual void ValidateProperty(string columnName)
    {
    }

    public virtual bool IsValid() => true;

    public virtual bool CanBack() => true;

    public virtual bool ShowSidePanel => true;

    public virtual string NextTitle => Strings.Str_Next;

    public virtual void OnActivated() => Trace.Write(this, "Activate");

    public virtual bool Apply()
    {
      Trace.Write(this, "Apply");
      return true;
    }

    public virtual bool Reverse()
    {
      Trace.Write(this, "Reverse");
      return true;
    }

    /// <summary>
    /// Clears a stale Error on every other change. The Error setter calls back into this method,
    /// and the name check prevents endless recursion.
    /// </summary>
    protected override void OnPropertyChanged([CallerMemberName] string propertyName = null)
    {
      if (propertyName != nameof(Error))
        Error = null;
      base.OnPropertyChanged(propertyName);
    }

    /// <summary>
    /// Trace.Write(step, category) logs through this method, so the trace shows the step's title.
    /// </summary>
    public override string ToString()
    {
      if (!string.IsNullOrEmpty(StepTitle))
        return StepTitle;
      return base.ToString();
    }

    /// <summary>
    /// Makes bindings read ShortTitle again after the Strings resources change.
    /// </summary>
    public void UpdateShortTitleForLocalization() => OnPropertyChanged(nameof(ShortTitle));
  }
}
