/*
 * Describes the ActiveTool event: the descriptor hands its name, state name, enum value, provider
 * type, payload type and two field descriptors to the base. Each field descriptor names one
 * ActiveToolEventInfo property and gives its CLR type.
 */
namespace Lanlafen.DORSANEX.EventManager
{
  public sealed class ActiveToolEventInfoDescriptor : EventInfoDescriptor
  {
    public ActiveToolEventInfoDescriptor()
      : base("ActiveTool", "ActiveTool", EventInfoType.ActiveTool, EventInfoProviderType.ByServerStateName,
        typeof(ActiveToolEventInfo),
        new ActiveToolEventInfoTNumFieldDescriptor(),
        new ActiveToolEventInfoIdentFieldDescriptor())
    {
    }
  }

  public sealed class ActiveToolEventInfoTNumFieldDescriptor : EventInfoFieldDescriptor
  {
    /// <summary>
    /// Both the name and the state field name come from nameof, so renaming TNum on the payload
    /// changes them together.
    /// </summary>
    public ActiveToolEventInfoTNumFieldDescriptor() : base(nameof(ActiveToolEventInfo.TNum),
      nameof(ActiveToolEventInfo.TNum),
      typeof(int))
    {
    }
  }

  public sealed class ActiveToolEventInfoIdentFieldDescriptor : EventInfoFieldDescriptor
  {
    public ActiveToolEventInfoIdentFieldDescriptor() : base(nameof(ActiveToolEventInfo.Ident),
      nameof(ActiveToolEventInfo.Ident),
      typeof(string))
    {
    }
  }
}
