/*
 * Data shapes for parameter sets: the base model carries the editable name, category and
 * description along with an Id through IIdContainer, and the grid model adds counts of linked work
 * centers and control programs.
 */
using System.Linq.Expressions;
using DORSANEX.Core.Contracts;
using DORSANEX.Core.DO.Context;
using DORSANEX.Core.DO.Repository;
using DORSANEX.Core.Grid;
using DORSANEX.Core.Localization;
using Lanlafen.Orm;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class ParameterSetBaseModel : IIdContainer
{
    public long Id { get; set; }

    public required string Name { get; set; }

    public string? Category { get; set; }

    public string? Description { get; set; }
}

public class ParameterSetGridModel : ParameterSetBaseModel
{
    public int LinkedWorkCenterCount { get; set; }

    public int LinkedControlProgramCount { get; set; }
}
