using DORSANEX.Core.DO.Context;
using DORSANEX.Core.DO.Repository;
using System.Linq.Expressions;

namespace Lanlafen.Aldelin.Host.DORSANEX;

/// <summary>
/// Maps parameters to ParameterViewModel using the behavior inherited from MapperBase.
/// </summary>
internal class ParameterViewMapper(IDatabaseContext dbContext) : MapperBase<ControlProgramParameter, ParameterViewModel>
{
}
