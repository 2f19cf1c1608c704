/*
 * Projects a messenger instance entity into its DTO by copying the identifier, instance id, name
 * and secret into a new object field for field.
 */
using System.Linq.Expressions;
using DORSANEX.Core.DO.Repository;
using DORSANEX.Messenger.Dto;

namespace DORSANEX.Messenger.Domain;

public class MessengerInstanceMapper : MapperBase<MessengerInstance, Dto.MessengerInstance>
{
    protected override Expression<Func<MessengerInstance, Dto.MessengerInstance>> MapExpression =>
        x => new Dto.MessengerInstance
        {
            Id = x.Id,
            InstanceId = x.InstanceId,
            Name = x.Name,
            InstanceSecret = x.InstanceSecret
        };
}
