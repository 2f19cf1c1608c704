/*
 * Declares the business error for a missing current shift. Its message is read from the resource
 * manager under a key equal to the class name.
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
    public class CurrentShiftNotFoundException : BusinessException
    {
        public CurrentShiftNotFoundException() : base(ResourceManager.GetString("CurrentShiftNotFoundException"))
        {
        }
    }
}
