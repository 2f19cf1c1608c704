namespace Licensing.ErrorReports
{
  public abstract partial class ErrorReportBase
  {
    // The protector's per-instance start-up hook: its runtime is not built, so there is nothing to start.
    internal static void InitializeInstance(object instance) => App.Core.Placeholder.DoNothing();
  }
}

namespace Licensing.CaptionedErrors
{
  public partial class CaptionedError
  {
    /// <summary>
    /// An answer of the licence service: the text it returned (a hardware licence) and its error text.
    /// </summary>
    public CaptionedError(string caption, string errorText)
      : base(errorText)
    {
      SetCaption(caption);
    }
  }
}
