/*
 * Stores one filter rule that matches a device state by name. The public constructor takes the
 * DTO's Name as ServerStateName and then runs Initialize, reporting and rethrowing any failure.
 * Stored instances come back only through the private CreateObject factories, which call the
 * protected serialization or session constructors.
 */
using System;
using System.Runtime.Serialization;
using Lanlafen.Orm;
using Lanlafen.Orm.Weaving;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  /// <summary>
  /// Фильтр по состояниям устройства
  /// </summary>
  [EntityType]
  public class RuleEntityByServerStateName : RuleEntityBase
  {
    /// <summary>
    /// Имя состояния устройства
    /// </summary>
    [Field]
    public string ServerStateName
    {
      get { return GetFieldValue<string>("ServerStateName"); }
      private set { SetFieldValue("ServerStateName", value); }
    }

    /// <summary>
    /// Создает объект класса <see cref="RuleEntityByServerStateName"/>
    /// </summary>
    /// <param name="ruleDto">инормация о фильтре</param>
    public RuleEntityByServerStateName(RuleDto ruleDto) : base(ruleDto)
    {
      try
      {
        // The DTO's Name is read as a device state name rather than a record type, because
        // RuleGroupEntity.AddChild picks this class for the ByServerStateName provider.
        ServerStateName = ruleDto.Name;
        Initialize(typeof(RuleEntityByServerStateName));
      }
      catch (Exception e)
      {
        // The error is passed to InitializationError and then rethrown with its original stack, so
        // construction never silently yields a half-built entity.
        InitializationError(typeof(RuleEntityByServerStateName), e);
        throw;
      }
    }

    #region serialization

    /// <summary>
    /// Serialization constructor
    /// </summary>
    protected RuleEntityByServerStateName(SerializationInfo info, StreamingContext context)
      : base(info, context)
    {
    }

    #endregion

    #region deserialization factory

    /// <summary>
    /// Rebuilds the entity from serialized data through the protected serialization constructor.
    /// </summary>
    private static RuleEntityByServerStateName CreateObject(SerializationInfo p0, StreamingContext p1)
    {
      return new RuleEntityByServerStateName(p0, p1);
    }

    #endregion

    #region session aware constructor

    /// <summary>
    /// Constructor for activation.
    /// </summary>
    protected RuleEntityByServerStateName(Session p0, EntityState p1)
      : base(p0, p1)
    {
    }

    #endregion

    #region activation factory

    /// <summary>
    /// Activates a stored entity inside a Session from its EntityState, without a DTO.
    /// </summary>
    private static RuleEntityByServerStateName CreateObject(Session p0, EntityState p1)
    {
      return new RuleEntityByServerStateName(p0, p1);
    }

    #endregion
  }
}
