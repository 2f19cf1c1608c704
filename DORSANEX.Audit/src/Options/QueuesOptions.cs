/*
 * Holds one consumer section per audit record kind. RabbitMQListener reads all three sections, and
 * each section starts non-null.
 */
using DORSANEX.Audit.Common.Models;
using DORSANEX.Core.DO;

namespace DORSANEX.Audit.Options
{
    public class QueuesOptions
    {
        public ConsumerOptions<UserActionModel> UserAction { get; set; } = new ConsumerOptions<UserActionModel>();
        
        public ConsumerOptions<UserSessionRecordModel> UserSession { get; set; } = new ConsumerOptions<UserSessionRecordModel>();
        
        public ConsumerOptions<SecurityAuditActionModel> SecurityAuditAction { get; set; } = new ConsumerOptions<SecurityAuditActionModel>();
    }
}
