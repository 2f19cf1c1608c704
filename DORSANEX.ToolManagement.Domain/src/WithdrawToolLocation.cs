/*
 * ToolLocation subtype with no fields of its own; only its type sets these rows apart.
 */
using Lanlafen.Orm;
using Lanlafen.Orm.Weaving;

namespace DORSANEX.ToolManagement.Domain
{
    [EntityType]
    public class WithdrawToolLocation : ToolLocation
    {
        #region .ctor's
        public WithdrawToolLocation(Session session) : base(session) { }
        #endregion
    } 
}
