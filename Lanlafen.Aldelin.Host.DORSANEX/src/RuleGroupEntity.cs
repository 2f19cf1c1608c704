/*
 * Builds and stores a tree of filter rules that combines its children with AND or OR, and the Not
 * flag is kept on the base class. The DTO constructor walks RuleGroupDto.Children and passes each
 * child to AddChild. AddChild turns a plain rule into a RuleEntityByServerStateName or a
 * RuleEntityByRecordType according to its ProviderType. For a nested group it calls the DTO
 * constructor again, so the whole tree is built depth first. Each created entity is linked through
 * Childs, whose Parent side is paired on the base class.
 */
using System;
using System.Runtime.Serialization;
using Lanlafen.Orm;
using Lanlafen.Orm.Weaving;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  /// <summary>
  /// Группа правил.
  /// </summary>
  [EntityType]
  public class RuleGroupEntity : RuleBaseEntity
  {
    /// <summary>
    /// Правила/Группы правил.
    /// </summary>
    [Field]
    [Orm.Association(PairTo = nameof(RuleBaseEntity.Parent), OnOwnerRemove = OnRemoveAction.Clear, OnTargetRemove = OnRemoveAction.Cascade)]
    public EntitySet<RuleBaseEntity> Childs
    {
      get { return GetFieldValue<EntitySet<RuleBaseEntity>>("Childs"); }
      private set { SetFieldValue("Childs", value); }
    }

    /// <summary>
    /// Если true - применять "OR" иначе "AND".
    /// </summary>
    [Field]
    public bool Or
    {
      // A true value means the group uses OR, and a false value means it uses AND.
      get { return GetFieldValue<bool>("Or"); }
      private set { SetFieldValue("Or", value); }
    }

    /// <summary>
    /// Создает объект класса <see cref="RuleGroupEntity"/>
    /// </summary>
    /// <param name="not">Отрицание</param>
    /// <param name="or">Признак группы</param>
    /// <param name="rules">Правила, составлцющие группу</param>
    public RuleGroupEntity(bool not, bool or, params RuleBaseEntity[] rules)
    {
      try
      {
        Not = not;
        Or = or;
        // Only a null array is rejected here, so an empty params array passes and gives a group
        // with no children.
        if (rules == null)
          throw new ArgumentException("RuleGroup must have rules");
        // Rules are added to Childs in the order they appear in the array.
        foreach (var rule in rules)
          Childs.Add(rule);
        Initialize(typeof(RuleGroupEntity));
      }
      catch (Exception e)
      {
        InitializationError(typeof(RuleGroupEntity), e);
        throw;
      }
    }

    /// <summary>
    /// Создает объект класса <see cref="RuleGroupEntity"/>
    /// </summary>
    /// <param name="or">Признак группы</param>
    /// <param name="rules">Правила, составлцющие группу</param>
    public RuleGroupEntity(bool or, params RuleBaseEntity[] rules) : this(false, or, rules)
    {
      // By the time this body runs, the chained constructor has already set Not to false, stored
      // the rules and run Initialize. This body then calls Initialize again under the same
      // report-and-rethrow handling.
      try
      {
        Initialize(typeof(RuleGroupEntity));
      }
      catch (Exception e)
      {
        InitializationError(typeof(RuleGroupEntity), e);
        throw;
      }
    }

    /// <summary>
    /// Создает объект класса <see cref="RuleGroupEntity"/>
    /// </summary>
    /// <param name="ruleGroupDto">Информация о группе правил</param>
    public RuleGroupEntity(RuleGroupDto ruleGroupDto)
    {
      try
      {
        // A DTO group with null or zero children is rejected before any field is set.
        if (ruleGroupDto.Children == null || ruleGroupDto.Children.Count == 0)
          throw new ArgumentException("RuleGroup must have rules");
        Not = ruleGroupDto.Not;
        // Each child is converted and attached through AddChild. A nested group recurses, so an
        // error deep in the tree surfaces from this constructor.
        foreach (var child in ruleGroupDto.Children)
          AddChild(child);
        // Or is true only when Condition equals Any. Every other Condition value gives AND.
        Or = ruleGroupDto.Condition == SignalTriggerRuleGroupCondition.Any;
        Initialize(typeof(RuleGroupEntity));
      }
      catch (Exception e)
      {
        InitializationError(typeof(RuleGroupEntity), e);
        throw;
      }
    }

    private void AddChild(RuleBaseDto ruleBaseDto)
    {
      if (ruleBaseDto is RuleDto ruleDto)
      {
        // A RuleDto whose ProviderType matches neither case adds nothing to Childs and raises no
        // error.
        switch (ruleDto.ProviderType)
        {
          case SignalProviderType.ByServerStateName:
            Childs.Add(new RuleEntityByServerStateName(ruleDto));
            break;
          case SignalProviderType.ByRecordType:
            Childs.Add(new RuleEntityByRecordType(ruleDto));
            break;
        }
        // The early return keeps a RuleDto from falling through to the group test below.
        return;
      }

      // A nested group DTO goes back into the DTO constructor, which validates its own children
      // and builds its subtree.
      if (ruleBaseDto is RuleGroupDto ruleGroupDto)
        Childs.Add(new RuleGroupEntity(ruleGroupDto));
    }

    #region serialization

    /// <summary>
    /// Serialization constructor
    /// </summary>
    protected RuleGroupEntity(SerializationInfo info, StreamingContext context)
      : base(info, context)
    {
    }

    #endregion

    #region deserialization factory

    private static RuleGroupEntity CreateObject(SerializationInfo p0, StreamingContext p1)
    {
      return new RuleGroupEntity(p0, p1);
    }

    #endregion

    #region session aware constructor

    /// <summary>
    /// Constructor for activation.
    /// </summary>
    protected RuleGroupEntity(Session p0, EntityState p1)
      : base(p0, p1)
    {
    }

    #endregion

    #region activation factory

    private static RuleGroupEntity CreateObject(Session p0, EntityState p1)
    {
      return new RuleGroupEntity(p0, p1);
    }

    #endregion
  }
}
