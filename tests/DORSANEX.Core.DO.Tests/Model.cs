using DORSANEX.Core.Contracts;
using DORSANEX.Core.DO.Context;
using DORSANEX.Core.DO.Repository;
using Lanlafen.Orm;
using Lanlafen.Orm.Validation;
using System.Linq.Expressions;

namespace DORSANEX.Core.DO.Tests;

/// <summary>A machine: its code is unique, its parts go with it, and operators assigned to it keep it.</summary>
[HierarchyRoot]
[Index(nameof(Code), Unique = true)]
public class Machine : Entity, IIdContainer
{
    [Field, Key]
    public long Id { get; private set; }

    [Field]
    public string Code { get; set; }

    [Field, NotNullOrEmptyConstraint]
    public string Name { get; set; }

    [Field, Association(PairTo = nameof(Part.Machine), OnOwnerRemove = OnRemoveAction.Cascade, OnTargetRemove = OnRemoveAction.Clear)]
    public EntitySet<Part> Parts { get; private set; }

    public Machine(Session session) : base(session)
    {
    }
}

[HierarchyRoot]
public class Part : Entity, IIdContainer
{
    [Field, Key]
    public long Id { get; private set; }

    [Field]
    public string Name { get; set; }

    [Field]
    public Machine Machine { get; set; }

    public Part(Session session) : base(session)
    {
    }
}

[HierarchyRoot]
public class Operator : Entity, IIdContainer
{
    [Field, Key]
    public long Id { get; private set; }

    [Field, Association(OnTargetRemove = OnRemoveAction.Deny)]
    public Machine Machine { get; set; }

    public Operator(Session session) : base(session)
    {
    }
}

/// <summary>A journal row the test cleaner clears by age and by count per machine code.</summary>
[HierarchyRoot]
public class JournalRecord : Entity, IIdContainer
{
    [Field, Key]
    public long Id { get; private set; }

    [Field]
    public string MachineCode { get; set; }

    [Field]
    public DateTimeOffset TimeStamp { get; set; }

    public JournalRecord(Session session) : base(session)
    {
    }
}

public class MachineDto : IIdContainer
{
    public long Id { get; set; }
    public string Code { get; set; }
    public string Name { get; set; }
    public int PartCount { get; set; }
}

public class MachineMapper : MapperBase<Machine, MachineDto>
{
    protected override Expression<Func<Machine, MachineDto>> MapExpression =>
        x => new MachineDto { Id = x.Id, Code = x.Code, Name = x.Name, PartCount = x.Parts.Count };
}

public class MachineFactory(IDatabaseContext databaseContext) : EntityFactoryBase<Machine, MachineDto>(databaseContext)
{
    protected override Machine ConstructEntity(MachineDto dto) => new Machine(Session);

    protected override void InternalUpdate(Machine entity, MachineDto dto, bool isCreation)
    {
        entity.Code = dto.Code;
        entity.Name = dto.Name;
    }
}
