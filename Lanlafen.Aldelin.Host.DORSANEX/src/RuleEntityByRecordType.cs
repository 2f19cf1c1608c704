/*
 * Stores one filter rule that matches journal records by record type. The public constructor
 * copies the DTO's Name into RecordType and then runs Initialize. The ORM rebuilds stored
 * instances through the private CreateObject factories, which call the protected serialization or
 * session constructors and never touch a DTO.
 */
using System;
using System.Runtime.Serialization;
using Lanlafen.Orm;
using Lanlafen.Orm.Weaving;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  /// <summary>
  /// Правило для фильтрации записей журнала по типу
  /// </summary>
  [EntityType]
  public class RuleEntityByRecordType : RuleEntityBase
  {
    /// <summary>
    /// Тип записи
    /// </summary>
    [Field]
    public string RecordType
    {
      get { return GetFieldValue<string>("RecordType"); }
      private set { SetFieldValue("RecordType", value); }
    }

    /// <summary>
    /// Создает объект класса <see cref="RuleEntityByRecordType"/>
    /// </summary>
    /// <param name="ruleDto">инормация о фильтре</param>
    public RuleEntityByRecordType(RuleDto ruleDto) : base(ruleDto)
    {
      try
      {
        // The DTO's Name becomes the stored record type, and it is assigned before Initialize so
        // the field already holds its value when initialization runs.
        RecordType = ruleDto.Name;
        Initialize(typeof(RuleEntityByRecordType));
      }
      catch (Exception e)
      {
        // Any failure in the assignment or in Initialize goes to InitializationError first and is
        // then rethrown unchanged, so the caller still gets the original exception.
        InitializationError(typeof(RuleEntityByRecordType), e);
        throw;
      }
    }

    #region serialization

    /// <summary>
    /// Serialization constructor
    /// </summary>
    protected RuleEntityByRecordType(SerializationInfo info, StreamingContext context)
      : base(info, context)
    {
    }

    #endregion

    #region deserialization factory

    /// <summary>
    /// Rebuilds the entity from serialized data through the protected serialization constructor.
    /// </summary>
    private static RuleEntityByRecordType CreateObject(SerializationInfo p0, StreamingContext p1)
    {
      return new RuleEntityByRecordType(p0, p1);
    }

    #endregion

    #region session aware constructor

    /// <summary>
    /// Constructor for activation.
    /// </summary>
    protected RuleEntityByRecordType(Session p0, EntityState p1)
      : base(p0, p1)
    {
    }

    #endregion

    #region activation factory

    /// <summary>
    /// Activates an already stored entity inside a Session from its EntityState, bypassing the DTO
    /// constructor and its field assignment.
    /// </summary>
    private static RuleEntityByRecordType CreateObject(Session p0, EntityState p1)
    {
      return new RuleEntityByRecordType(p0, p1);
    }

    #endregion
  }
}
