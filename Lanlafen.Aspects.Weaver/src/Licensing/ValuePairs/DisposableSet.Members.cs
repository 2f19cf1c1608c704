namespace Licensing.ValuePairs
{
  public abstract partial class ValuePairBase
  {
    // The protector's per-instance start-up hook: its runtime is not built, so there is nothing to start.
    internal static void InitializeInstance(object instance) => App.Core.Placeholder.DoNothing();
  }
}

namespace Licensing.ValueHolders
{
  public partial class ValueHolder
  {
    /// <summary>
    /// A request to the licence service: two texts and a third value.
    /// </summary>
    public ValueHolder(string first, string second, string value)
      : base(first, second)
    {
      SetValue(value);
    }
  }
}
