/*
 * Raised when a shift cannot be found. Unlike the other schedule errors here, it derives from
 * BusinessObjectNotFoundException; its message comes from a resource key.
 */
using System.Text;
using DORSANEX.Core.DO.Repository;
using DORSANEX.Core.Exceptions;
using Lanlafen.Core;
using Lanlafen.Orm;
using Lanlafen.Orm.Linq;
using ResourceManager = Lanlafen.Aldelin.Host.Base.ResourceManager;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class ShiftNotFoundException : BusinessObjectNotFoundException
    {
        public ShiftNotFoundException() : base(ResourceManager.GetString("ShiftNotFound"))
        {
        }
    }
}
